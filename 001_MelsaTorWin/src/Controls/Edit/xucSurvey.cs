/*
 * Builds the edit screen for a Survey. It shows general fields, a read-only portal address box
 * with copy and open buttons, and three tabs: editable questions, vote totals per option, and the
 * stored responses. The constructor lays out the controls, runs Initialize, hooks change handlers
 * on the questions collection and the survey, and then fills the dependent parts in a fixed order:
 * results columns, question lock, response visibility, result rows, and last the address, which is
 * fetched in the background. Save stops when the survey reports errors. The toolbar adds a Word
 * export of the results and a menu that sends the survey link to members, saving pending changes
 * first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraLayout.Utils;
using DevExpress.Utils;
using Framework;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Objects;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using Framework.WebApi.Client;
using MelsaTor.Win.Localization;
using MelsaTor.Core.Entities.Surveys;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucSurvey : EditUserControl
    {
        private readonly CollectionEditUserControl _questions;
        private readonly CollectionEditUserControl _responses;
        private readonly DevExpress.XtraGrid.GridControl _results;
        private readonly GridView _resultsView;
        private readonly LabelControl _questionsHint;
        private readonly LabelControl _resultsTotal;
        private readonly LabelControl _anonymous;
        private readonly DevExpress.XtraLayout.LayoutControlItem _responsesItem;
        private readonly ButtonEdit _address;
        /// <summary>
        /// Null when the loaded object is not a Survey, which is why most members below test it
        /// with ?. or == null.
        /// </summary>
        private Survey Survey => LoadedObject as Survey;

        public xucSurvey(Survey survey)
            : base(survey)
        {
            Name = "xucSurvey";
            var panel = new CodeLayout(this, new System.Drawing.Size(980, 860), "layoutSurvey");
            panel.Row(("Title", CodeLayout.Text()));
            panel.Row(("Status", CodeLayout.Choice()), ("OpenUntil", CodeLayout.Date()));
            // The row's two layout items are kept so their captions can be shown again after
            // Initialize.
            var flags = panel.Row(("Anonymous", CodeLayout.Check()), ("ShowResults", CodeLayout.Check()));
            panel.Fill("Description", CodeLayout.Memo(), 60).MaxSize = new System.Drawing.Size(0, 100);
            panel.Fill("Notes", CodeLayout.Memo(), 40).MaxSize = new System.Drawing.Size(0, 60);
            // Text is set only by LoadAddress; the two glyph buttons are told apart by index in
            // UseAddress, copy being 0 and open being 1.
            _address = new ButtonEdit { Name = "editPortalAddress" };
            _address.Properties.ReadOnly = true;
            _address.Properties.Buttons.Clear();
            _address.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph) { Caption = Generic.PortalCopy });
            _address.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph) { Caption = Generic.PortalOpen });
            _address.ButtonClick += (s, e) => UseAddress(e.Button.Index);
            panel.Layout.Root.AddItem(Generic.PortalAddress + ": ", _address).Name = "lciPortalAddress";
            AddLabel(panel.Layout.Root, "labelPortalHint", Generic.SurveyPortalHint, grey: true);
            var tab = panel.Tabs(
                ("Questions", typeof(Survey).GetDBItemPropertyCaption(nameof(Survey.Questions))),
                ("Results", Generic.SurveyResults),
                ("Responses", typeof(Survey).GetDBItemPropertyCaption(nameof(Survey.Responses))));
            // Starts insertable; ShowLocked switches it to no editing once the survey has answers.
            _questions = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
            var questionsItem = panel.Fill(tab[0], "Questions", _questions, 200);
            _questionsHint = AddLabel(tab[0], "labelQuestionsHint", Generic.SurveyQuestionsHint, grey: true);
            _results = new DevExpress.XtraGrid.GridControl { Name = "gridResults" };
            _resultsView = new GridView(_results);
            _results.MainView = _resultsView;
            var resultsItem = tab[1].AddItem(string.Empty, _results);
            resultsItem.Name = "lciResults";
            resultsItem.TextVisible = false;
            // MinSize keeps the grid at least 200 high, while a MaxSize of zero leaves it free to
            // grow.
            resultsItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resultsItem.MinSize = new System.Drawing.Size(0, 200);
            resultsItem.MaxSize = new System.Drawing.Size(0, 0);
            _resultsTotal = AddLabel(tab[1], "labelResultsTotal", string.Empty);
            _responses = new CollectionEditUserControl { Mode = CollectionEditMode.None };
            _responsesItem = panel.Fill(tab[2], "Responses", _responses, 200);
            _anonymous = AddLabel(tab[2], "labelAnonymousNote", Generic.SurveyAnonymousResponses, grey: true);
            Initialize();
            flags[0].TextVisible = true;
            flags[1].TextVisible = true;
            questionsItem.TextVisible = false;
            _responsesItem.TextVisible = false;
            ListColumns.Show(_questions, ColumnSortOrder.Ascending, "Index", "Text", "Kind", "Required", "OptionsText");
            ListColumns.Show(_responses, ColumnSortOrder.Descending, "Date", "TransactorId", "AnswersText");
            // Only items just added with Index 0 are renumbered from the survey, so an index
            // already set before the add is kept.
            survey.Questions.CollectionChanged += (s, e) =>
            {
                if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.AfterAdd
                    && e.ChangedObject is SurveyQuestion added
                    && added.Index == 0) added.Index = survey.NextQuestionIndex(added);
            };
            // Only a change of Anonymous matters here; the handler checks IsDisposed before
            // touching any control.
            survey.Changed += Survey_Changed;
            SetUpResults();
            ShowLocked();
            ShowResponses();
            LoadResults();
            LoadAddress();
        }

        private void Survey_Changed(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
        {
            if (!IsDisposed && e.PropertyName == nameof(Survey.Anonymous)) ShowResponses();
        }

        /// <summary>
        /// Adds a caption-less label item to a group; grey labels use the system gray text colour
        /// for hints.
        /// </summary>
        private static LabelControl AddLabel(DevExpress.XtraLayout.LayoutControlGroup group, string name, string text, bool grey = false)
        {
            var label = new LabelControl { Name = name, Text = text, AutoSizeMode = LabelAutoSizeMode.Vertical };
            if (grey) label.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            var item = group.AddItem(string.Empty, label);
            // Drops the first five characters of the name, so "labelQuestionsHint" becomes
            // "lciQuestionsHint"; names shorter than five characters would make Substring throw.
            item.Name = "lci" + name.Substring(5);
            item.TextVisible = false;
            return label;
        }

        private void ShowLocked()
        {
            // "!= true" covers both a null survey and one without answers. Only a survey with
            // answers is locked, and nothing here unlocks it again.
            if (Survey?.HasAnswers != true) return;
            _questions.Mode = CollectionEditMode.None;
            _questionsHint.Text = Generic.SurveyAnsweredHint;
        }

        /// <summary>Responses are hidden while the survey is anonymous</summary>
        private void ShowResponses()
        {
            // A null survey counts as not anonymous, so the responses stay visible.
            var anonymous = Survey?.Anonymous == true;
            _responsesItem.Visibility = anonymous ? LayoutVisibility.Never : LayoutVisibility.Always;
            _responsesItem.ShowInCustomizationForm = !anonymous;
            // The note is switched the opposite way from the responses, but only when the label
            // sits directly in a LayoutControl that can return its item.
            if (_anonymous.Parent is DevExpress.XtraLayout.LayoutControl panel && panel.GetItemByControl(_anonymous) is { } note) note.Visibility = anonymous ? LayoutVisibility.Always : LayoutVisibility.Never;
        }

        private void SetUpResults()
        {
            var view = _resultsView;
            view.OptionsBehavior.Editable = false;
            view.OptionsView.ShowGroupPanel = false;
            view.OptionsView.ShowFooter = false;
            view.OptionsFind.AlwaysVisible = false;
            view.OptionsView.ShowAutoFilterRow = false;
            view.OptionsView.ColumnAutoWidth = true;
            view.Columns.Clear();
            // Maximum widths follow the user's text scale, e.g. a TextScale of 1.25 gives 60 ×
            // 1.25 = 75 pixels; the cast truncates any fraction.
            view.Columns.AddVisible("Index", typeof(SurveyQuestion).GetDBItemPropertyCaption("Index")).MaxWidth = (int)(60 * UserConfiguration.TextScale);
            view.Columns.AddVisible("Question", Generic.SurveyResultQuestion).Width = 300;
            view.Columns.AddVisible("Option", Generic.SurveyResultOption).Width = 220;
            view.Columns.AddVisible("Votes", Generic.SurveyResultVotes).MaxWidth = (int)(110 * UserConfiguration.TextScale);
            var share = view.Columns.AddVisible("Share", Generic.SurveyResultShare);
            share.DisplayFormat.FormatType = FormatType.Numeric;
            // The quoted % is a literal and does not multiply, so Share must already hold a
            // percentage: 33.33 shows as "33.3%" and 50 shows as "50%".
            share.DisplayFormat.FormatString = "0.#'%'";
            share.MaxWidth = (int)(110 * UserConfiguration.TextScale);
        }

        private void LoadResults()
        {
            // An unsaved survey has no stored responses to count, so the grid is cleared and a
            // notice is shown instead.
            if (Survey == null || Survey.IsNew())
            {
                _results.DataSource = null;
                _resultsTotal.Text = Generic.SurveyResultsNew;
                return;
            }
            // Of returns the overall total and per-question data for this survey's id; Lines
            // flattens that data into the rows bound to the grid.
            var (total, questions) = MelsaTor.Core.Services.SurveyResults.Of(Survey.Session, Survey.SurveyId);
            _results.DataSource = MelsaTor.Core.Services.SurveyResults.Lines(questions);
            _resultsTotal.Text = string.Format(Generic.SurveyResultsTotal, total);
        }

        /// <summary>
        /// async void: the fetch runs on a worker thread and the code after the await goes on
        /// updating the controls.
        /// </summary>
        private async void LoadAddress()
        {
            // With the member portal off or no customer loaded, nothing is fetched and the box
            // only shows a closed prompt.
            if (GlobalVariables.Customer?.MemberPortal != true)
            {
                _address.Properties.NullValuePrompt = Generic.EventPortalClosed;
                return;
            }
            ClubPortal portal = null;
            // Any failure of GetPortal is swallowed, leaving portal null.
            try { portal = await System.Threading.Tasks.Task.Run(() => WebApiClient.Required.GetPortal()); }
            catch (Exception) { }
            // The control may be closed while the request is running, so it stops here instead of
            // writing to disposed editors.
            if (IsDisposed) return;
            // With no portal, null is passed as the base address, and the prompt below reports the
            // portal as unavailable.
            _address.EditValue = Survey.PortalSurveysAddress(portal?.Address);
            _address.Properties.NullValuePrompt = portal == null ? Generic.PortalUnavailable : string.Empty;
        }

        private void UseAddress(int button)
        {
            var address = _address.Text;
            // Only an absolute https address is copied or opened; anything else, including an
            // empty box, makes the click do nothing.
            if (!Uri.TryCreate(address, UriKind.Absolute, out var uri) || uri.Scheme != Uri.UriSchemeHttps) return;
            if (button == 0) Clipboard.SetText(address);
            else GenericFunctions.ShellOpen(uri.AbsoluteUri);
        }

        public override bool Save()
        {
            // A null survey yields an empty error list and goes straight to the base save.
            var errors = Survey?.GetErrors() ?? new List<string>();
            if (errors.Count > 0)
            {
                // The wait form is closed first, so the warning box is not left behind it.
                Functions.CloseWaitForm();
                XtraMessageBox.Show(string.Join(Environment.NewLine, errors), Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return base.Save();
        }

        public override List<BarItem> GetExtraToolbarButtons()
        {
            var buttons = base.GetExtraToolbarButtons();
            var results = new BarButtonItem { Caption = Generic.SurveyResultsWord, Hint = Generic.SurveyResultsWordHint };
            results.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Contract.svg");
            results.ItemClick += (s, e) =>
            {
                // Export needs a stored survey id to read results from, so new surveys only get a
                // warning.
                if (Survey == null || Survey.IsNew())
                {
                    Functions.ShowMessage(Generic.SurveyResultsNew, Generic.SurveyResultsWord, MessageBoxIcon.Warning);
                    return;
                }
                AssemblyCommands.SaveAndOpen(FindForm(), MelsaTor.Core.Services.SurveyResults.ToDocx(Survey, GlobalVariables.Customer?.Name), MelsaTor.Core.Services.SurveyResults.FileName(Survey), Generic.SurveyResultsWord);
            };
            // Passed with the two "not answered" entries, while the send-to-all entries pass null.
            bool NotAnonymous() => Survey?.Anonymous != true;
            buttons.Add(results);
            buttons.Add(MemberMessageCommands.Menu(Generic.MemberMessagesSurveyHint,
                (Generic.MemberMessagesSmsAll, () => SendToMembers(MessageType.SMS, reminder: false), null),
                (Generic.MemberMessagesEmailAll, () => SendToMembers(MessageType.Email, reminder: false), null),
                (Generic.MemberMessagesSmsNotAnswered, () => SendToMembers(MessageType.SMS, reminder: true), NotAnonymous),
                (Generic.MemberMessagesEmailNotAnswered, () => SendToMembers(MessageType.Email, reminder: true), NotAnonymous)));
            return buttons;
        }

        /// <summary>Saves first when needed, a link for a closed survey is not sent</summary>
        private void SendToMembers(MessageType type, bool reminder)
        {
            if (Survey == null) return;
            // A new survey, or a session with pending objects, is saved before sending. If Save
            // fails validation, nothing is sent. Otherwise the survey is saved and, when its
            // session is a UnitOfWork, committed, so the link points at stored data.
            if (Survey.IsNew() || Survey.Session.GetObjectsToSave().Count > 0)
            {
                if (!Save()) return;
                Survey.Save();
                (Survey.Session as DevExpress.Xpo.UnitOfWork)?.CommitChanges();
            }
            // Messages go out only when the survey is open today. The address check then tells
            // apart a portal that is turned off from one that could not be reached.
            if (!Survey.IsOpen(DateTime.Today)) Functions.ShowMessage(Generic.SurveySendNotOpen, Generic.MemberMessagesSend, MessageBoxIcon.Warning);
            else if (!Uri.TryCreate(_address.Text, UriKind.Absolute, out _)) Functions.ShowMessage(GlobalVariables.Customer?.MemberPortal != true ? Generic.EventPortalClosed : Generic.PortalUnavailable, Generic.MemberMessagesSend, MessageBoxIcon.Warning);
            else
            {
                // The address and id are copied into locals so the recipient callback and its
                // query use fixed values, not the editors.
                var address = _address.Text;
                var id = Survey.SurveyId;
                MemberMessageCommands.Send(FindForm(), type, session =>
                {
                    var members = MemberMessageCommands.ActiveMembers(session);
                    if (!reminder) return members;
                    // For reminders, the ids of members who already answered are collected. For
                    // example, with members A, B and C and a response only from B, the message
                    // goes to A and C.
                    var answered = new DevExpress.Xpo.XPQuery<SurveyResponse>(session).Where(r => r.SurveyId.SurveyId == id).Select(r => r.TransactorId.TransactorId).ToHashSet();
                    return members.Where(m => !answered.Contains(m.TransactorId)).ToList();
                }, MemberMessageCommands.Text(MemberInvitations.SurveySms(Survey, address, reminder), MemberInvitations.SurveyEmail(Survey, address, reminder)));
            }
        }
    }
}
