#region using

using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using LocalizedRegistryStatus = MelsaTor.Core.Localization.Entities.Registries.RegistryStatus;

#endregion

namespace MelsaTor.Core.Entities.Registries
{
    [Persistent("dbo.tblRegistryStatus")]
    [OptimisticLocking(false)]
    [DeferredDeletion(false)]
    [GenericTableProperties(GenericTableCategory.Registry)]
    [LicensedModule("secretariat")]
    [HelpPage("tables", "registry-status")]
    public class RegistryStatus : GenericDBItem
    {
        /// <summary>
        /// The getter and setter forward to RecordId, so the key's storage lives in the base class.
        /// </summary>
        [Key(true)]
        [MemberDesignTimeVisibility(false)]
        public int RegistryStatusId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// Stored through GetPropertyValue/SetPropertyValue, which take the property name from the
        /// calling member, so the session tracks the change. The label text comes from the
        /// localized RegistryStatus resources.
        /// </summary>
        [LocalizedDescription(nameof(Completes), typeof(LocalizedRegistryStatus))]
        public bool Completes
        {
            get => GetPropertyValue<bool>();
            set => SetPropertyValue(value);
        }

        public RegistryStatus() { }
        public RegistryStatus(Session session) : base(session) { }
    }
}
