/*
 * Stores one registry entry, inbound or outbound, as an XPO persistent object with its date,
 * subject, lookup references, sender, recipient and links to other entries. Registration codes are
 * numbered per calendar year: NextRegCode and IsUniqueValue both limit their queries to the range
 * from YearOf, and changing Date to another year calls RefreshSuggestedRegCode. A link between two
 * entries is one RegistryRelated object, so Relate, Unrelate and RelatedRegistry search both
 * association collections and share the _relatedRegistry cache. Static members build replies,
 * transactor queries and the grid's pending, overdue and per-year filters, and each lookup has a
 * RowId/Name pair that its PropertySettings attribute points to.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.Filters;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Requests;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Localization.Entities.Registries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using _localization = MelsaTor.Core.Localization.Entities.Registries;

namespace MelsaTor.Core.Entities.Registries
{
    [Persistent("dbo.tblRegistry")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Icon Builder/Actions_Book.svg", "")]
    [LicensedModule("secretariat")]
    public class Registry : NumberedDBItem
    {
        /// <summary>
        /// Lazily built cache behind RelatedRegistry; null until the first read, then patched by
        /// Relate and Unrelate.
        /// </summary>
        private List<Registry> _relatedRegistry;
        /// <summary>
        /// Maximum subject length ReplySubject returns; longer results are cut to the first 200
        /// characters.
        /// </summary>
        private const int SubjectLength = 200;

        /// <summary>
        /// Key(true) makes the key generated on insert; the value lives in the inherited RecordId.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int RegistryId
        {
            get => RecordId;
            set => RecordId = value;
        }

        [PropertySettings()]
        public RegistryType RegistryType
        {
            get => GetPropertyValue<RegistryType>();
            set
            {
                // IsInbound and IsOutbound are computed from this property, so their change
                // notifications are raised here or bound views would show stale values; they are
                // skipped while the object loads.
                SetDBItemPropertyValue(value);
                if (!IsLoading)
                {
                    RaisePropertyChangedEvent(nameof(IsInbound));
                    RaisePropertyChangedEvent(nameof(IsOutbound));
                }
            }
        }

        [LocalizedDescription(nameof(Date), typeof(_localization.Registry))]
        [PropertySettings(ColumnSortOrder = DevExpress.Data.ColumnSortOrder.Descending)]
        public DateTime Date
        {
            get => GetPropertyValue<DateTime>();
            set
            {
                // The old year must be read before the value changes. Codes are numbered per year,
                // so the suggested code is refreshed only on a year change outside loading: moving
                // within the same year keeps it, while the first assignment in a constructor moves
                // away from the unset default year 1 and so refreshes it.
                int was = Date.Year;
                SetPropertyValue(value);
                if (!IsLoading && value.Year != was)
                {
                    RefreshSuggestedRegCode();
                }
            }
        }

        [LocalizedDescription(nameof(Subject), typeof(_localization.Registry))]
        [PropertySettings()]
        public string Subject
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        [Lookup]
        [PropertySettings("RegistryHandlingTypeRowId", "RegistryHandlingTypeName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public RegistryHandlingType RegistryHandlingTypeId
        {
            get => GetPropertyValue<RegistryHandlingType>();
            set => SetPropertyValue(value);
        }

        [Lookup]
        [PropertySettings("RegistryDocumentTypeRowId", "RegistryDocumentTypeName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public RegistryDocumentType RegistryDocumentTypeId
        {
            get => GetPropertyValue<RegistryDocumentType>();
            set => SetPropertyValue(value);
        }

        [Lookup]
        [PropertySettings("RegistryRequirementTypeRowId", "RegistryRequirementTypeName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public RegistryRequirementType RegistryRequirementTypeId
        {
            get => GetPropertyValue<RegistryRequirementType>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(ProcessDateDue), typeof(_localization.Registry))]
        public DateTime? ProcessDateDue
        {
            get => GetPropertyValue<DateTime?>();
            set => SetPropertyValue(value);
        }

        [Lookup]
        [PropertySettings("RegistryStatusRowId", "RegistryStatusName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public RegistryStatus RegistryStatusId
        {
            get => GetPropertyValue<RegistryStatus>();
            set => SetPropertyValue(value);
        }

        [Lookup]
        [PropertySettings("RegistryFolderRowId", "RegistryFolderName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public RegistryFolder RegistryFolderId
        {
            get => GetPropertyValue<RegistryFolder>();
            set => SetPropertyValue(value);
        }

        [Lookup]
        [PropertySettings("RegistryPhysicalFolderRowId", "RegistryPhysicalFolderName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public RegistryPhysicalFolder RegistryPhysicalFolderId
        {
            get => GetPropertyValue<RegistryPhysicalFolder>();
            set => SetPropertyValue(value);
        }

        [Lookup(DisplayProperty = "Header")]
        [LocalizedDescription(nameof(SenderTransactorId), typeof(_localization.Registry))]
        [PropertySettings("SenderTransactorRowId", "SenderTransactorName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public TransactorBase SenderTransactorId
        {
            get => GetPropertyValue<TransactorBase>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(SenderRegCode), typeof(_localization.Registry))]
        public string SenderRegCode
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(SenderDate), typeof(_localization.Registry))]
        public DateTime? SenderDate
        {
            get => GetPropertyValue<DateTime?>();
            set => SetPropertyValue(value);
        }

        [Lookup(DisplayProperty = "Header")]
        [LocalizedDescription(nameof(RecipientTransactorId), typeof(_localization.Registry))]
        [PropertySettings("RecipientTransactorRowId", "RecipientTransactorName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public TransactorBase RecipientTransactorId
        {
            get => GetPropertyValue<TransactorBase>();
            set => SetPropertyValue(value);
        }

        [LocalizedDescription(nameof(Notes), typeof(_localization.Registry))]
        public string Notes
        {
            get => GetPropertyValue<string>();
            set => SetPropertyValue(value);
        }

        [Lookup(DisplayProperty = "Header")]
        [Association("FK_tblRegistry_tblRequest")]
        [LocalizedDescription(nameof(RequestId), typeof(_localization.Registry))]
        [PropertySettings("RequestRowId", "RequestName", AllowMemberCreation = true, AllowMemberEdit = true)]
        public Request RequestId
        {
            get => GetPropertyValue<Request>();
            set => SetPropertyValue(value);
        }

        [Association("FK_tblRegistryRelated_tblRegistry"), Aggregated, Delayed(true), XmlIgnore]
        public XPCollection<RegistryRelated> RegistryLinks => GetCollection<RegistryRelated>();

        [Association("FK_tblRegistryRelated_tblRegistry_Related"), Aggregated, Delayed(true), XmlIgnore]
        public XPCollection<RegistryRelated> RelatedLinks => GetCollection<RegistryRelated>();

        [NonPersistent, Delayed(true), XmlIgnore, LocalizedDescription(nameof(RelatedRegistry), typeof(_localization.Registry))]
        public List<Registry> RelatedRegistry
        {
            get
            {
                if (_relatedRegistry == null)
                {
                    // A link is stored once with either entry on its RegistryId side, so both
                    // collections are read: on outgoing links the other entry is RelatedId, on
                    // incoming ones it is RegistryId. Links flagged deleted, nulls and this entry
                    // are skipped; Distinct removes a pair linked in both directions, and the list
                    // is ordered by Date, then RegCode.
                    _relatedRegistry = RegistryLinks.Where(link => !link.IsDeleted).Select(link => link.RelatedId)
                        .Concat(RelatedLinks.Where(link => !link.IsDeleted).Select(link => link.RegistryId))
                        .Where(entry => entry != null && entry != this)
                        .Distinct()
                        .OrderBy(entry => entry.Date)
                        .ThenBy(entry => entry.RegCode)
                        .ToList();
                }

                return _relatedRegistry;
            }
        }

        /// <summary>
        /// Returns false for null, for this entry itself, or for a pair already linked in either
        /// direction, so this method never adds a second live link for a pair.
        /// </summary>
        public bool Relate(Registry other)
        {
            if (other == null || other == this || LinksWith(other).Any())
            {
                return false;
            }

            // The link is created in this entry's Session with this entry as RegistryId and other
            // as RelatedId; nothing is committed here.
            var link = new RegistryRelated(Session)
            {
                RegistryId = this,
                RelatedId = other,
            };

            // The cache is patched only if it was already built; otherwise the next read of
            // RelatedRegistry builds it from the collections.
            if (_relatedRegistry != null && !_relatedRegistry.Contains(other))
            {
                _relatedRegistry.Add(other);
            }

            return true;
        }

        /// <summary>
        /// Deletes every live link between this entry and other in both directions and returns
        /// whether any existed; with no link nothing changes and the result is false.
        /// </summary>
        public bool Unrelate(Registry other)
        {
            // Materialized first so the deletes do not run while the link collections are being
            // enumerated.
            var removed = LinksWith(other).ToList();
            foreach (var link in removed)
            {
                Session.Delete(link);
            }

            _relatedRegistry?.Remove(other);
            return removed.Count > 0;
        }

        /// <summary>
        /// Live links with other on either side: those where other is RelatedId plus those where
        /// other is RegistryId.
        /// </summary>
        private IEnumerable<RegistryRelated> LinksWith(Registry other)
        {
            return RegistryLinks.Where(link => !link.IsDeleted && link.RelatedId == other)
                .Concat(RelatedLinks.Where(link => !link.IsDeleted && link.RegistryId == other));
        }

        /// <summary>
        /// Trim removes the edge spaces left when the code or subject is empty; the '/' in the
        /// format is replaced by the current culture's date separator.
        /// </summary>
        public override string Header => $"{RegCode} {Date:dd/MM/yyyy} {Subject}".Trim();

        /// <summary>
        /// Returns null when no entry has key incomingId or it is not inbound. Otherwise the
        /// uncommitted reply is addressed to the incoming sender, keeps its folders and request,
        /// gets a prefixed subject, takes the current date from the constructor and is linked to
        /// the incoming entry.
        /// </summary>
        public static Registry CreateReply(Session session, int incomingId)
        {
            var incoming = session.GetObjectByKey<Registry>(incomingId);
            if (incoming == null || !incoming.IsInbound)
            {
                return null;
            }

            var reply = new Registry(session)
            {
                RegistryType = RegistryType.Outbound,
                Subject = ReplySubject(incoming.Subject),
                RecipientTransactorId = incoming.SenderTransactorId,
                RegistryFolderId = incoming.RegistryFolderId,
                RegistryPhysicalFolderId = incoming.RegistryPhysicalFolderId,
                RequestId = incoming.RequestId,
            };

            reply.Relate(incoming);
            return reply;
        }

        /// <summary>
        /// The prefix is the localized reply text formatted with an empty argument; it is added
        /// unless the trimmed subject already starts with the trimmed prefix (case-insensitive,
        /// current culture), so replies to replies do not stack prefixes. Null gives the prefix
        /// alone. A 198-character subject with a 4-character prefix makes 202 characters, cut to
        /// 200.
        /// </summary>
        public static string ReplySubject(string subject)
        {
            subject = subject?.Trim() ?? string.Empty;
            var prefix = string.Format(_localization.Registry.ReplySubject, string.Empty);
            var rtn = subject.StartsWith(prefix.Trim(), StringComparison.CurrentCultureIgnoreCase) ? subject : prefix + subject;
            return rtn.Length <= SubjectLength ? rtn : rtn.Substring(0, SubjectLength);
        }

        public static DBItemCollection<Registry> OfTransactor(IDBItemSession session, int transactorId)
        {
            // Each ? takes one argument in order, so the id is passed twice to match the
            // transactor as sender or recipient.
            return new DBItemCollection<Registry>(session, CriteriaOperator.Parse($"SenderTransactorId = ? OR RecipientTransactorId = ?", transactorId, transactorId));
        }

        /// <summary>
        /// The next code is the highest RegCode among entries dated in the year of Date, or of
        /// today when Date is unset, plus one. When the year has no coded entries Evaluate yields
        /// no int and the first code is 1; with a maximum of 41 the result is 42.
        /// </summary>
        protected override int NextRegCode()
        {
            var date = YearOf(Date == default(DateTime) ? DateTime.Today : Date);
            var next = Session.Evaluate<Registry>(CriteriaOperator.Parse($"Max(RegCode)"), CriteriaOperator.Parse($"Date >= ? AND Date < ?", date.From, date.To));
            return next is int ? ((int)next) + 1 : 1;
        }

        /// <summary>
        /// Only an int RegCode gets the per-year check; other properties and values use the base
        /// rule. RegistryId &lt;&gt; ? stops the entry clashing with its own stored row, so the
        /// code is unique when no other entry in the same calendar year has it.
        /// </summary>
        public override bool IsUniqueValue(string propertyName, object editValue)
        {
            if (propertyName != nameof(RegCode) || !(editValue is int))
            {
                return base.IsUniqueValue(propertyName, editValue);
            }

            var value = (int)editValue;
            var date = YearOf(Date);
            return Session.FindObject<Registry>(CriteriaOperator.Parse($"RegCode = ? AND RegistryId <> ? AND Date >= ? AND Date < ?", value, RegistryId, date.From, date.To)) == null;
        }

        /// <summary>
        /// Half-open range from 1 January to 1 January of the next year, so every moment of the
        /// year's last day is inside and the next year's first moment is not.
        /// </summary>
        private static (DateTime From, DateTime To) YearOf(DateTime date)
        {
            var from = new DateTime(date.Year, 1, 1);
            return (from, from.AddYears(1));
        }

        [NonPersistent]
        public bool IsInbound => RegistryType == RegistryType.Inbound;

        [NonPersistent]
        public bool IsOutbound => RegistryType == RegistryType.Outbound;

        public Registry() : base()
        {
            // Only new objects get the current date; loaded objects keep their stored one. The
            // assignment runs the Date setter, which refreshes the suggested code.
            if (!IsLoading)
            {
                Date = DateTime.Now;
            }
        }

        public Registry(Session session) : base(session)
        {
            // Same rule as the parameterless constructor, for objects created in a given session.
            if (!IsLoading)
            {
                Date = DateTime.Now;
            }
        }

        public static List<int> GetYears()
        {
            // Uses its own session, disposed after the query, so no entry or caller session is
            // needed.
            using (var session = XPOHelper.CreateSession())
            {
                var yearsView = new XPView(session, typeof(Registry));
                // Grouping and fetching on the year of Date, sorted descending, gives one row per
                // distinct year; rows with a null year are dropped below.
                yearsView.Properties.Add(new ViewProperty("Year", SortDirection.Descending, $"GetYear([Date])", true, true));

                return yearsView
                    .Cast<ViewRecord>()
                    .Where(r => r["Year"] != null)
                    .Select(r => Convert.ToInt32(r["Year"])).ToList();
            }
        }

        public static CriteriaOperator GetYearsCriteria(int year)
        {
            return CriteriaOperator.Parse("GetYear([Date]) = ? ", year);
        }


        /// <summary>
        /// Pending means inbound, with a due date, and either no status or a status whose Completes
        /// flag is false; outbound entries and those without a due date are never pending.
        /// </summary>
        public static CriteriaOperator PendingCriteria =>
            CriteriaOperator.Parse(
                    $"[RegistryType] = ? And Not IsNull([ProcessDateDue]) " +
                    "And (IsNull([RegistryStatusId]) Or [RegistryStatusId.Completes] = False)",
                    RegistryType.Inbound);

        /// <summary>
        /// LocalDateTimeToday is the start of today, so an entry due today is pending but not
        /// overdue, while one due yesterday is both.
        /// </summary>
        public static CriteriaOperator OverdueCriteria =>
            CriteriaOperator.And(PendingCriteria,
                CriteriaOperator.Parse("[ProcessDateDue] < LocalDateTimeToday()"));

        public static GridViewFilterItem PendingFilter =>
            new GridViewFilterItem(_localization.Registry.Pending, string.Empty, PendingCriteria);

        public static GridViewFilterItem OverdueFilter =>
            new GridViewFilterItem(_localization.Registry.Overdue, string.Empty, OverdueCriteria);

        public static bool IncludeBaseGridFilters => false;

        /// <summary>
        /// Rebuilt on every read, querying the database through GetYears: pending and overdue
        /// first, then one filter per year found, newest first.
        /// </summary>
        public static List<GridViewFilterItem> GridFilters
        {
            get
            {
                var rtn = new List<GridViewFilterItem>
                {
                    PendingFilter,
                    OverdueFilter,
                };

                var years = GetYears().OrderByDescending(year => year).ToList();
                years.ForEach(year => rtn.Add(new GridViewFilterItem(year.ToString(), string.Empty, GetYearsCriteria(year))));

                return rtn;
            }
        }


        /// <summary>
        /// Binds the lookup by key: the getter returns the referenced row's key, or null when
        /// unset, and the setter loads the row with that key in this entry's Session. The following
        /// pairs work the same way, with the Name member as display text.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RegistryHandlingTypeRowId
        {
            get => RegistryHandlingTypeId?.RegistryHandlingTypeId;
            set => RegistryHandlingTypeId = Session.GetObjectByKey<RegistryHandlingType>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RegistryHandlingTypeName => RegistryHandlingTypeId?.Name;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RegistryDocumentTypeRowId
        {
            get => RegistryDocumentTypeId?.RegistryDocumentTypeId;
            set => RegistryDocumentTypeId = Session.GetObjectByKey<RegistryDocumentType>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RegistryDocumentTypeName => RegistryDocumentTypeId?.Name;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RegistryRequirementTypeRowId
        {
            get => RegistryRequirementTypeId?.RegistryRequirementTypeId;
            set => RegistryRequirementTypeId = Session.GetObjectByKey<RegistryRequirementType>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RegistryRequirementTypeName => RegistryRequirementTypeId?.Name;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RegistryStatusRowId
        {
            get => RegistryStatusId?.RegistryStatusId;
            set => RegistryStatusId = Session.GetObjectByKey<RegistryStatus>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RegistryStatusName => RegistryStatusId?.Name;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RegistryFolderRowId
        {
            get => RegistryFolderId?.RegistryFolderId;
            set => RegistryFolderId = Session.GetObjectByKey<RegistryFolder>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RegistryFolderName => RegistryFolderId?.Name;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RegistryPhysicalFolderRowId
        {
            get => RegistryPhysicalFolderId?.RegistryPhysicalFolderId;
            set => RegistryPhysicalFolderId = Session.GetObjectByKey<RegistryPhysicalFolder>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RegistryPhysicalFolderName => RegistryPhysicalFolderId?.Name;


        /// <summary>
        /// Transactors use TransactorId as key and their Header, not a Name, as display text.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? SenderTransactorRowId
        {
            get => SenderTransactorId?.TransactorId;
            set => SenderTransactorId = Session.GetObjectByKey<TransactorBase>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string SenderTransactorName => SenderTransactorId?.Header;

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RecipientTransactorRowId
        {
            get => RecipientTransactorId?.TransactorId;
            set => RecipientTransactorId = Session.GetObjectByKey<TransactorBase>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RecipientTransactorName => RecipientTransactorId?.Header;
        

        /// <summary>
        /// Requests likewise use RequestId as key and Header as display text.
        /// </summary>
        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public int? RequestRowId
        {
            get => RequestId?.RequestId;
            set => RequestId = Session.GetObjectByKey<Request>(value);
        }

        [NonPersistent, Delayed, MemberDesignTimeVisibility(false)]
        public string RequestName => RequestId?.Header;
    }
}
