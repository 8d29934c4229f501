/*
 * Exposes extra properties on an owner class whose values live in a separate CustomDBItemExtension
 * object, obtained through CustomDBItemHelper.GetExtension. Reads return a type default when no
 * extension is returned. Writes first convert the value and skip it if unchanged, then obtain the
 * extension, set the value there, save the extension and raise a change notification on the owner.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using System;
using System.Globalization;

namespace Framework.Entities.Custom;

[NonPersistent]
[OptimisticLocking(false)]
[DeferredDeletion(false)]
public class CustomDBItemExtension : XPLiteObject {
    public CustomDBItemExtension(Session session) : base(session) { }
    public CustomDBItemExtension(Session session, XPClassInfo classInfo) : base(session, classInfo) { }
}

public class CustomDBItemExtensionMember : XPCustomMemberInfo {
    private readonly XPClassInfo _extension;

    public CustomDBItemExtensionMember(XPClassInfo owner, string propertyName, Type propertyType, XPClassInfo referenceType, XPClassInfo extension)
        : base(owner, propertyName, propertyType, referenceType, true, false) {
        _extension = extension;
    }

    private XPMemberInfo ExtensionMember => _extension.GetMember(Name);

    public override object GetValue(object theObject) {
        var entity = CustomDBItemHelper.GetExtension(theObject, _extension, false);
        if(entity == null)
            return GetDefaultValue();
        // A stored null is reported as the member type's default, so a non-nullable int member
        // reads 0.
        return ExtensionMember.GetValue(entity) ?? GetDefaultValue();
    }

    public override void SetValue(object theObject, object theValue) {
        theValue = ConvertValue(theValue);
        // Writing the value already reported, such as 0 to an int member with no extension, ends
        // here without obtaining or saving anything.
        if(Equals(GetValue(theObject), theValue))
            return;
        var entity = CustomDBItemHelper.GetExtension(theObject, _extension, true);

        if(entity == null) return;

        ExtensionMember.SetValue(entity, theValue);
        entity.Session.Save(entity);
        (theObject as IXPReceiveOnChangedFromArbitrarySource)?.FireChanged(Name);
    }

    object ConvertValue(object value) {
        // Null, DBNull and an empty string for a non-string member all become the default: ""
        // gives 0 for int and null for int?.
        if(value == null || value == DBNull.Value || (value is string s && s.Length == 0 && MemberType != typeof(string)))
            return GetDefaultValue();

        var valueType = Nullable.GetUnderlyingType(MemberType) ?? MemberType;
        // Convertible targets are converted using the current culture, so "3,5" becomes 3.5m for a
        // decimal member under a comma-decimal culture; nullable members convert to their
        // underlying type.
        if(!valueType.IsInstanceOfType(value) && typeof(IConvertible).IsAssignableFrom(valueType))
            value = Convert.ChangeType(value, valueType, CultureInfo.CurrentCulture);

        return value;
    }

    private object GetDefaultValue() {
        // Non-nullable value types get their zero value, such as 0, false or DateTime.MinValue;
        // all other types get null.
        if(MemberType.IsValueType && Nullable.GetUnderlyingType(MemberType) == null)
            return Activator.CreateInstance(MemberType);
        return null;
    }
}
