/*
 * Defines a translation row, which XPO persists to dbo.tblTranslation. Each row pairs a
 * ResourceStringID with its InvariantString and a translated Value.
 */
using DevExpress.Data;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;
using MelsaTor.Core.Common.CustomAttributes;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Entities.Satellites
{
    [Persistent("dbo.tblTranslation")]
    [OptimisticLocking(false),DeferredDeletion(false)]
    [ClassSettings(false, "SvgImages/XAF/Action_Translate.svg")]
    public class Translation : BaseDBItem
    {
        // [0] Properties Managed by the XPO
        [NonPersistent]
        public override bool EnableChangeLog { get; set; }

        /// <summary>
        /// Aliases the inherited RecordId as the key.
        /// </summary>
        [Key(true), MemberDesignTimeVisibility(false)]
        public int TranslationId
        {
            get => RecordId;
            set => RecordId = value;
        }

        /// <summary>
        /// The resource identifier, whose grid column carries an ascending sort order.
        /// </summary>
        [PropertySettings("", null, true, true, false, false, false, 0, ColumnSortOrder.Ascending)]
        public string ResourceStringID { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        [PropertySettings]
        public string InvariantString { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
        
        [PropertySettings]
        public string Value { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

        // [1] Constructors
        public Translation() { }

        public Translation(Session session) : base(session) { }

    }

}
