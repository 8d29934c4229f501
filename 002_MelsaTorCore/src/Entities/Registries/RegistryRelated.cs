/*
 * Persists a link between two Registry rows in dbo.tblRegistryRelated. RegistryId holds the owning
 * registry and RelatedId the linked one, each through its own named association. Next to each
 * reference sit non-persistent helpers that expose the referenced row's integer key and Header,
 * and the PropertySettings attributes name these helpers. Writing a key loads the matching
 * reference through the object's current Session.
 */
#region using

using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using LocalizedRegistryRelated = MelsaTor.Core.Localization.Entities.Registries.RegistryRelated;

#endregion

namespace MelsaTor.Core.Entities.Registries
{
    /// <summary>
    /// Bağlı işler
    /// </summary>
    [Persistent("dbo.tblRegistryRelated")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/Spreadsheet/ManageRelations.svg", "")]
    [LicensedModule("secretariat")]
    [HelpPage("registry", "related")]
    public class RegistryRelated : StampedDBItem
    {
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int RegistryRelatedId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// Both references target Registry, so the two association names keep the two foreign keys
        /// apart.
        /// </summary>
        [Lookup(DisplayProperty = "Header")]
        [Association("FK_tblRegistryRelated_tblRegistry")]
        [PropertySettings(nameof(RegistryRowId), nameof(RegistryName), true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public Registry RegistryId
        {
            get => GetPropertyValue<Registry>();
            set => SetPropertyValue(value);
        }

        [Lookup(DisplayProperty = "Header")]
        [Association("FK_tblRegistryRelated_tblRegistry_Related")]
        [LocalizedDescription(nameof(RegistryRelated.RelatedId), typeof(LocalizedRegistryRelated))]
        [PropertySettings(nameof(RelatedRowId), nameof(RelatedName), true, true, false, false, false, 0, ColumnSortOrder.None, 0, 0, false, false, 999, false, false, false, false)]
        public Registry RelatedId
        {
            get => GetPropertyValue<Registry>();
            set => SetPropertyValue(value);
        }
        
        public RegistryRelated() { }
        public RegistryRelated(Session session) : base(session) { }

        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? RegistryRowId
        {
            // The getter reads the referenced Registry's key and yields null when no registry is
            // set. The setter resolves the key with Session.GetObjectByKey, so setting 42 replaces
            // RegistryId with the Registry whose key is 42 in this session.
            get => RegistryId?.RegistryId;
            set => RegistryId = Session.GetObjectByKey<Registry>(value);
        }

        /// <summary>
        /// Read-only display text taken from the owning registry's Header, null when RegistryId is
        /// unset.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string RegistryName => RegistryId?.Header;

        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public int? RelatedRowId
        {
            // Uses the same key round trip as RegistryRowId but targets RelatedId, so changing it
            // swaps the linked registry and leaves the owning one as it is.
            get => RelatedId?.RegistryId;
            set => RelatedId = Session.GetObjectByKey<Registry>(value);
        }

        /// <summary>
        /// Display text for the linked registry, null when RelatedId is unset.
        /// </summary>
        [NonPersistent]
        [Delayed]
        [MemberDesignTimeVisibility(false)]
        public string RelatedName => RelatedId?.Header;
    }
}
