/*
 * Defines the shared address and phone fields that entity classes inherit from StampedDBItem's
 * subclasses. Each of the six nullable string properties stores its value through XPO's name-keyed
 * GetPropertyValue/SetPropertyValue, so a set goes through BaseDBItem.OnChanged and its
 * property-change automations. Attributes give each field a localized caption, grid positions 300
 * to 305 in declaration order, and no default sorting.
 */
using Framework.Attributes;
using Framework.Entities.Customers;
using Framework.Localization.XPO;
using DevExpress.Xpo;

namespace Framework.XPO
{
    /// <summary>
    /// As an XPO non-persistent class it has no table of its own, so these properties are stored in
    /// the tables of the persistent classes deriving from it.
    /// </summary>
    [NonPersistent]
    public class AddressDBItem : StampedDBItem
    {
        [LocalizedDescription("Address", typeof(Framework.Localization.XPO.AddressDBItem))]
        [PropertySettings(Sorting = DevExpress.Data.ColumnSortOrder.None, GridPosition = 300)]
        [BogusRule("Address")]
        public string? Address
        {
            get => GetPropertyValue<string?>(nameof(Address));
            // The property name must match the getter's key, otherwise reads and writes go to
            // different stored values.
            set => SetPropertyValue<string?>(nameof(Address), value);
        }

        /// <summary>
        /// Unlike the other five fields, Area carries no BogusRule attribute.
        /// </summary>
        [LocalizedDescription("Area", typeof(Framework.Localization.XPO.AddressDBItem))]
        [PropertySettings(Sorting = DevExpress.Data.ColumnSortOrder.None, GridPosition = 301)]
        public string? Area
        {
            get => GetPropertyValue<string?>(nameof(Area));
            set => SetPropertyValue<string?>(nameof(Area), value);
        }

        [LocalizedDescription("PostCode", typeof(Framework.Localization.XPO.AddressDBItem))]
        [PropertySettings(Sorting = DevExpress.Data.ColumnSortOrder.None, GridPosition = 302)]
        [BogusRule("ZipCode")]
        public string? PostCode
        {
            get => GetPropertyValue<string?>(nameof(PostCode));
            set => SetPropertyValue<string?>(nameof(PostCode), value);
        }

        [LocalizedDescription("City", typeof(Framework.Localization.XPO.AddressDBItem))]
        [PropertySettings(Sorting = DevExpress.Data.ColumnSortOrder.None, GridPosition = 303)]
        [BogusRule("City")]
        public string? City
        {
            get => GetPropertyValue<string?>(nameof(City));
            set => SetPropertyValue<string?>(nameof(City), value);
        }

        [LocalizedDescription("Phone", typeof(Framework.Localization.XPO.AddressDBItem))]
        [PropertySettings(Sorting = DevExpress.Data.ColumnSortOrder.None, GridPosition = 304)]
        [BogusRule("Phone")]
        public string? Phone
        {
            get => GetPropertyValue<string?>(nameof(Phone));
            set => SetPropertyValue<string?>(nameof(Phone), value);
        }

        [LocalizedDescription("WorkPhone", typeof(Framework.Localization.XPO.AddressDBItem))]
        [PropertySettings(Sorting = DevExpress.Data.ColumnSortOrder.None, GridPosition = 305)]
        [BogusRule("Phone")]
        public string? WorkPhone
        {
            get => GetPropertyValue<string?>(nameof(WorkPhone));
            set => SetPropertyValue<string?>(nameof(WorkPhone), value);
        }

        /// <summary>
        /// Takes no Session argument, so it chains to StampedDBItem's parameterless constructor.
        /// </summary>
        public AddressDBItem() 
        { 
        }

        /// <summary>
        /// Passes the session up to BaseDBItem, which assigns a RecordId from that session unless
        /// XPO is loading the object.
        /// </summary>
        public AddressDBItem(Session session) : base(session)
        {
        }
    }
}
