/*
 * Defines a computed, non-persistent member that reads through another reference member of the
 * same object. GetValue finds the parent member by name on the owning class info, takes the
 * BaseDBItem it holds, and returns either that item's RecordId or its Header, depending on the
 * member type.
 */
using DevExpress.Xpo.Metadata;
using Framework.Entities.Custom;
using Framework.Enums;
using Framework.XPO;

namespace Framework.Entities.Custom
{
    public class CustomDBItemMember : XPCustomMemberInfo
    {
        private string _parentPropertyName;
        private CustomDBItemMemberType _memberType;

        /// <summary>
        /// The declared type is int? for RecordId and string for every other member type, and
        /// nonPersistent is passed as true, so no column is mapped.
        /// </summary>
        public CustomDBItemMember(XPClassInfo owner, string propertyName, string parentPropertyName, CustomDBItemMemberType memberType) : base(owner, propertyName, memberType == CustomDBItemMemberType.RecordId ? typeof(int?) : typeof(string), null, true, false)
        {
            this._parentPropertyName = parentPropertyName;
            this._memberType = memberType;
        }

        public override object GetValue(object theObject)
        {
            object value = null;

            // Null comes back when the parent member is missing, when its value is empty or not a
            // BaseDBItem, or when the member type is neither RecordId nor Name.
            XPMemberInfo parent = Owner.FindMember(_parentPropertyName);
            if (parent == null)
                return value;
            
            BaseDBItem parentItem = parent.GetValue(theObject) as BaseDBItem;
            if (parentItem == null)
                return value;

            if (_memberType == CustomDBItemMemberType.RecordId)
                value = parentItem.RecordId;
            else if (_memberType == CustomDBItemMemberType.Name)
                value = parentItem.Header;
            return value;
        }
    }
}
