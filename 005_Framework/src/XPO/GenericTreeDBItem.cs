/*
 * Extends GenericDBItem with an optional ParentId, so items of one type can form a tree. Header
 * puts the parent's full name before the item's own name.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.Entities.Users;
using Framework.Localization.XPO;
using Framework.Attributes;

namespace Framework.XPO
{
    [NonPersistent]
    public class GenericTreeDBItem : GenericDBItem
    {
        [LocalizedDescription(nameof(ParentId), typeof(Framework.Localization.XPO.GenericTreeDBItem))]
        public int? ParentId
        {
            get { return GetPropertyValue<int?>(nameof(ParentId)); }
            set { SetPropertyValue(nameof(ParentId), value); }
        }

        [NonPersistent]
        public int VirtualParentId
        {
            // Maps a missing parent to 0 to give a non-nullable value; a ParentId of 0 gives the
            // same result.
            get
            {
                return ParentId.GetValueOrDefault();
            }
        }

        [LocalizedDescription(nameof(Header), typeof(Framework.Localization.XPO.GenericTreeDBItem))]
        [MemberDesignTimeVisibility(false)]
        public override string Header
        {
            get
            {
                var result = Name;

                if (ParentId.HasValue)
                {
                    // The parent's full name is looked up using this item's runtime type and
                    // ParentId. For example, a parent full name of "Tools" and Name "Saw" give
                    // "Tools \ Saw".
                    result = XPOHelper.GetGenericDBItemFullName(Session, GetType(), ParentId.Value) + " \\ " + Name;
                }

                return result;
            }
        }
        public GenericTreeDBItem()
        { }

        public GenericTreeDBItem(Session session) : base(session)
        { }
    }
}
