/*
 * Defines the persisted survey and survey-answer records for an XPO data layer. Survey holds a
 * title, a status, an optional closing date and display flags, and owns its questions and
 * responses as aggregated collections. It derives openness, question order, the next free question
 * index and validation messages from those values. Questions flagged IsDeleted stay in the
 * collection but are skipped by CurrentQuestions, NextQuestionIndex and GetErrors. SurveyAnswer
 * ties one response to a question and to either a chosen option or free text, and shows whichever
 * of the two is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Localization.Entities.Surveys;

namespace MelsaTor.Core.Entities.Surveys {
    /// <summary>
    /// Deferred deletion is off, so XPO deletes the row outright instead of marking it, and
    /// optimistic locking is off, so concurrent edits are not version-checked.
    /// </summary>
    [Persistent("dbo.tblSurvey"), OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, SvgImage, nameof(Title))]
    [LicensedModule("secretariat")]
    [HelpPage("survey")]
    public class Survey : StampedDBItem {
        public const string SvgImage = "SvgImages/Icon Builder/Actions_Question.svg";
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int SurveyId {
            get { return RecordId; }
            set { RecordId = value; }
        }
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Title), typeof(Localization.Entities.Surveys.Survey))]
        [Size(200)]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 1, false, false, false, true)]
        public string Title {
            get { return GetPropertyValue<string>(nameof(Title)); }
            set { SetPropertyValue(nameof(Title), value); }
        }
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Status), typeof(Localization.Entities.Surveys.Survey))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 2, false, false, false, false)]
        public SurveyStatus Status {
            get { return GetPropertyValue<SurveyStatus>(nameof(Status)); }
            set { SetPropertyValue(nameof(Status), value); }
        }
        [LocalizedDescription(nameof(Entities.Surveys.Survey.OpenUntil), typeof(Localization.Entities.Surveys.Survey))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 3, false, false, false, false)]
        public DateTime? OpenUntil {
            get { return GetPropertyValue<DateTime?>(nameof(OpenUntil)); }
            set { SetPropertyValue(nameof(OpenUntil), value); }
        }
        /// <summary>
        /// The value comes from the PersistentAlias expression that counts Responses, so it can
        /// also be used in criteria and sorting. Convert.ToInt32 unboxes whatever EvaluateAlias
        /// returns.
        /// </summary>
        [LocalizedDescription(nameof(Entities.Surveys.Survey.ResponsesCount), typeof(Localization.Entities.Surveys.Survey))]
        [PersistentAlias($"[{nameof(Responses)}][].Count()")]
        [PropertySettings("", null, true, false, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 4, false, false, false, false)]
        public int ResponsesCount => Convert.ToInt32(EvaluateAlias(nameof(ResponsesCount)));
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Anonymous), typeof(Localization.Entities.Surveys.Survey))]
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 5, false, false, false, false)]
        public bool Anonymous {
            get { return GetPropertyValue<bool>(nameof(Anonymous)); }
            set { SetPropertyValue(nameof(Anonymous), value); }
        }
        [LocalizedDescription(nameof(Entities.Surveys.Survey.ShowResults), typeof(Localization.Entities.Surveys.Survey))]
        [PropertySettings("", null, false, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 6, false, false, false, false)]
        public bool ShowResults {
            get { return GetPropertyValue<bool>(nameof(ShowResults)); }
            set { SetPropertyValue(nameof(ShowResults), value); }
        }
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Description), typeof(Localization.Entities.Surveys.Survey))]
        [Size(SizeAttribute.Unlimited)]
        [PropertySettings("", null, false, true, true, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 7, false, false, false, false)]
        public string Description {
            get { return GetPropertyValue<string>(nameof(Description)); }
            set { SetPropertyValue(nameof(Description), value); }
        }
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Notes), typeof(Localization.Entities.Surveys.Survey))]
        [Size(SizeAttribute.Unlimited)]
        [PropertySettings("", null, false, true, true, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 8, false, false, false, false)]
        public string Notes {
            get { return GetPropertyValue<string>(nameof(Notes)); }
            set { SetPropertyValue(nameof(Notes), value); }
        }
        /// <summary>
        /// Aggregated makes the questions part of the survey, so XPO deletes them along with it.
        /// </summary>
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Questions), typeof(Localization.Entities.Surveys.Survey))]
        [Association("FK_tblSurveyQuestion_tblSurvey"), Aggregated]
        [XmlIgnore]
        public XPCollection<SurveyQuestion> Questions => GetCollection<SurveyQuestion>(nameof(Questions));
        /// <summary>
        /// Responses are aggregated too, so deleting a survey also deletes its responses.
        /// </summary>
        [LocalizedDescription(nameof(Entities.Surveys.Survey.Responses), typeof(Localization.Entities.Surveys.Survey))]
        [Association("FK_tblSurveyResponse_tblSurvey"), Aggregated, DelayedAttribute(true)]
        [XmlIgnore]
        public XPCollection<SurveyResponse> Responses => GetCollection<SurveyResponse>(nameof(Responses));
        /// <summary>
        /// Names Responses, the collection that ResponsesCount counts.
        /// </summary>
        public static string[] GridPreFetch => [nameof(Responses)];
        public override string Header => Title;

        public Survey() : base() { }
        public Survey(Session session) : base(session) { }
        /// <summary>
        /// Keeps everything before the first '#' and appends "#surveys". For example,
        /// "club/portal#news" becomes "club/portal#surveys", and an address with no '#' just gains
        /// the suffix. Null, empty or whitespace input gives an empty string.
        /// </summary>
        public static string PortalSurveysAddress(string clubPortalAddress) {
            if (!string.IsNullOrWhiteSpace(clubPortalAddress)) {
                return clubPortalAddress.Split('#')[0] + "#surveys";
            }
            return string.Empty;
        }
        /// <summary>
        /// Only dates are compared, so a survey closing on the 10th at 09:00 is still open at 18:00
        /// that day. An Open survey with no OpenUntil never closes by date. Any other status is
        /// closed whatever the date.
        /// </summary>
        public bool IsOpen(DateTime today) {
            if (Status != SurveyStatus.Open) {
                return false;
            }
            if (OpenUntil.HasValue) {
                return OpenUntil.Value.Date >= today.Date;
            }
            return true;
        }
        /// <summary>
        /// Builds a new filtered list on each access, so GetErrors reads it once into a local.
        /// </summary>
        public List<SurveyQuestion> CurrentQuestions => Questions
            .Where(q => !q.IsDeleted)
            .OrderBy(q => q.Index)
            .ToList();
        /// <summary>
        /// Returns one more than the highest Index among non-deleted questions other than except,
        /// which is compared by reference. For example, indexes 1, 2 and 5 with except holding the
        /// 5 give 3. The cast to int? makes Max return null on an empty set, so that case yields 1.
        /// </summary>
        public int NextQuestionIndex(SurveyQuestion except = null) {
            return (Questions
                .Where(q => !ReferenceEquals(q, except) && !q.IsDeleted)
                .Select(q => (int?)q.Index)
                .Max() ?? 0) + 1;
        }
        /// <summary>
        /// A survey that has not been saved yet short-circuits to false before any database query.
        /// </summary>
        public bool HasAnswers => !IsNew() && HasSavedAnswers(Session, SurveyId);
        /// <summary>
        /// Counts SurveyResponse rows whose survey has this id, using a server-side Count()
        /// aggregate. An id of zero or less returns false without querying.
        /// </summary>
        public static bool HasSavedAnswers(Session session, int surveyId) {
            return surveyId > 0
                && Convert.ToInt32(session.Evaluate<SurveyResponse>(CriteriaOperator.Parse("Count()"), CriteriaOperator.Parse($"[{nameof(SurveyResponse.SurveyId)}.{nameof(SurveyId)}] = ?", surveyId))) > 0;
        }
        /// <summary>
        /// The title is required in every status. Each problem adds a localized message, and an
        /// empty list means the survey is valid.
        /// </summary>
        public List<string> GetErrors() {
            List<string> errors = new();
            if (string.IsNullOrWhiteSpace(Title)) {
                errors.Add(Localization.Entities.Surveys.Survey.NoTitle);
            }
            // Question checks apply only to Open surveys, so draft or closed surveys with
            // unfinished questions report only a missing title.
            if (Status != SurveyStatus.Open) {
                return errors;
            }
            List<SurveyQuestion> questions = CurrentQuestions;
            if (questions.Count == 0) {
                errors.Add(Localization.Entities.Surveys.Survey.NoQuestions);
            }
            // Each question adds at most one message, because the continue statements stop at the
            // first failed check.
            foreach (SurveyQuestion question in questions) {
                if (string.IsNullOrWhiteSpace(question.Text)) {
                    errors.Add(string.Format(Localization.Entities.Surveys.Survey.QuestionWithoutText, question.Index));
                    continue;
                }
                // Words questions take free text and need only their own text. Other kinds need at
                // least two options with text. Options "Yes", "No" and "" pass this check but fail
                // the next one because of the blank.
                if (question.Kind != SurveyQuestionKind.Words && question.CurrentOptions.Count(o => !string.IsNullOrWhiteSpace(o.Text)) < 2) {
                    errors.Add(string.Format(Localization.Entities.Surveys.Survey.QuestionWithoutOptions, question.Index, question.Text.Trim()));
                    continue;
                }
                if (question.Kind != SurveyQuestionKind.Words && question.CurrentOptions.Any(o => string.IsNullOrWhiteSpace(o.Text))) {
                    errors.Add(string.Format(Localization.Entities.Surveys.Survey.OptionWithoutText, question.Index, question.Text.Trim()));
                }
            }
            return errors;
        }
    }

    /// <summary>
    /// Stores one answer inside a response, with the same table settings as Survey.
    /// </summary>
    [Persistent("dbo.tblSurveyAnswer"), OptimisticLocking(false), DeferredDeletion(false)]
    [ClassSettings(false, Survey.SvgImage, nameof(Shown))]
    [LicensedModule("secretariat")]
    [HelpPage("survey", "responses")]
    public class SurveyAnswer : StampedDBItem {
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int SurveyAnswerId {
            get { return RecordId; }
            set { RecordId = value; }
        }
        /// <summary>
        /// Only the response reference belongs to an association. The question and option
        /// references below are plain references.
        /// </summary>
        [XmlIgnore]
        [Association("FK_tblSurveyAnswer_tblSurveyResponse")]
        [LocalizedDescription(nameof(SurveyResponseId), typeof(Localization.Entities.Surveys.SurveyAnswer))]
        public SurveyResponse SurveyResponseId {
            get { return GetPropertyValue<SurveyResponse>(nameof(SurveyResponseId)); }
            set { SetPropertyValue(nameof(SurveyResponseId), value); }
        }
        [XmlIgnore]
        [LocalizedDescription(nameof(SurveyQuestionId), typeof(Localization.Entities.Surveys.SurveyAnswer))]
        public SurveyQuestion SurveyQuestionId {
            get { return GetPropertyValue<SurveyQuestion>(nameof(SurveyQuestionId)); }
            set { SetPropertyValue(nameof(SurveyQuestionId), value); }
        }
        [XmlIgnore]
        [LocalizedDescription(nameof(SurveyOptionId), typeof(Localization.Entities.Surveys.SurveyAnswer))]
        public SurveyOption SurveyOptionId {
            get { return GetPropertyValue<SurveyOption>(nameof(SurveyOptionId)); }
            set { SetPropertyValue(nameof(SurveyOptionId), value); }
        }
        [LocalizedDescription(nameof(Text), typeof(Localization.Entities.Surveys.SurveyAnswer))]
        [Size(2000)]
        public string Text {
            get { return GetPropertyValue<string>(nameof(Text)); }
            set { SetPropertyValue(nameof(Text), value); }
        }
        /// <summary>
        /// Prefers the chosen option's text, then the free text, then an empty string, so Header is
        /// never null. An option whose Text is null falls through to the answer's own Text.
        /// </summary>
        public string Shown => SurveyOptionId?.Text ?? Text ?? string.Empty;
        public override string Header => Shown;

        public SurveyAnswer() : base() { }
        public SurveyAnswer(Session session) : base(session) { }
    }
}
