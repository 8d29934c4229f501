/*
 * Stores one survey question in dbo.tblSurveyQuestion and owns its options through the aggregated
 * Options collection, so deleting a question also deletes its options. Both constructors mark a
 * new question as required. CurrentOptions and NextOptionIndex give the live options in Index
 * order and the next free index, and OptionsText joins the option texts for display. As with
 * SurveyOption, saving or deleting throws SurveyAnsweredException once the parent survey has saved
 * answers.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using Loc = MelsaTor.Core.Localization.Entities.Surveys;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Surveys
{

    [Persistent("dbo.tblSurveyQuestion")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_Question.svg", nameof(Text))]
    [LicensedModule("secretariat")]
    [HelpPage("survey", "questions")]
	public class SurveyQuestion : StampedDBItem
	{

        [Key(true), MemberDesignTimeVisibility(false)]
		public int SurveyQuestionId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        /// <summary>
        /// The association name pairs this reference with the collection on Survey; the autoFilter
        /// settings point to the SurveyRowId and SurveyName properties below, so rename those
        /// together with these settings.
        /// </summary>
        [XmlIgnore, Association("FK_tblSurveyQuestion_tblSurvey"), Lookup(DisplayProperty = "Header"), PropertySettings(pageOrder: 9, isRequired: true, autoFilterByProperty: "SurveyRowId", autoFilterToProperty: "SurveyName", isTopDetail: true), LocalizedDescription(nameof(SurveyId), typeof(Loc.SurveyQuestion))]
        public Survey SurveyId
        {
            get { return GetPropertyValue<Survey>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Questions are shown sorted ascending by Index.
        /// </summary>
        [LocalizedDescription(nameof(Index), typeof(Loc.SurveyQuestion)), PropertySettings(sortOrder: DevExpress.Data.ColumnSortOrder.Ascending, isRequired: true, isDetail: true)]
        public int Index
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        [LocalizedDescription(nameof(Text), typeof(Loc.SurveyQuestion)), Size(500), PropertySettings(pageOrder: 1, isRequired: true, isDetail: true, isHeader: true)]
        public string Text
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

        [LocalizedDescription(nameof(Kind), typeof(Loc.SurveyQuestion)), PropertySettings(pageOrder: 2, isRequired: true, isDetail: true)]
        public SurveyQuestionKind Kind
        {
            get { return GetPropertyValue<SurveyQuestionKind>(); }
            set { SetPropertyValue(value); }
        }

        [LocalizedDescription(nameof(Required), typeof(Loc.SurveyQuestion)), PropertySettings(pageOrder: 3, isRequired: true, isDetail: true)]
        public bool Required
        {
            get { return GetPropertyValue<bool>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// OptionsText has no setter and is rebuilt on every read from the current options, joined
        /// with a middle dot; for example, options Yes at index 1 and No at index 2 give "Yes ·
        /// No", and a Words question always gives an empty string.
        /// </summary>
        [LocalizedDescription(nameof(OptionsText), typeof(Loc.SurveyQuestion)), PropertySettings(pageOrder: 4, isDetail: true)]
        public string OptionsText
        {
            // Words questions have no options list.
            get { return this.Kind == SurveyQuestionKind.Words ? string.Empty : string.Join(" \u00b7 ", this.CurrentOptions.Select(o => o.Text)); }
        }

        [XmlIgnore, LocalizedDescription(nameof(Options), typeof(Loc.SurveyQuestion)), Aggregated, Association("FK_tblSurveyOption_tblSurveyQuestion")]
        public XPCollection<SurveyOption> Options => GetCollection<SurveyOption>();

	    public override string Header => this.Text;
        /// <summary>
        /// Both constructors call SetDefaults, so Required starts true whichever constructor
        /// creates the object.
        /// </summary>
        public SurveyQuestion() : base() { SetDefaults(); }
        public SurveyQuestion(Session session) : base(session) { SetDefaults(); }
        private void SetDefaults()
        {
            this.Required = true;
        }
        #region Helpers

        /// <summary>
        /// CurrentOptions skips options marked deleted, sorts the rest by Index, and returns a new
        /// list on each call, so changing that list does not change Options.
        /// </summary>
        public System.Collections.Generic.List<SurveyOption> CurrentOptions => this.Options.Where(o => !o.IsDeleted).OrderBy(o => o.Index).ToList();
        /// <summary>
        /// NextOptionIndex ignores deleted options and the one passed as except, which lets an
        /// option being re-indexed leave its own slot out; indexes 1, 2 and 5 give 6, and with no
        /// options the nullable Max is null, which becomes 0 and yields 1.
        /// </summary>
        public int NextOptionIndex(SurveyOption? except = null) => this.Options.Where(o => o != except && !o.IsDeleted).Select(o => (int?)o.Index).Max().GetValueOrDefault() + 1;

        protected override void OnSaving()
        {
            base.OnSaving();
            Survey? s = this.SurveyId;
            // A question without a survey, or whose survey is already marked deleted, skips the
            // answered check, so cascading deletes from a removed survey go through.
            if (s != null && !s.IsDeleted && Survey.HasSavedAnswers(this.Session, s.SurveyId))
                throw new Objects.Exceptions.SurveyAnsweredException();
        }
        protected override void OnDeleting()
        {
            base.OnDeleting();
            Survey? s = this.SurveyId;
            if (s != null && !s.IsDeleted && Survey.HasSavedAnswers(this.Session, s.SurveyId))
                throw new Objects.Exceptions.SurveyAnsweredException();
        }

        #endregion

        #region NonPersistent Properties

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? SurveyRowId
        {
            get { return SurveyId?.SurveyId; }
            // The survey id is looked up in this object's Session, so the reference stays inside
            // the same unit of work.
            set { SurveyId = Session.GetObjectByKey<Survey>(value); }
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string? SurveyName => SurveyId?.Header;

        #endregion
	}
}
