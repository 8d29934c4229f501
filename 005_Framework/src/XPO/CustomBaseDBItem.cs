using Framework.Attributes;
using Framework.Entities.Customers;
using String = System.String;
using DevExpress.Xpo;

namespace Framework.XPO
{
    /// <summary>
    /// Base class for objects defined as custom objects. It has no members of its own and inherits
    /// the stamping and address fields of StampedDBItem.
    /// </summary>
    [HelpPage("custom-objects", "custom-menu")]
    [NonPersistent]
    /// <summary>
    /// Base class for custom objects, stamped with CreatedBy and LastModifiedBy properties. 
    /// </summary>
    public class CustomBaseDBItem : StampedDBItem
    {
        public CustomBaseDBItem()
        {
        }

        public CustomBaseDBItem(Session session) : base(session)
        {
        }

        public CustomBaseDBItem(Session session, DevExpress.Xpo.Metadata.XPClassInfo classInfo) : base(session, classInfo)
        {
        }
    }
}
