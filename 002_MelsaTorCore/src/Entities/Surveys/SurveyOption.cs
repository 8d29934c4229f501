/*
 * Holds one selectable choice of a survey question in dbo.tblSurveyOption, linked to its question
 * by the XPO association whose other end is SurveyQuestion.Options. The save and delete hooks walk
 * from the option to its question and on to the survey, and throw SurveyAnsweredException once
 * Survey.HasSavedAnswers reports saved answers for that survey. The non-persistent
 * SurveyQuestionRowId and SurveyQuestionName let the editing screen pick the question by integer
 * key and show its header.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using Loc = MelsaTor.Core.Localization.Entities.Surveys;
using System;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Surveys
{

    [Persistent("dbo.tblSurveyOption")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_Question.svg", nameof(Text))]
    [LicensedModule("secretariat")]
    [HelpPage("survey", "questions")]
	public class SurveyOption : StampedDBItem
	{

        [Key(true), MemberDesignTimeVisibility(false)]
		public int SurveyOptionId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        /// <summary>
        /// The association name must match the one on SurveyQuestion.Options, since XPO pairs the
        /// two ends by name; the autoFilter settings name the SurveyQuestionRowId and
        /// SurveyQuestionName properties below, so rename those together with these settings.
        /// </summary>
        [XmlIgnore, Association("FK_tblSurveyOption_tblSurveyQuestion"), Lookup(DisplayProperty = "Header"), PropertySettings(pageOrder: 9, isRequired: true, autoFilterByProperty: "SurveyQuestionRowId", autoFilterToProperty: "SurveyQuestionName", isTopDetail: true), LocalizedDescription(nameof(SurveyQuestionId), typeof(Loc.SurveyOption))]
        public SurveyQuestion SurveyQuestionId
        {
            get { return GetPropertyValue<SurveyQuestion>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Options are listed in ascending Index order, and SurveyQuestion.NextOptionIndex hands
        /// out one more than the highest index still in use.
        /// </summary>
        [LocalizedDescription(nameof(Index), typeof(Loc.SurveyOption)), PropertySettings(sortOrder: DevExpress.Data.ColumnSortOrder.Ascending, isRequired: true, isDetail: true)]
        public int Index
        {
            get { return GetPropertyValue<int>(); }
            set { SetPropertyValue(value); }
        }

        [LocalizedDescription(nameof(Text), typeof(Loc.SurveyOption)), Size(200), PropertySettings(pageOrder: 1, isRequired: true, isDetail: true, isHeader: true)]
        public string Text
        {
            get { return GetPropertyValue<string>(); }
            set { SetPropertyValue(value); }
        }

	    public override string Header => this.Text;
        public SurveyOption() : base() { }
        public SurveyOption(Session session) : base(session) { }

        /// <summary>
        /// SurveyOf is null when the option has no question or the question has no survey, and both
        /// hooks then let the change through.
        /// </summary>
        private Survey? SurveyOf => SurveyQuestionId?.SurveyId;

        // Options are locked once any answer has been saved for the survey.
        protected override void OnSaving()
        {
            base.OnSaving();
            Survey? s = SurveyOf;
            // The check is skipped when the survey or the question is already marked deleted, so
            // removing a parent, which cascades to its aggregated options, is not stopped here.
            if (s != null && !s.IsDeleted && SurveyQuestionId != null && !SurveyQuestionId.IsDeleted && Survey.HasSavedAnswers(Session, s.SurveyId))
                throw new Objects.Exceptions.SurveyAnsweredException();
        }
        /// <summary>
        /// Deleting follows the same rule as saving, so an option can be neither edited nor removed
        /// once its survey has saved answers.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            Survey? s = SurveyOf;
            if (s != null && !s.IsDeleted && SurveyQuestionId != null && !SurveyQuestionId.IsDeleted && Survey.HasSavedAnswers(Session, s.SurveyId))
                throw new Objects.Exceptions.SurveyAnsweredException();
        }

        #region NonPersistent Properties

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? SurveyQuestionRowId
        {
            get { return SurveyQuestionId?.SurveyQuestionId; }
            // The id is resolved in this object's own Session, so the referenced question belongs
            // to the same unit of work as the option.
            set { SurveyQuestionId = Session.GetObjectByKey<SurveyQuestion>(value); }
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string? SurveyQuestionName => SurveyQuestionId?.Header;

        #endregion
	}

}
