/*
 * Exposes a BaseDBItem's RecordId as a custom XPO member, so reads and writes through this member
 * go straight to the record key.
 */
using DevExpress.Xpo.Metadata;
using Framework.XPO;
using System;

namespace Framework.Entities.Custom
{
    public class CustomDBItemKeyColumn : XPCustomMemberInfo
    {
        public CustomDBItemKeyColumn(XPClassInfo owner, string propertyName, Type propertyType, XPClassInfo referenceType, bool nonPersistent, bool nonPublic) : base(owner, propertyName, propertyType, referenceType, nonPersistent, nonPublic) { }

        public override object GetValue(object theObject)
        {
            return (theObject as BaseDBItem).RecordId;
        }

        /// <summary>
        /// The value is unboxed directly to int, so a null or a boxed value of another numeric type
        /// throws instead of being converted.
        /// </summary>
        public override void SetValue(object theObject, object theValue)
        {
            (theObject as BaseDBItem).RecordId = (int)theValue;
        }
    }
}
