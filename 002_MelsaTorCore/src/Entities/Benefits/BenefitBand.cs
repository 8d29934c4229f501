/*
 * Defines a persisted age band for a benefit kind. Each band has an inclusive FromAge to ToAge
 * range, an Amount and a Gift text, and links to its BenefitKind. The link is also exposed as a
 * key and a display name through BenefitKindRowId and BenefitKindName, which the lookup settings
 * name. NextAge finds the start of a new band by taking the highest ToAge among the kind's other
 * undeleted bands plus one. For example, bands 0-17 and 18-25 give 26. When the kind is null or
 * has no other bands, Max yields null, null + 1 stays null, and ?? turns it into 0.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using System.Linq;
using System.Xml.Serialization;

namespace MelsaTor.Core.Entities.Benefits
{
    [Persistent("dbo.tblBenefitBand")]
    [ClassSettings(false, "SvgImages/Icon Builder/Shopping_Gift.svg", "FromAge")]
    [LicensedModule("benefits")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [HelpPage("benefit-kind", "bands")]
    public class BenefitBand : Framework.XPO.StampedDBItem
    {
        /// <summary>
        /// The key reads and writes RecordId from the base class, so BenefitBandId and RecordId are
        /// one value.
        /// </summary>
        [MemberDesignTimeVisibility(false)]
        [Key(true)]
        public int BenefitBandId { get => RecordId; set => RecordId = value; }

        /// <summary>
        /// The lookup settings point at BenefitKindRowId and BenefitKindName, declared at the end
        /// of the class.
        /// </summary>
        [XmlIgnore]
        [Association("FK_tblBenefitBand_tblBenefitKind")]
        [PropertySettings("BenefitKindRowId", "BenefitKindName", allowLookup: true)]
        [Lookup(DisplayProperty = nameof(Header))]
        [LocalizedDescription(nameof(BenefitKindId), typeof(Localization.Entities.Benefits.BenefitBand))]
        public BenefitKind BenefitKindId { get => GetPropertyValue<BenefitKind>(nameof(BenefitKindId)); set => SetPropertyValue(nameof(BenefitKindId), value); }

        /// <summary>
        /// Grids list bands in ascending FromAge order.
        /// </summary>
        [PropertySettings(allowEdit: true, allowShow: true, sortOrder: DevExpress.Data.ColumnSortOrder.Ascending, visibleIndex: 1)]
        [LocalizedDescription(nameof(FromAge), typeof(Localization.Entities.Benefits.BenefitBand))]
        public int FromAge { get => GetPropertyValue<int>(nameof(FromAge)); set => SetPropertyValue(nameof(FromAge), value); }

        [PropertySettings(allowEdit: true, allowShow: true, visibleIndex: 2)]
        [LocalizedDescription(nameof(ToAge), typeof(Localization.Entities.Benefits.BenefitBand))]
        public int ToAge { get => GetPropertyValue<int>(nameof(ToAge)); set => SetPropertyValue(nameof(ToAge), value); }

        [PropertySettings(allowEdit: true, allowShow: true, visibleIndex: 3)]
        [LocalizedDescription(nameof(Amount), typeof(Localization.Entities.Benefits.BenefitBand))]
        public decimal Amount { get => GetPropertyValue<decimal>(nameof(Amount)); set => SetPropertyValue(nameof(Amount), value); }

        [PropertySettings(allowEdit: true, allowShow: true, visibleIndex: 4)]
        [Size(200)] [LocalizedDescription(nameof(Gift), typeof(Localization.Entities.Benefits.BenefitBand))]
        public string Gift { get => GetPropertyValue<string>(nameof(Gift)); set => SetPropertyValue(nameof(Gift), value); }

        /// <summary>
        /// Both ends are inclusive, so a 18-25 band holds 18 and 25 but not 26. If FromAge is above
        /// ToAge, no age matches.
        /// </summary>
        public bool Holds(int age) => age >= FromAge && age <= ToAge;

        /// <summary>
        /// Shown as the range, for example "18-25".
        /// </summary>
        public override string Header => $"{FromAge}-{ToAge}";

        #region Constructors

        public BenefitBand() { }
        public BenefitBand(Session session) : base(session) { }

        #endregion

        // Suggested first age for a new band — one past the highest ToAge on the kind, ignoring the band being edited.
        public static int NextAge(BenefitKind kind, BenefitBand except = null)
            => kind?.Bands.Where(b => b != except && !b.IsDeleted).Select(b => (int?)b.ToAge).Max() + 1 ?? 0;

        /// <summary>
        /// Setting a key loads the matching BenefitKind from this object's Session. The getter
        /// gives null when no kind is linked.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? BenefitKindRowId { get => BenefitKindId?.BenefitKindId; set => BenefitKindId = Session.GetObjectByKey<BenefitKind>(value); }
        /// <summary>
        /// Gives null when no kind is linked.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string BenefitKindName => BenefitKindId?.Header;
    }
}
