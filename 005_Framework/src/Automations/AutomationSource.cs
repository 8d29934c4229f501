/*
 * Describes where an automation step takes its input from, chosen by SourceType among the kinds
 * listed in _inputTypes. Most derived members read SourceType: Type and Properties are computed
 * from it through base-class helpers, DisplayText formats a numbered caption per kind, and the Is*
 * flags group kinds for callers. Settable properties raise property-changed notifications.
 * XmlIgnore keeps computed members out of XML, and the type is written as its full name under a
 * Type element.
 */
using System.Data;
using System.Xml.Serialization;
using Framework.Functions;
using Newtonsoft.Json;

namespace Framework.Automations;

[Serializable]
public class AutomationSource : AutomationBase
{
    /// <summary>
    /// One shared static array, exposed through SupportedInputTypes as a read-only list.
    /// </summary>
    private static readonly AutomationInputType[] _inputTypes =
    [
        AutomationInputType.AutomationSource,
        AutomationInputType.ActionResult,
        AutomationInputType.SourceExpression,
        AutomationInputType.CustomScript,
        AutomationInputType.Variable,
        AutomationInputType.ActionSource
    ];
	[XmlIgnore]
    public override string IconUri => "SvgImages/Icon Builder/Actions_Arrow4Right.svg";

    /// <summary>
    /// Kept out of both the XML and the JSON form, since the list is fixed per class.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public override IReadOnlyList<AutomationInputType> SupportedInputTypes => _inputTypes;

    private AutomationInputType _sourceType;
    public AutomationInputType SourceType
    {
        get { return _sourceType; }
        set
        {
            _sourceType = value;
            RaisePropertyChanged(nameof(SourceType));
        }
    }

    /// <summary>
    /// ApplyAt and Expression default to an empty string rather than null.
    /// </summary>
    private string _applyAt = string.Empty;
    public string ApplyAt
    {
        get { return _applyAt; }
        set
        {
            _applyAt = value;
            RaisePropertyChanged(nameof(ApplyAt));
        }
    }

    /// <summary>
    /// Defaults to true when an instance is created without a stored value.
    /// </summary>
    private bool _errorOnNullList = true;
    public bool ErrorOnNullList
    {
        get { return _errorOnNullList; }
        set
        {
            _errorOnNullList = value;
            RaisePropertyChanged(nameof(ErrorOnNullList));
        }
    }

    private string _expression = string.Empty;
    public override string Expression
    {
        get { return _expression; }
        set
        {
            _expression = value;
            RaisePropertyChanged(nameof(Expression));
        }
    }

    private Guid _actionGuid;
    public override Guid ActionGuid
    {
        get { return _actionGuid; }
        set
        {
            _actionGuid = value;
            RaisePropertyChanged(nameof(ActionGuid));
        }
    }

    /// <summary>
    /// Unlike the neighbouring properties, this auto-property raises no change notification.
    /// </summary>
    public override Guid VariableGuid { get; set; }

    private Type _type;

    [XmlIgnore]
    public Type Type
    {
        // The value is computed from the current SourceType, so changing SourceType changes what
        // Type returns.
        get { return GetTypeBasedOnAutomationInputType(SourceType); }
        set
        {
            _type = value;
            RaisePropertyChanged(nameof(Type));
        }
    }

    /// <summary>
    /// This string is what XML stores under the Type element. The getter gives the full name, or
    /// null when Type is null, and the setter resolves the name through GetTypeFromLocalAssemblies
    /// and assigns it through Type.
    /// </summary>
    [XmlElement("Type")]
    public string TypeString
    {
        get => Type?.FullName;
        set => Type = value.GetTypeFromLocalAssemblies();
    }

    [XmlIgnore]
    public string TypeDisplayString => AutomationHelper.GetTypeTranslation(Type);

    [XmlIgnore]
    public List<ObjectProperty> Properties
    {
        get
        {
            // A source table is available only when Parent is an AutomationAction; otherwise null
            // is passed to the helper.
            DataTable sourceTable = (Parent as AutomationAction)?.GetSourceDataTable();
            return GetPropertiesBasedOnAutomationInputType(SourceType, sourceDataTable: sourceTable);
        }
    }

    [XmlIgnore]
    public override string DisplayText
    {
        get
        {
            string text = string.Empty;

            // Each caption starts with IndexBasedOnParent. ActionSource has no case, so it yields
            // an empty string. For example, index 2 with Expression "a+b" gives "2. " plus the
            // localized expression label, then ": a+b".
            switch (SourceType)
            {
                case AutomationInputType.AutomationSource:
                    text = string.Format(Localization.Messages.Automation.AutomationActionSource_DisplayText_Package, IndexBasedOnParent, TypeDisplayString);
                    break;

                case AutomationInputType.ActionResult:
                    text = string.Format(Localization.Messages.Automation.AutomationActionSource_DisplayText_Action, IndexBasedOnParent, ActionGuid, TypeDisplayString);
                    break;

                case AutomationInputType.SourceExpression:
                    text = $"{IndexBasedOnParent}. {Localization.Messages.Automation.AutomationActionSourceType_Expression}: {Expression}";
                    break;

                case AutomationInputType.CustomScript:
                    text = IndexBasedOnParent + ". " + Localization.Messages.Automation.AutomationActionSourceType_CustomScript;
                    break;

                case AutomationInputType.Variable:
                    text = IndexBasedOnParent + ". " + Localization.Messages.Automation.AutomationActionSourceType_Variable;
                    break;
            }

            return text;
        }
    }

    /// <summary>
    /// ActionSource is grouped with ActionResult here and in IsActionResult.
    /// </summary>
    [XmlIgnore]
    public bool IsAutomationSourceOrActionResultOrActionSource => SourceType == AutomationInputType.AutomationSource || SourceType == AutomationInputType.ActionResult || SourceType == AutomationInputType.ActionSource;

    [XmlIgnore]
    public bool IsActionResult => SourceType == AutomationInputType.ActionResult || SourceType == AutomationInputType.ActionSource;

    [XmlIgnore]
    public bool IsExpression => SourceType == AutomationInputType.SourceExpression;

    [XmlIgnore]
    public bool IsVariable => SourceType == AutomationInputType.Variable;

    /// <summary>
    /// The name is the description of the SourceType enum value, with the null-forgiving operator
    /// asserting it is present.
    /// </summary>
    [XmlIgnore]
    public override string Name => SourceType.GetDescription()!;

    /// <summary>
    /// XML serialization needs this public parameterless constructor.
    /// </summary>
    public AutomationSource() { }

    public AutomationSource(AutomationUpperBase parent) : base(parent) { }

    public AutomationSource(AutomationUpperBase parent, Type type) : base(parent)
    {
        // Assignment goes through the Type setter, so a property-changed notification is raised.
        Type = type;
    }

    public override string ToString()
    {
        // Lists and controls that call ToString show the same caption as DisplayText.
        return DisplayText;
    }
}
