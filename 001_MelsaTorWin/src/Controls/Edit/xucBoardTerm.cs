/*
 * Provides the editor for a board term. The constructor lays out the body choice, dates, a
 * read-only election field, notes, and two tabbed grids for positions and filings, and opens
 * chosen grid columns for typing. Handlers on the term's two collections number rows that are
 * added with Index 0. The toolbar adds buttons to export minutes and a members sheet, to fill the
 * filings, to write a letter for the focused filing or pass it to the registry, and to copy the
 * officers into the customer record. Before the letter, registry and officer actions run, they
 * commit pending edits, because the later steps work in fresh sessions.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using Framework;
using Framework.Entities.Customers;
using Framework.Entities.Transactors;
using Framework.Enums;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using static Framework.GlobalVariables;

namespace MelsaTor.Win.Controls.Edit;

public class xucBoardTerm : EditUserControl
{
    /// <summary>
    /// These are the position grid fields that stay typeable. LetTypeIn pairs this array with
    /// _positions and the next one with _filings, in that order.
    /// </summary>
    private static readonly string[] Typed = ["Role", "Title"];
    private static readonly string[] FilingsTyped = ["Name", "Recipient", "DueDate", "DoneDate", "Notes"];

    private readonly CollectionEditUserControl _positions;
    private readonly CollectionEditUserControl _filings;

    /// <summary>
    /// This is null when the loaded object is not a BoardTerm, so every action below checks it
    /// before doing anything.
    /// </summary>
    private BoardTerm? Term => LoadedObject as BoardTerm;

    public xucBoardTerm(BoardTerm term) : base(term)
    {
        Name = nameof(xucBoardTerm);

        CodeLayout l = new CodeLayout(this, new Size(1000, 720), "layoutBoardTermFilings");
        ComboBoxEdit body = new();
        object[] comboItems = [Generic.ElectionBodyBoard, Generic.ElectionBodyAudit, Generic.ElectionBodyDelegates];
        body.Properties.Items.AddRange(comboItems);
        l.Row(("Body", body));
        l.Row(("DateFrom", CodeLayout.Date()), ("DateTo", CodeLayout.Date()));
        // The items of this row are kept so that, after Initialize, the first editor (ElectionId)
        // can be set read-only.
        LayoutControlItem[] noticeRow = l.Row(("ElectionId", CodeLayout.Lookup()), ("TermEnds", CodeLayout.Date()));
        // This keeps the notes memo from growing past 70 pixels high.
        l.Fill("Notes", CodeLayout.Memo(), 40).MaxSize = new Size(0, 70);
        LayoutControlGroup[] tabs = l.Tabs(
            ("Positions", Framework.Extensions.GetDBItemPropertyCaption(typeof(BoardTerm), nameof(BoardTerm.Positions))),
            ("Filings", Framework.Extensions.GetDBItemPropertyCaption(typeof(BoardTerm), nameof(BoardTerm.Filings))));
        _positions = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
        // tabs[0] is the positions page and tabs[1] is the filings page, matching the order they
        // were passed to Tabs.
        LayoutControlItem positionsRow = l.Fill(tabs[0], "Positions", _positions, 240);
        _filings = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
        LayoutControlItem filingsRow = l.Fill(tabs[1], "Filings", _filings, 200);
        LabelControl hint = new()
        {
            Name = "labelFilingsHint",
            Text = Generic.BoardFilingsHint,
            AutoSizeMode = LabelAutoSizeMode.Default
        };
        hint.Appearance.ForeColor = SystemColors.GrayText;
        // The grey hint sits on the filings page under its grid, with no caption of its own.
        LayoutControlItem hintRow = tabs[1].AddItem(string.Empty, hint);
        hintRow.Name = "lciFilingsHint";
        hintRow.TextVisible = false;

        Initialize();
        positionsRow.TextVisible = false;
        filingsRow.TextVisible = false;
        if (noticeRow[0].Control is BaseEdit notice)
            notice.Properties.ReadOnly = true;
        ListColumns.Show(_positions, DevExpress.Data.ColumnSortOrder.Ascending, "Index", "Role", "Title", "TransactorId", "From", "Until");
        ListColumns.Show(_filings, DevExpress.Data.ColumnSortOrder.Ascending, "Index", "Name", "Recipient", "DueDate", "DoneDate", "Notes");
        // LetTypeIn runs again each time a grid raises ViewSetUp, so the editable columns and
        // widths are reapplied to every view that is set up later.
        LetTypeIn();    // the lists come up typed for quick input
        _positions.ViewSetUp += (_, _) => LetTypeIn();
        _filings.ViewSetUp += (_, _) => LetTypeIn();

        // a new member row takes the next place, not row 1 more than once
        term.Positions.CollectionChanged += (_, e) =>
        {
            // Only rows that arrive with Index 0 are renumbered, so a row that already carries an
            // index keeps it. The term itself supplies the next free position index.
            if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.AfterAdd
                && e.ChangedObject is BoardPosition position && position.Index == 0)
                position.Index = term.NextIndex(position);
        };

        // ... and a new filing its number
        term.Filings.CollectionChanged += (_, e) =>
        {
            // The new number is the highest index among the other current filings plus one. For
            // example, indexes 1, 2 and 5 give 6, and an empty list gives DefaultIfEmpty's 0 + 1 =
            // 1.
            if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.AfterAdd
                && e.ChangedObject is BoardFiling filing && filing.Index == 0)
                filing.Index = term.CurrentFilings.Where(f => f != filing)
                                                  .Select(f => f.Index).DefaultIfEmpty(0).Max() + 1;
        };
    }

    private void LetTypeIn()
    {
        CollectionEditUserControl[] grids = [_positions, _filings];
        // A grid that has no view yet is skipped. Its columns are set up on a later ViewSetUp
        // call.
        foreach ((CollectionEditUserControl? grid, string[] allowed) in grids.Zip(new[] { Typed, FilingsTyped }))
        {
            if (grid?.GridView is not { } view)
                continue;
            view.OptionsBehavior.Editable = true;
            view.OptionsBehavior.ReadOnly = false;
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in view.Columns)
                column.OptionsColumn.ReadOnly = !(column.OptionsColumn.AllowEdit = allowed.Contains(column.FieldName));
        }

        if (_filings?.GridView is { } filings)
            foreach (DevExpress.XtraGrid.Columns.GridColumn column in filings.Columns)
            {
                // Only the filings grid gets fixed widths. Any column not listed here, such as the
                // two dates, gets 100.
                int width = column.FieldName switch { "Index" => 60, "Name" => 300, "Recipient" => 170, "Notes" => 200, _ => 100 };
                column.Width = width;
            }
    }

    public override List<BarItem> GetExtraToolbarButtons()
    {
        // The base class buttons are kept, and the board buttons are appended after them.
        List<BarItem> buttons = base.GetExtraToolbarButtons();

        BarButtonItem minutes = new()
        {
            Caption = Generic.BoardMinutesButton,
            Hint = Generic.BoardMinutesHint
        };
        minutes.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Contract.svg");
        minutes.ItemClick += (_, _) =>
        {
            if (Term is not null)
                AssemblyCommands.SaveAndOpen(FindForm(), BoardRegister.ToDocx(Term, GlobalVariables.Customer?.Name), BoardRegister.FileName(Term), Generic.BoardMinutesButton);
        };
        buttons.Add(minutes);

        BarButtonItem officers = new()
        {
            Caption = Generic.BoardSetOfficers,
            Hint = Generic.BoardSetOfficersHint,
            RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText
        };
        officers.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Position.svg");
        officers.ItemClick += (_, _) => SetOfficers();
        buttons.Add(officers);

        BarSubItem filings = new()
        {
            Caption = Generic.BoardFilingsMenu
        };
        filings.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Task.svg");

        BarButtonItem fill = new()
        {
            Caption = Generic.BoardFilingsFill,
            Hint = Generic.BoardFilingsFillHint
        };
        fill.ItemClick += (_, _) => FillFilings();

        BarButtonItem letter = new()
        {
            Caption = Generic.BoardFilingsLetter,
            Hint = Generic.BoardFilingsLetterHint
        };
        letter.ItemClick += (_, _) => Letter(false);

        BarButtonItem logEntry = new()
        {
            Caption = Generic.BoardFilingsRegistry,
            Hint = Generic.BoardFilingsRegistryHint,
            Visibility = IsLicensed(typeof(Registry))
                ? DevExpress.XtraBars.BarItemVisibility.Always
                : DevExpress.XtraBars.BarItemVisibility.Never
        };
        logEntry.ItemClick += (_, _) => Letter(true);

        BarButtonItem sheet = new()
        {
            Caption = Generic.BoardFilingsSheet,
            Hint = Generic.BoardFilingsSheetHint
        };
        sheet.ItemClick += (_, _) =>
        {
            if (Term is not null)
                AssemblyCommands.SaveAndOpen(FindForm(), BoardFilings.MembersSheet(Term, GlobalVariables.Customer?.Name), BoardFilings.SheetFileName(Term), Generic.BoardFilingsSheet);
        };

        filings.AddItems(fill, letter, logEntry, sheet);
        buttons.Add(filings);

        return buttons;
    }

    private void FillFilings()
    {
        if (Term is null)
            return;
        // Fill returns how many filings it added, and zero brings up a notice. The grid is
        // refreshed and the tab is shown in both cases.
        if (BoardFilings.Fill(Term) == 0)
            Functions.ShowMessage(Generic.BoardFilingsFillNone, Generic.BoardFilingsFill);
        _filings.GridView.RefreshData();
        SelectFilingsTab();
    }

    private void Letter(bool file)
    {
        if (Term is null)
            return;
        // The letter is always built from the row focused in the filings grid. If no row is
        // focused, or the row is marked deleted, the filings tab is shown and the user is asked to
        // pick one.
        BoardFiling? chosen = _filings.GridView.GetFocusedRow() as BoardFiling;
        if (chosen is null || chosen.IsDeleted)
        {
            SelectFilingsTab();
            Functions.ShowMessage(Generic.BoardFilingsChoose, Generic.BoardFilingsLetter);
            return;
        }
        // A new term or unsaved changes are written first. If the control's Save refuses, nothing
        // more happens. Otherwise the term is saved and committed when its session is a
        // UnitOfWork, so that the sessions opened below can load the filing by its key.
        if (Term.IsNew() || Term.Session.GetObjectsToSave().Count > 0)
        {
            if (!Save())
                return;
            Term.Save();
            (Term.Session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
        }

        // The id is read after that commit, so a filing saved just now already has its key when
        // the callback uses it.
        int filingId = chosen.BoardFilingId;
        if (!file)
        {
            AssemblyCommands.SaveAndOpen(FindForm(), BoardFilings.Letter(chosen, GlobalVariables.Customer?.Name),
                BoardFilings.LetterFileName(chosen), Generic.BoardFilingsLetter);
            return;
        }

        // already on its way to the registry: just show that entry
        if (chosen.RegistryId is { } registry)
        {
            Functions.OpenEditForm(registry.ClassInfo, registry, out _);
            return;
        }

        DBItemSession session = XPOHelper.CreateSession();
        // The filing is loaded again in the new session, which is passed to the registry entry, so
        // the letter is built from the copy in that session rather than the editor's own.
        BoardFiling? own = session.GetObjectByKey<BoardFiling>(filingId, true);
        if (own is null)
            return;
        Registry entry = BoardFilings.ForRegistry(session, filingId, BoardFilings.Letter(own, GlobalVariables.Customer?.Name));
        // The callback links the filing to the new registry entry in a further fresh session. The
        // control may already be closed by then, which is why the IsDisposed check guards the
        // reload and refresh.
        Functions.OpenEditForm(entry.ClassInfo, entry, out _, null, () =>
        {
            using (DBItemSession session = XPOHelper.CreateSession())
                BoardFilings.Link(session, filingId, entry.RegistryId);
            if (IsDisposed || Term is null)
                return;
            Term.Session.Reload(chosen);
            _filings.GridView.RefreshData();
        });
    }

    private void SelectFilingsTab()
    {
        // The filings page is found by its layout name. If it is not found, or it is not inside a
        // tabbed group, the selection stays as it is.
        BaseLayoutItem? tab = LayoutControl?.Items.Cast<BaseLayoutItem>().FirstOrDefault(i => i.Name == "tabFilings");
        if (tab is LayoutControlGroup group && group.ParentTabbedGroup is { } stack)
            stack.SelectedTabPage = group;
    }

    private void SetOfficers()
    {
        if (Term is null)
            return;

        (Member? president, Member? secretary) = BoardRegister.Officers(Term);
        // If the register yields neither officer, only a notice is shown, and nothing is asked or
        // saved.
        if (president is null && secretary is null)
        {
            Functions.ShowMessage(Generic.BoardNoOfficers, Generic.BoardSetOfficers);
            return;
        }

        // For a missing officer, the question falls back to the name currently stored on the
        // customer, and then to a dash. For example, a found president and no secretary shows the
        // president's header beside SecretaryGeneralName.
        string names = string.Format(Generic.BoardSetOfficersQuestion,
            president?.Header ?? GlobalVariables.Customer?.PresidentName ?? "—",
            secretary?.Header ?? GlobalVariables.Customer?.SecretaryGeneralName ?? "—");
        if (DevExpress.XtraEditors.XtraMessageBox.Show(FindForm(), names, Generic.BoardSetOfficers,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        // The same save-and-commit step as in Letter runs here, so that SetOfficers in its own
        // session sees the saved term.
        if (Term.IsNew() || Term.Session.GetObjectsToSave().Count > 0)
        {
            if (!Save())
                return;
            Term.Save();
            (Term.Session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
        }

        string done = Generic.BoardSetOfficersDone;
        using (DBItemSession session = XPOHelper.CreateSession())
        {
            // SetOfficers reports, through created, the employees it had to add, and their headers
            // are appended to the final message.
            BoardRegister.SetOfficers(session, Term.BoardTermId, out List<Employee> created);
            if (created.Count > 0)
                done += Environment.NewLine + Environment.NewLine
                      + string.Format(Generic.BoardOfficersAddedAsEmployees,
                                      string.Join(", ", created.Select(e => e.Header)));

            Customer customer = GenericFunctions.GetCustomer(session);
            // This reads the customer's president and secretary from the same session, drops empty
            // slots and a person who holds both roles, and keeps those with no CustomerUser whose
            // TransactorId matches. Their headers are then listed as people who still need a user.
            List<string> noAccess = new TransactorCore[] { customer.PresidentId, customer.SecretaryGeneralId }
                .Where(officer => officer is not null)
                .Distinct()
                .Where(officer => session.FindObject<CustomerUser>(DevExpress.Data.Filtering.CriteriaOperator
                    .Parse("TransactorId = ?", officer)) is null)
                .Select(officer => officer.Header)
                .ToList();
            if (noAccess.Count > 0)
                done += Environment.NewLine + Environment.NewLine
                      + string.Format(Generic.BoardOfficersNeedUser, string.Join(", ", noAccess));
        }
        // The global customer is reloaded so that it shows the officers written through the
        // separate session.
        Customer? open = GlobalVariables.Customer;
        open?.Session.Reload(open);
        Functions.ShowMessage(done, Generic.BoardSetOfficers);
    }
}
