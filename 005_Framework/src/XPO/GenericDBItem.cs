/*
 * Non-persistent base for stored types identified by a single Name, which also serves as the
 * Header and is marked for ascending sort.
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
    public class GenericDBItem : StampedDBItem
    {
        [LocalizedDescription(nameof(Name), typeof(Framework.Localization.XPO.GenericDBItem))]
        [PropertySettings(sortOrder: DevExpress.Data.ColumnSortOrder.Ascending)]
        [BogusRule("Name")]
        public string Name
        {
            get { return GetPropertyValue<string>(nameof(Name)); }
            set { SetPropertyValue<string>(nameof(Name), value); }
        }

        /// <summary>
        /// Header is the raw Name, so it is null or empty whenever Name is.
        /// </summary>
        public override string Header
        {
            get
            {
                return Name;
            }
        }

        public GenericDBItem()
        { }

        public GenericDBItem(Session session) : base(session)
        { }
    }
}
