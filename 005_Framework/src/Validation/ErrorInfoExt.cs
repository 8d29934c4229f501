/*
 * Wraps a DevExpress validation error with the entity type name, property name and display caption
 * it refers to. An instance is filled either by the item-and-name constructor or by SetProperties
 * on a blank one. Both set text and type, then look up the caption by reflection if none is set.
 * GetValidationResult folds the error into a running flags value.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using Framework.Enums;
using Framework.XPO;
using System.Reflection;

namespace Framework.Validation;

public class ErrorInfoExt : ErrorInfo
{
    public ErrorInfoExt() { }

    public ErrorInfoExt(string errorText, ErrorType errorType) : base(errorText, errorType) { }

    /// <summary>
    /// A null item leaves EntityName and the caption null.
    /// </summary>
    public ErrorInfoExt(BaseDBItem dbItem, string propertyName, string errorText, ErrorType errorType) : base(errorText, errorType)
    {
        if (dbItem == null)
        {
            EntityName = null;
        }
        else
        {
            EntityName = dbItem.GetType().Name;
        }
        PropertyName = propertyName;
        ErrorText = errorText;
        ErrorType = errorType;

        if (DisplayedPropertyName == null)
            DisplayedPropertyName = GetDisplayedPropertyName(dbItem, propertyName);
    }

    /// <summary>
    /// Copies only text and type; the name fields stay null.
    /// </summary>
    public ErrorInfoExt(ErrorInfo errorInfo) : base(errorInfo.ErrorText, errorInfo.ErrorType)
    {

    }

    public string EntityName { get; set; }
    public string PropertyName { get; set; }
    public string DisplayedPropertyName { get; set; }



    public ErrorInfo ConvertToErrorInfo()
    {
        return new ErrorInfo(ErrorText, ErrorType);
    }

    /// <summary>
    /// An existing caption is kept, so a second call for another property does not replace it.
    /// </summary>
    public void SetProperties(BaseDBItem dbItem, PropertyInfo prop, string errorText, ErrorType errorType)
    {
        if (dbItem == null)
        {
            EntityName = null;
        }
        else
        {
            EntityName = dbItem.GetType().Name;
        }
        if (prop == null)
        {
            PropertyName = null;
        }
        else
        {
            PropertyName = prop.Name;
        }
        ErrorText = errorText;
        ErrorType = errorType;

        if (DisplayedPropertyName == null)
            DisplayedPropertyName = GetDisplayedPropertyName(dbItem, PropertyName);
    }


    /// <summary>
    /// Returns null for a null item, a blank name, or a name that the runtime type lacks as a
    /// property.
    /// </summary>
    private string GetDisplayedPropertyName(object dbItem, string propertyName)
    {
        string result = null;
        if (dbItem == null || string.IsNullOrWhiteSpace(propertyName))
        {
            return result;
        }
        PropertyInfo pi = dbItem.GetType().GetProperty(propertyName);
        if (pi == null)
        {
            return result;
        }
        result = pi.GetCaption();

        return result;
    }

    /// <summary>
    /// Checks only the text, so an error of any type with empty text counts as valid.
    /// </summary>
    public bool IsValid { get { return String.IsNullOrEmpty(ErrorText); } }

    public override string ToString()
    {
        return $"EntityName:{EntityName} PropertyName:{PropertyName} DisplayedPropertyName:{DisplayedPropertyName} ErrorText:{ErrorText}";
    }

    /// <summary>
    /// Any type but Warning adds Critical; for example, an Information error with Warning passed in
    /// returns Warning | Critical.
    /// </summary>
    public ValidationResult GetValidationResult(ValidationResult validationResult)
    {
        ValidationResult result = validationResult;
        if (ErrorType == ErrorType.Warning)
        {
            if (!result.HasFlag(ValidationResult.Warning))
            {
                result = result | ValidationResult.Warning;
            }
        }
        else
        {
            if (!result.HasFlag(ValidationResult.Critical))
            {
                result = result | ValidationResult.Critical;
            }
        }
        return result;
    }
}
