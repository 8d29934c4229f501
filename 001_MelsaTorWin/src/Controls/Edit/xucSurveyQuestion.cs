/*
 * Edits one survey question: its text, kind, required flag, index and option list, with a hint
 * label below. The constructor gives an unnumbered question the survey's next index, numbers
 * options added with Index 0, and makes every editor read-only when the parent survey already has
 * answers. LetTypeIn limits grid editing to the option text and index, and ShowKind keeps the
 * options grid and hint in step with the question kind.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using Framework.Enums;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.XPO;
using MelsaTor.Win.Localization;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Surveys;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucSurveyQuestion : EditUserControl
    {
        private readonly CollectionEditUserControl _options;
        private readonly LabelControl _hint;
        private readonly bool _answered;
        private SurveyQuestion Question => LoadedObject as SurveyQuestion;

        public xucSurveyQuestion(SurveyQuestion question)
            : base(question)
        {
            Name = "xucSurveyQuestion";
            var panel = new CodeLayout(this, new System.Drawing.Size(760, 560), "layoutSurveyQuestion");
            panel.Fill("Text", CodeLayout.Memo(), 50).MaxSize = new System.Drawing.Size(0, 80);
            var flags = panel.Row(("Kind", CodeLayout.Choice()), ("Required", CodeLayout.Check()));
            // The index editor is a count with a minimum of 1; 0 is treated below as "not yet
            // numbered".
            panel.Row(("Index", CodeLayout.Count(1, false)));
            _options = new CollectionEditUserControl { Mode = CollectionEditMode.Insert };
            panel.Fill("Options", _options, 200);
            _hint = new LabelControl { Name = "labelOptionsHint", AutoSizeMode = LabelAutoSizeMode.Vertical };
            _hint.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            var hintItem = panel.Layout.Root.AddItem(string.Empty, _hint);
            hintItem.Name = "lciOptionsHint";
            hintItem.TextVisible = false;
            Initialize();
            flags[1].TextVisible = true;
            // Numbering needs a parent survey; a question without one keeps index 0.
            if (question.Index == 0 && question.SurveyId != null) question.Index = question.SurveyId.NextQuestionIndex(question);
            ListColumns.Show(_options, ColumnSortOrder.Ascending, "Index", "Text");
            question.Options.CollectionChanged += (s, e) =>
            {
                if (e.CollectionChangedType == DevExpress.Xpo.XPCollectionChangedType.AfterAdd
                    && e.ChangedObject is SurveyOption added
                    && added.Index == 0) added.Index = question.NextOptionIndex(added);
            };
            // Decided once when the screen opens, so answers arriving later do not lock an editor
            // that is already open.
            _answered = question.SurveyId?.HasAnswers == true;
            if (_answered)
            {
                // Every editor on the control is made read-only, not just those holding the
                // question's own fields.
                foreach (var control in Functions.GetAllControls(this).OfType<DevExpress.XtraEditors.BaseEdit>())
                    control.Properties.ReadOnly = true;
                _options.Mode = CollectionEditMode.None;
            }
            LetTypeIn();
            // Applied now and again on each ViewSetUp, so columns built later follow the same
            // rule.
            _options.ViewSetUp += (s, e) => LetTypeIn();
            question.Changed += Question_Changed;
            ShowKind();
        }

        private void Question_Changed(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
        {
            if (!IsDisposed && e.PropertyName == nameof(SurveyQuestion.Kind)) ShowKind();
        }

        private void LetTypeIn()
        {
            var view = _options.GridView;
            view.OptionsBehavior.Editable = !_answered;
            view.OptionsBehavior.ReadOnly = _answered;
            foreach (GridColumn column in view.Columns)
                column.OptionsColumn.ReadOnly = !(column.OptionsColumn.AllowEdit = !_answered && column.FieldName is nameof(SurveyOption.Text) or nameof(SurveyOption.Index));
        }

        private void ShowKind()
        {
            // A Words question takes free text, so the options grid is disabled. The hint prefers
            // the answered notice, then the words hint, then the options hint.
            var words = Question?.Kind == SurveyQuestionKind.Words;
            _options.Enabled = !words;
            _hint.Text = _answered ? Generic.SurveyAnsweredHint : words ? Generic.SurveyWordsHint : Generic.SurveyOptionsHint;
        }
    }
}
