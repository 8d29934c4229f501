/*
 * Records one member's filled-in survey on a given date in dbo.tblSurveyResponse and owns its
 * SurveyAnswer rows through the aggregated Answers collection, so deleting a response deletes its
 * answers. AnswersText and Header build display strings from those answers, the member and the
 * date. The paired RowId and Name properties let the editing screen choose the survey and the
 * member by integer key and show their headers. Unlike questions and options, responses have no
 * save or delete hook here.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Entities.Transactors;
using Loc = MelsaTor.Core.Localization.Entities.Surveys;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Surveys
{

    [Persistent("dbo.tblSurveyResponse")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_Question.svg", nameof(Header))]
    [LicensedModule("secretariat")]
    [HelpPage("survey", "responses")]
	public class SurveyResponse : StampedDBItem
	{

        [Key(true), MemberDesignTimeVisibility(false)]
		public int SurveyResponseId
        {
            get { return base.RecordId; }
            set { base.RecordId = value; }
        }

        [XmlIgnore, Association("FK_tblSurveyResponse_tblSurvey"), Lookup(DisplayProperty = "Header"), PropertySettings(pageOrder: 9, isRequired: true, autoFilterByProperty: "SurveyRowId", autoFilterToProperty: "SurveyName", isTopDetail: true), LocalizedDescription(nameof(SurveyId), typeof(Loc.SurveyResponse))]
        public Survey SurveyId
        {
            get { return GetPropertyValue<Survey>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Date sorts descending, so the newest responses are listed first.
        /// </summary>
        [LocalizedDescription(nameof(Date), typeof(Loc.SurveyResponse)), PropertySettings(pageOrder: 0, isRequired: true, isDetail: true, isTopDetail: true, isList: true, sortOrder: DevExpress.Data.ColumnSortOrder.Descending)]
        public DateTime Date
        {
            get { return GetPropertyValue<DateTime>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// TransactorId carries no Association attribute, so it is a plain reference to Member with
        /// no collection on the other side; its autoFilter settings name TransactorRowId and
        /// TransactorName below.
        /// </summary>
        [XmlIgnore, Lookup(DisplayProperty = "Header"), LocalizedDescription(nameof(TransactorId), typeof(Loc.SurveyResponse)), PropertySettings(pageOrder: 1, isRequired: true, isDetail: true, autoFilterByProperty: "TransactorRowId", autoFilterToProperty: "TransactorName", isTopDetail: true)]
        public Member TransactorId
        {
            get { return GetPropertyValue<Member>(); }
            set { SetPropertyValue(value); }
        }

        /// <summary>
        /// Answers are grouped by question and the groups ordered by question Index, with answers
        /// lacking a question placed last through int.MaxValue; each group prints its index
        /// followed by the Shown values joined with commas, so question 1 with answers A and B and
        /// question 2 with Yes give "1. A, B · 2. Yes", while a group with no question prints its
        /// values after a bare ". " because the index renders empty.
        /// </summary>
        [LocalizedDescription(nameof(AnswersText), typeof(Loc.SurveyResponse)), PropertySettings(pageOrder: 2, isDetail: true)]
        public string AnswersText => string.Join(" \u00b7 ", this.Answers.GroupBy(a => a.SurveyQuestionId).OrderBy(g => g.Key?.Index ?? int.MaxValue).Select(g => $"{g.Key?.Index}. {string.Join(", ", g.Select(a => a.Shown))}"));

        [XmlIgnore, LocalizedDescription(nameof(Answers), typeof(Loc.SurveyResponse)), Association("FK_tblSurveyAnswer_tblSurveyResponse"), Aggregated]
        public XPCollection<SurveyAnswer> Answers => GetCollection<SurveyAnswer>();

	    /// <summary>
	    /// Trim removes the leading space left when there is no member, so the header is then just
	    /// the date in day/month/year form.
	    /// </summary>
	    public override string Header => $"{TransactorId?.Header} {Date:dd/MM/yyyy}".Trim();
        public SurveyResponse() : base() { }
        public SurveyResponse(Session session) : base(session) { }

        #region NonPersistent Properties

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? SurveyRowId
        {
            get { return SurveyId?.SurveyId; }
            set { SurveyId = Session.GetObjectByKey<Survey>(value); }
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string? SurveyName => SurveyId?.Header;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? TransactorRowId
        {
            get { return TransactorId?.TransactorId; }
            // The member id is resolved in this object's Session, so the reference stays in the
            // same unit of work as the response.
            set { TransactorId = Session.GetObjectByKey<Member>(value); }
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string? TransactorName => TransactorId?.Header;

        #endregion
	}

}
