/*
 * Builds the benefit editing panel on a code-driven layout, adds a hand-made child picker, and
 * keeps several information labels in step with the loaded benefit. The constructor places the
 * rows and registers the edits that lock after payment. It then calls Initialize and fills the
 * labels and child list from the benefit. The benefit's Changed event reruns ShowChildren when the
 * kind, member or child changes, and reruns ShowChecks for any property named in Checked. The Pay
 * toolbar button refuses unsuitable benefits, saves pending changes, runs the payment command,
 * then reloads the benefit and calls ShowPaid.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Functions;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit
{
    /// <summary>
    /// Benefit editor:
    ///
    ///   • Child picker — shows every live child of the member, plus the loaded ChildId.
    ///   • Kind, member, child, amount and status can only be changed while the benefit is unpaid
    ///     and not handed over.
    ///   • An in-kind benefit shows a "handed over" date.
    ///   • Board decision, portal origin and already-paid facts show as labels when they apply.
    ///
    /// Pay is a toolbar button: it saves first, then pays.
    /// </summary>
    public class xucBenefit : EditUserControl
    {
        /// <summary>
        /// Not created through a CodeLayout row. ShowChildren sets its data source and value, and
        /// the EditValueChanged handler in the constructor writes the choice back to
        /// Benefit.ChildId.
        /// </summary>
        private readonly LookUpEdit _child = new LookUpEdit { Name = "editChild" };

        private readonly LayoutControlItem _childItem;
        private readonly LayoutControlItem _handedOverItem;
        private readonly LabelControl _documents;
        private readonly LabelControl _paid;
        private readonly LabelControl _warnings;

        /// <summary>
        /// ShowPaid sets these edits to ReadOnly once the benefit has a transaction or a
        /// handed-over date. Nothing in this class sets ReadOnly back to false.
        /// </summary>
        private readonly List<BaseEdit> _fixedOncePaid = new();

        public xucBenefit(Benefit benefit) : base(benefit)
        {
            Name = "xucBenefit";
            CodeLayout code = new(this, new System.Drawing.Size(820, 560), "layoutBenefit");

            var kind = CodeLayout.Lookup();
            // Offers the active kinds plus the kind already on the benefit, so an inactive stored
            // kind still displays. With no kind set, the parameter is 0.
            kind.Filter = DevExpress.Data.Filtering.CriteriaOperator.Or(BenefitKind.ActiveCriteria, DevExpress.Data.Filtering.CriteriaOperator.Parse("[BenefitKindId] = ?", benefit.BenefitKindId?.BenefitKindId ?? 0));
            var transactor = CodeLayout.Lookup();
            code.Row(("BenefitKindId", kind));
            code.Row(("TransactorId", transactor));
            // The child row is only shown when the kind or the benefit calls for one.
            _childItem = code.Layout.Root.AddItem(typeof(Benefit).GetDBItemPropertyCaption("ChildId") + ":", _child);
            _childItem.Name = "lciChild";

            code.Row(("ApplicationDate", CodeLayout.Date()), ("EventDate", CodeLayout.Date()));
            var amount = CodeLayout.Amount(false);
            var status = CodeLayout.Choice();
            code.Row(("Amount", amount), ("Status", status));
            code.Row(("DecisionDate", CodeLayout.Date()), ("Decision", CodeLayout.Text()));
            var board = Label(code, "labelBoardDecision", DXSkinColors.ForeColors.Information);
            // Row returns the layout items it created. Index 0 is the HandedOver item, kept so
            // ShowChildren can show or hide it.
            _handedOverItem = code.Row(("HandedOver", CodeLayout.Date()))[0];
            var portal = Label(code, "labelPortal", DXSkinColors.ForeColors.Information);
            _documents = Label(code, "labelDocuments", System.Drawing.SystemColors.GrayText);
            _paid = Label(code, "labelPaid", DXSkinColors.ForeColors.Information);
            // Notes height scales with the user's text scale. At 1.25, the 80 minimum gives 100
            // pixels, and the 110 maximum gives 137, because the cast drops the .5.
            code.Fill(nameof(Benefit.Notes), CodeLayout.Memo(), (int) (80 * UserConfiguration.TextScale)).MaxSize = new System.Drawing.Size(0, (int) (110 * UserConfiguration.TextScale));
            _warnings = Label(code, "labelWarnings", DXSkinColors.ForeColors.Critical);
            code.Layout.Root.AddItem(new EmptySpaceItem { Name = "emptyBottom" });

            // These five edits are locked together by ShowPaid.
            _fixedOncePaid.AddRange([kind, transactor, _child, amount, status]);
            Initialize();

            // Labels appear only when they have something to say.
            code.Layout.GetItemByControl(portal).Visibility = benefit.FromPortal ? LayoutVisibility.Always : LayoutVisibility.Never;
            code.Layout.GetItemByControl(board).Visibility = benefit.BoardDecisionId != null
                ? LayoutVisibility.Always
                : LayoutVisibility.Never;
            BoardMeetingItem? decision = benefit.BoardDecisionId;
            if (decision != null)
            {
                // The arguments are the decision text, the meeting header and the trimmed title. A
                // missing meeting or title passes null, which string.Format prints as empty.
                board.Text = string.Format(Generic.BenefitBoardDecision, decision.DecisionText, decision.BoardMeetingId?.Header, decision.Title?.Trim());
            }
            if (benefit.FromPortal)
            {
                // With blank MemberNotes, only the portal sentence shows. Otherwise the trimmed
                // member notes follow on a new line.
                portal.Text = string.IsNullOrWhiteSpace(benefit.MemberNotes) ? Generic.BenefitFromPortal : Generic.BenefitFromPortal + Environment.NewLine + string.Format(Generic.BenefitMemberWrote, benefit.MemberNotes.Trim());
            }

            _child.Properties.DisplayMember = nameof(Child.Header);
            // An empty ValueMember makes EditValue the Child object itself, which is why the
            // handlers cast EditValue to Child.
            _child.Properties.ValueMember = string.Empty;
            _child.Properties.Columns.Clear();
            _child.Properties.Columns.Add(new LookUpColumnInfo(nameof(Child.Header), string.Empty));
            _child.Properties.Columns.Add(new LookUpColumnInfo(nameof(Child.DateOfBirth), string.Empty) { FormatType = DevExpress.Utils.FormatType.DateTime, FormatString = "dd/MM/yyyy" });
            _child.Properties.ShowHeader = false;
            _child.Properties.NullText = string.Empty;
            ShowChildren();

            _child.EditValueChanged += (_, _) =>
            {
                // Compares by reference. It skips the write when ShowChildren has just set
                // EditValue to the benefit's own ChildId, so no extra Changed round is started.
                if (Benefit != null && Benefit.ChildId != _child.EditValue as Child)
                {
                    Benefit.ChildId = _child.EditValue as Child;
                }
            };
            // Subscribed on the benefit passed to the constructor, while the helpers read the
            // benefit through LoadedObject.
            benefit.Changed += (_, e) =>
            {
                if (e.PropertyName is nameof(Benefit.BenefitKindId) or nameof(Benefit.TransactorId) or nameof(Benefit.ChildId))
                {
                    ShowChildren();
                }
                if (Checked.Contains(e.PropertyName))
                {
                    ShowChecks();
                }
            };
            // Locks the fixed edits at load when the benefit is already paid or handed over.
            ShowPaid();
            ShowChecks();
        }

        /// <summary>
        /// Adds a caption-less label at the layout root. The item name is "lci" plus the name with
        /// its first five characters removed, so "labelPortal" becomes "lciPortal". Every caller
        /// passes a name starting with "label".
        /// </summary>
        private static LabelControl Label(CodeLayout layout, string name, System.Drawing.Color color)
        {
            LabelControl label = new() { Name = name, AutoSizeMode = LabelAutoSizeMode.Vertical };
            label.Appearance.ForeColor = color;
            var item = layout.Layout.Root.AddItem(string.Empty, label);
            item.Name = "lci" + name["label".Length..];
            item.TextVisible = false;
            return label;
        }

        /// <summary>
        /// Null when LoadedObject is not a Benefit; every helper below returns or falls back on
        /// null.
        /// </summary>
        private Benefit? Benefit => LoadedObject as Benefit;

        /// <summary>Shows the child row only when it matters, and offers the member's live children in it.</summary>
        private void ShowChildren()
        {
            Benefit? benefit = Benefit;
            if (benefit == null)
            {
                return;
            }
            bool forChild = benefit.BenefitKindId?.ForChild == true;
            // The row also stays visible when the kind is not for a child but a child is stored,
            // so an existing value is not hidden.
            _childItem.Visibility = forChild || benefit.ChildId != null ? LayoutVisibility.Always : LayoutVisibility.Never;
            _handedOverItem.Visibility = benefit.BenefitKindId?.InKind == true || benefit.HandedOver != null ? LayoutVisibility.Always : LayoutVisibility.Never;
            // Keeps only children not marked deleted. A benefit with no member gives an empty
            // list.
            List<Child> children = benefit.TransactorId?.Children.Where(c => c.IsDeleted == false).Cast<Child>().ToList() ?? [];
            // A stored child missing from that list, for example one since deleted, is appended so
            // the picker can still display it.
            if (benefit.ChildId != null && !children.Contains(benefit.ChildId))
            {
                children.Add(benefit.ChildId);
            }
            _child.Properties.DataSource = children;
            _child.EditValue = benefit.ChildId;
            string? documents = benefit.BenefitKindId?.Documents;
            // Empty when the kind has no document text. Otherwise the trimmed text is put into the
            // BenefitDocuments format.
            _documents.Text = string.IsNullOrWhiteSpace(documents) ? string.Empty : string.Format(Generic.BenefitDocuments, documents.Trim());
        }

        private void ShowPaid()
        {
            Benefit? benefit = Benefit;
            Transaction? tx = benefit?.TransactionId;
            // Shows the transaction date, its amount, and the bank name, or the cash text when the
            // transaction has no bank.
            _paid.Text = tx == null
                ? string.Empty
                : string.Format(Generic.BenefitPaid, tx.TransactionDate, tx.Amount, tx.BankId?.Name ?? Generic.CashNoBank);
            // Either a payment transaction or a handed-over date is enough to lock the edits.
            if (tx != null || (benefit != null && benefit.HandedOver != null))
            {
                foreach (BaseEdit edit in _fixedOncePaid)
                {
                    edit.Properties.ReadOnly = true;
                }
            }
        }

        private void ShowChecks()
        {
            Benefit? benefit = Benefit;
            // The Changed handler stays attached to the benefit, so this can be reached after the
            // control is disposed.
            if (IsDisposed || benefit == null)
            {
                return;
            }
            List<string> warnings;
            try
            {
                warnings = BenefitChecks.Of(benefit);
            }
            catch (Exception)
            {
                // Any exception from the checks leaves the previous warnings text and colour in
                // place.
                return;
            }
            if (warnings.Count > 0)
            {
                // Each warning becomes a bulleted line, for example two warnings give two "• "
                // lines.
                _warnings.Text = string.Join(Environment.NewLine, warnings.Select(w => "• " + w));
                _warnings.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
            }
            else
            {
                // With no warnings, the OK text appears only once both kind and member are set.
                // Otherwise the label is cleared and greyed.
                _warnings.Text = benefit.BenefitKindId != null && benefit.TransactorId != null ? Generic.BenefitChecksOk : string.Empty;
                _warnings.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        public override List<BarItem> GetExtraToolbarButtons()
        {
            // Keeps the base buttons and appends Pay after them.
            List<BarItem> buttons = base.GetExtraToolbarButtons();
            DevExpress.XtraBars.BarButtonItem pay = new()
            {
                Caption = Generic.BenefitPay,
                Hint = Generic.BenefitPayFormHint,
                RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText
            };
            pay.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Business_Cash.svg");
            pay.ItemClick += (_, _) => Pay();
            buttons.Add(pay);
            return buttons;
        }

        /// <summary>Refuses a second run, saves a drafted entry, then pays the benefit.</summary>
        private void Pay()
        {
            Benefit? benefit = Benefit;
            if (benefit == null)
            {
                return;
            }
            // The refusals come in order: already paid, in kind, then not approved. Each shows a
            // warning and returns before anything is saved.
            if (benefit.IsPaid)
            {
                Framework.Win.Functions.ShowMessage(string.Format(Generic.BenefitAlreadyPaid, benefit.PaidDate), Generic.BenefitPay, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            if (benefit.BenefitKindId?.InKind == true)
            {
                Framework.Win.Functions.ShowMessage(Generic.BenefitInKindNotPaid, Generic.BenefitPay, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            if (benefit.Status != BenefitStatus.Approved)
            {
                Framework.Win.Functions.ShowMessage(Generic.BenefitNotApproved, Generic.BenefitPay, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            // Saves only when the benefit is new or its session holds pending objects. A false
            // result from Save stops the payment.
            if (benefit.IsNew() || benefit.Session.GetObjectsToSave().Count > 0)
            {
                if (!Save())
                {
                    return;
                }
                // Saves the benefit, then commits the session when it is a UnitOfWork, so the
                // payment command works on stored data.
                benefit.Save();
                (benefit.Session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
            }
            // The command receives the owning form and a one-item id list. A false result leaves
            // the editor unchanged.
            if (!BenefitCommands.Pay(FindForm()!, [benefit.BenefitId]))
            {
                return;
            }
            // Reloading picks up the transaction written by the payment, so ShowPaid can fill the
            // paid label and lock the edits.
            benefit.Session.Reload(benefit);
            ShowPaid();
        }

        /// <summary>
        /// Property names whose change reruns ShowChecks. Changes to unlisted properties, such as
        /// Notes or Decision, leave the warnings label as it was.
        /// </summary>
        private static readonly string[] Checked = [nameof(Benefit.BenefitKindId), nameof(Benefit.TransactorId), nameof(Benefit.ChildId), nameof(Benefit.ApplicationDate), nameof(Benefit.EventDate), nameof(Benefit.Amount), nameof(Benefit.Status), nameof(Benefit.DecisionDate)];
    }
}
