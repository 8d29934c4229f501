/*
 * Assigns one computed value to a property of a target object as a step of an automation action,
 * and describes that assignment for display and logs. An instance built with a parent adds itself
 * to the parent's ValueAssignments. Execute resolves the value through
 * GetValueBasedOnAutomationInputType according to Type, then writes it through
 * ProcessEvaluationResult. That method routes list members, database records and key values
 * through GetActualSetValue, GetRecordInSession and GetObjectByKey. When the written value differs
 * from the previous one and the target is a BaseDBItem, its HasChanges flag is raised. Execute
 * reports problems through RaiseReportProgress and returns false instead of throwing.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors.Controls;
using Framework.XPO;
using Framework.Functions;
using Messages = Framework.Localization.Messages;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Framework.Enums;

namespace Framework.Automations;

/// <summary>
/// Περιγράφει (αναθέτει) την ανάθεση μιας τιμής σε μια property ενός αντικειμένου ως member του <see cref="AutomationAction"/>
/// </summary>
[Serializable]
public class AutomationValueAssignment : AutomationBase
{
    /// <summary>
    /// Input types offered through SupportedInputTypes. Value appears here because this class
    /// handles it in its own override of GetValueBasedOnAutomationInputType, without going to the
    /// base class.
    /// </summary>
    private static readonly AutomationInputType[] _inputTypes = 
    [
        AutomationInputType.ActionResult,
        AutomationInputType.SourceExpression,
        AutomationInputType.ResultExpression,
        AutomationInputType.CustomScript,
        AutomationInputType.Variable,
        AutomationInputType.Direct,
        AutomationInputType.Select,
        AutomationInputType.Source,
        AutomationInputType.Value
    ];

    private string _property = string.Empty;
    /// <summary>
    /// Direct is the default, so a new assignment reads the field named by FieldName until Type is
    /// changed.
    /// </summary>
    private AutomationInputType _type = AutomationInputType.Direct;
    private string _expression = string.Empty;
    private string _fieldName = string.Empty;
    private object? _value;
    /// <summary>
    /// Each instance starts with a fresh random Guid, which does not match any variable until the
    /// setter assigns the Guid of an existing one.
    /// </summary>
    private Guid _variableGuid = Guid.NewGuid();
    private int _selectId;
    private Guid _actionGuid;

    [XmlIgnore]
    public override string IconUri
    {
        get
        {
            return "SvgImages/Spreadsheet/EqualTo.svg";
        }
    }

    [XmlIgnore]
    [JsonIgnore]
    public override IReadOnlyList<AutomationInputType> SupportedInputTypes
    {
        get => _inputTypes;
    }

    /// <summary>
    /// Το property του αντικειμένου που θα αποδοθεί ως τιμή.
    /// </summary>
    public string Property
    {
        get
        {
            return _property;
        }
        set
        {
            _property = value;
            RaisePropertyChanged(nameof(Property));
        }
    }

    /// <summary>
    /// Ο τύπος του <see cref="AutomationValueAssignment"/>. Περιγράφει τον τρόπο απόδοσης της τιμής. (π.χ. με κώδικα, με script, με έκφραση κτλ.)
    /// </summary>
    public AutomationInputType Type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
            RaisePropertyChanged(nameof(Type));
        }
    }

    /// <summary>
    /// Έκφραση — υποχρεωτικό όταν <see cref="Type"/> είναι <see cref="AutomationInputType.SourceExpression"/>
    /// </summary>
    /// <remarks>
    /// Ενδέχεται να είναι ένα μεγάλο lambda expression που οδηγεί στη τιμή του property όταν εκτελεστεί η action.
    /// </remarks>
    public override string Expression
    {
        get
        {
            return _expression;
        }
        set
        {
            _expression = value;
            RaisePropertyChanged(nameof(Expression));
        }
    }

    public object? Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
            RaisePropertyChanged(nameof(Value));
        }
    }

    public override string FieldName
    {
        get
        {
            return _fieldName;
        }
        set
        {
            _fieldName = value;
            RaisePropertyChanged(nameof(FieldName));
        }
    }

    /// <summary>
    /// Awesome script που επιστρέφει τιμή για το property
    /// </summary>
    public override string Script
    {
        get; set;
    }

    /// <summary>
    /// SelectId για την περίπτωση που ο τύπος της ανάθεσης είναι <see cref="AutomationInputType.Select"/>
    /// </summary>
    public int SelectId
    {
        get
        {
            return _selectId;
        }
        set
        {
            _selectId = value;
            RaisePropertyChanged(nameof(SelectId));
        }
    }

    public override Guid VariableGuid
    {
        get
        {
            return _variableGuid;
        }
        set
        {
            _variableGuid = value;
            RaisePropertyChanged(nameof(VariableGuid));
        }
    }

    public override Guid ActionGuid
    {
        get
        {
            return _actionGuid;
        }
        set
        {
            _actionGuid = value;
            RaisePropertyChanged(nameof(ActionGuid));
        }
    }

    [XmlIgnore]
    public override string DisplayText
    {
        get
        {
            // Builds text of the form "Property <- source", where the source part depends on Type.
            // For example, Property "Amount" with Type Direct and FieldName "Total" gives "Amount
            // <- Total". A type not handled by the switch leaves just "Property <- ".
            var displayText = Property + " <- ";
            switch (Type)
            {
                case AutomationInputType.SourceExpression:
                case AutomationInputType.ResultExpression:
                    displayText += Expression;
                    break;
                case AutomationInputType.CustomScript:
                    displayText += Type.GetDescription();
                    break;
                case AutomationInputType.Direct:
                    displayText += FieldName;
                    break;
                case AutomationInputType.Select:
                    displayText += SelectId.ToString();
                    break;
                case AutomationInputType.Source:
                    displayText += Messages.Automation.AutomationValueAssignmentType_Source;
                    break;
                case AutomationInputType.Variable:
                    // A VariableGuid that matches no variable of the automation adds an empty name
                    // instead of failing.
                    displayText += GetAutomation().GetVariable(VariableGuid)?.Name ?? string.Empty;
                    break;
                case AutomationInputType.ActionResult:
                    // The referenced action is searched among GetActions(null, true) by
                    // ActionGuid. If none matches, only the localized label and a space are
                    // appended.
                    displayText += $"{Messages.Automation.AutomationActionSourceType_ActionResult} {GetActions(null, true).FirstOrDefault(a => a.Guid == ActionGuid)?.DisplayText ?? string.Empty}";
                    break;
                case AutomationInputType.Value:
                    displayText += Value?.ToString() ?? string.Empty;
                    break;
            }

            return displayText;
        }
    }

    [XmlIgnore]
    public override string LogDisplayText
    {
        get
        {
            // Logs name only the target property, unlike DisplayText, which also shows the value
            // source.
            return Property;
        }
    }

    [XmlIgnore]
    public override string Name
    {
        get
        {
            return Messages.Automation.Automation_AutomationValueAssignment;
        }
    }

    public override string ToString()
    {
        return $"{Index}. {DisplayText}";
    }

    [XmlIgnore]
    public bool IsExpression
    {
        get
        {
            // Both expression types count as expressions here. Both also share the Expression
            // field in the constructor and in DisplayText.
            return Type == AutomationInputType.SourceExpression || Type == AutomationInputType.ResultExpression;
        }
    }

    [XmlIgnore]
    public bool IsScript
    {
        get
        {
            return Type == AutomationInputType.CustomScript;
        }
    }

    [XmlIgnore]
    public bool IsDirect
    {
        get
        {
            return Type == AutomationInputType.Direct;
        }
    }

    [XmlIgnore]
    public bool IsSelect
    {
        get
        {
            return Type == AutomationInputType.Select;
        }
    }

    [XmlIgnore]
    public bool IsSource
    {
        get
        {
            return Type == AutomationInputType.Source;
        }
    }

    [XmlIgnore]
    public bool IsVariable
    {
        get
        {
            return Type == AutomationInputType.Variable;
        }
    }

    [XmlIgnore]
    public bool IsActionResult
    {
        get
        {
            return Type == AutomationInputType.ActionResult;
        }
    }

    /// <summary>
    /// The new instance is added to the parent's ValueAssignments, so an assignment created this
    /// way is always attached to its action.
    /// </summary>
    public AutomationValueAssignment(AutomationAction parent) : base(parent)
    {
        parent.ValueAssignments.AddIndexed(this);
    }

    [Obsolete("Μόνο για serialization. Για δημιουργία νέου αντικειμένου χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent.")]
    public AutomationValueAssignment()
    {
    }

    /// <summary>
    /// Stores valueString in the field that matches type and ignores it for ActionResult, Select,
    /// Source and Value. For Variable it must be Guid text: Guid.Parse throws otherwise, and by
    /// then the chained constructor has already added the instance to the parent's list.
    /// </summary>
    public AutomationValueAssignment(AutomationAction parent, AutomationInputType type, string property, string valueString) : this(parent)
    {
        Type = type;
        switch (Type)
        {
            case AutomationInputType.SourceExpression:
            case AutomationInputType.ResultExpression:
                Expression = valueString;
                break;
            case AutomationInputType.Direct:
                FieldName = valueString;
                break;
            case AutomationInputType.CustomScript:
                Script = valueString;
                break;
            case AutomationInputType.Variable:
                VariableGuid = Guid.Parse(valueString);
                break;
            case AutomationInputType.ActionResult:
                break;
            case AutomationInputType.Select:
                break;
            case AutomationInputType.Source:
                break;
        }

        Property = property;
    }

    /// <summary>
    /// Returns true only when the value was written and reported. It returns false when
    /// targetProperty is null, when resolving the input gives an error message, when null would be
    /// written to a key member, or when any exception is thrown. Each of these cases is reported,
    /// never rethrown.
    /// </summary>
    public bool Execute(object source, object? targetProperty, object target)
    {
        var result = false;

        try
        {
            if (targetProperty == null)
            {
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(Messages.Automation.Automation_ValueAssignmentPropertyNotFound, Property, target.GetType().Name), this));
                return result;
            }

            // SelectId is passed as the select argument and the target object as the result
            // argument of the base resolver.
            var inputTypeValue = GetValueBasedOnAutomationInputType(Type, targetProperty, SelectId, source, target);
            if (!string.IsNullOrEmpty(inputTypeValue.ErrorMessage))
            {
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, inputTypeValue.ErrorMessage, this));
                return result;
            }

            var evaluationResult = inputTypeValue.Value;
            // The old value is read before writing so that the change check below can compare it
            // with the new one.
            var targetPropertyValue = AutomationHelper.GetPropertyValue(targetProperty, target);
            if (evaluationResult == null)
            {
                // A null result for a key member is treated as "object not found" and nothing is
                // written. For any other member the property is cleared to null.
                if (AutomationHelper.GetPropertyIsKey(targetProperty))
                {
                    RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(Messages.Automation.Automation_ValueAssignmentObjectNotFound, target.GetType(), evaluationResult ?? "null"), this));
                    return result;
                }
                else
                {
                    AutomationHelper.SetPropertyValue(targetProperty, target, null);
                }
            }
            else
            {
                ProcessEvaluationResult(targetProperty, target, evaluationResult);
            }

            // The raw evaluation result, not the value after conversion in GetActualSetValue, is
            // compared with the old value. For example, key 5 evaluated for a member that already
            // holds the record with key 5 compares an int with a record, so Equals is false and
            // HasChanges is set.
            if (evaluationResult != null)
            {
                if (!evaluationResult.Equals(targetPropertyValue))
                {
                    if (target is BaseDBItem)
                    {
                        ((BaseDBItem)target).HasChanges = true;
                    }
                }
            }
            else
            {
                // Clearing a property that held a value also counts as a change.
                if (evaluationResult == null && targetPropertyValue != null)
                {
                    if (target is BaseDBItem)
                    {
                        ((BaseDBItem)target).HasChanges = true;
                    }
                }
            }

            // Records are logged by their lookup display value. In developer mode a null result is
            // logged as "= null" at Warning level; otherwise a null result logs "= " at Debug
            // level.
            var valueString = evaluationResult == null ? null : evaluationResult.ToString();
            if (evaluationResult is BaseDBItem baseDBItem)
            {
                valueString = baseDBItem.GetLookupDisplayMemberValue();
            }

            var notificationType = NotificationType.Debug;

            if (GlobalVariables.DeveloperMode && evaluationResult == null)
            {
                valueString = "null";
                notificationType = NotificationType.Warning;
            }
            RaiseReportProgress(new AutomationProgressEventArgs(notificationType, $"= {valueString}", this));

            result = true;
        }
        catch (Exception ex)
        {
            result = false;
            RaiseReportProgress(new AutomationProgressEventArgs(ex, ex.Message, this));
        }

        return result;
    }

    /// <summary>
    /// The Value type returns the stored Value as is, without conversion. Every other type is
    /// resolved by the base class.
    /// </summary>
    public override AutomationInputTypeValue GetValueBasedOnAutomationInputType(AutomationInputType? automationInputType, object? targetProperty = null, int? selectId = null, object? source = null, object? result = null)
    {
        if (automationInputType == AutomationInputType.Value)
        {
            return new AutomationInputTypeValue
            {
                Value = Value
            };
        }
        return base.GetValueBasedOnAutomationInputType(automationInputType, targetProperty, selectId, source, result);
    }

    private void ProcessEvaluationResult(object targetProperty, object target, object evaluationResult)
    {
        // Field members receive the result unchanged, skipping conversion and session mapping.
        if (targetProperty is AutomationFieldMember)
        {
            AutomationHelper.SetPropertyValue(targetProperty, target, evaluationResult);
            return;
        }

        var targetSession = (target as BaseDBItem)?.Session;

        // A member with no known type is written dynamically. Records are mapped into the target's
        // session and other values are written without conversion.
        var memberType = AutomationHelper.GetPropertyType(targetProperty);
        if (memberType == null)
        {
            // dynamic result
            AutomationHelper.SetPropertyValue(targetProperty, target, evaluationResult is BaseDBItem result ? GetRecordInSession(result, targetSession) : evaluationResult);
        }
        else if (memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(List<>))
        {
            // List<T> members get the items appended to the existing list instead of replaced. If
            // the current value is not an IList, nothing is written. A string, a non-enumerable
            // value or an object already of type T is added as one item. Any other enumerable is
            // added element by element. For example, an int array {1, 2} for a List of a record
            // type adds two records, each loaded by key through GetActualSetValue.
            var propertyValue = AutomationHelper.GetPropertyValue(targetProperty, target);
            if (propertyValue is IList list)
            {
                var elementType = memberType.GenericTypeArguments.FirstOrDefault();
                IEnumerable<object> evaluationResults;
                if (evaluationResult is not IEnumerable enumerable || evaluationResult is string || (elementType != null && elementType.IsInstanceOfType(evaluationResult)))
                {
                    evaluationResults = [evaluationResult];
                }
                else
                {
                    evaluationResults = enumerable.Cast<object>();
                }

                foreach (var result in evaluationResults)
                {
                    list.Add(GetActualSetValue(result, elementType, targetSession));
                }
            }
        }
        else
        {
            // Any other member type gets a single value, converted or loaded by GetActualSetValue.
            AutomationHelper.SetPropertyValue(targetProperty, target, GetActualSetValue(evaluationResult, memberType, targetSession));
        }
    }

    /// <summary>
    /// The checks run in order. A record is mapped into the target session. A DateRange written to
    /// a DateTime member gives its StartDate. A non-null value written to a BaseDBItem subclass is
    /// treated as a key and loaded. Anything else goes to ConvertValue. Because the record check
    /// comes first, a record is never looked up again by key.
    /// </summary>
    private object GetActualSetValue(object sourceValue, Type? memberType, Session targetSession)
    {
        if (sourceValue is BaseDBItem sourceDbItem)
        {
            return GetRecordInSession(sourceDbItem, targetSession);
        }

        if (sourceValue is DateRange dateRange && memberType == typeof(DateTime))
        {
            return dateRange.StartDate;
        }

        if (sourceValue != null && memberType != null && memberType.IsSubclassOf(typeof(BaseDBItem)))
        {
            var keyRecord = GetObjectByKey(memberType, sourceValue);
            return keyRecord is BaseDBItem keyDbItem ? GetRecordInSession(keyDbItem, targetSession) : keyRecord;
        }

        return AutomationHelper.ConvertValue(sourceValue, memberType);
    }

    private object GetRecordInSession(BaseDBItem record, Session session)
    {
        // The record is returned unchanged when there is no target session, when it has no
        // session, when it is already in the target session, or when it is new in its own session
        // and so has no stored key to look up.
        if (session == null || record.Session == null || record.Session == session || record.Session.IsNewObject(record))
        {
            // το record βρίσκεται στην ίδια session με τον parent record (target) η δεν υπάρχει target και target session
            return record;
        }

        var key = record.Session.GetKeyValue(record);

        // The same key is loaded in the target session. If nothing is found there, the original
        // record is returned instead.
        var targetRecord = session.GetObjectByKey(record.GetType(), key);
        if (targetRecord == null)
        {
            return record;
        }

        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_ValueAssignmentObjectFound, AutomationHelper.GetLogName(targetRecord)), this));
        return targetRecord;
    }

    private object? GetObjectByKey(Type type, object key)
    {
        // The key is looked up in the automation's session, not the target's, and null is returned
        // when the automation has none.
        var session = GetAutomation()?.Session;
        if (session == null)
        {
            return null;
        }

        var keyType = session.GetClassInfo(type)?.KeyProperty?.MemberType;
        // The key is converted to the type of the class's key property first, so the text "42" can
        // find a record whose key is an int.
        var valueObject = session.GetObjectByKey(type, AutomationHelper.ConvertValue(key, keyType));
        if (valueObject == null)
        {
            // This exception goes up through ProcessEvaluationResult into Execute, which catches
            // it, reports it and returns false.
            throw new InvalidOperationException(string.Format(Messages.Automation.Automation_ValueAssignmentObjectNotFound, type.Name, key));
        }

        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_ValueAssignmentObjectFound, AutomationHelper.GetLogName(valueObject)), this));
        return valueObject;
    }

    /// <param name="result"></param>
    /// <returns></returns>
    public bool IsPropertyKey(Type result)
    {
        // Reflection looks for a property of the given type named by Property after
        // RemoveBrackets. The result is true only when that property carries KeyAttribute, and
        // false when no such property exists.
        var hasKey = false;
        var member = result.GetProperty(Property.RemoveBrackets());
        if (member == null)
        {
            return hasKey;
        }

        hasKey = member.GetCustomAttribute<KeyAttribute>() != null;
        return hasKey;
    }
}
