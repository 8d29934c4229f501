using Framework.Attributes;
using Messages = Framework.Localization.Messages;

namespace Framework.Automations;

/// <summary>
/// Where an automation item takes its input from. Used with GetDescription: members with a text in
/// Messages.Automation carry it.
/// </summary>
public enum AutomationInputType
{
    API,
    Action,
    ActionFromParent,
    [LocalizedDescription("AutomationActionSourceType_ActionResult", typeof(Messages.Automation))]
    ActionResult,
    ActionResultSelect,
    [LocalizedDescription("AutomationActionSourceType_ActionSource", typeof(Messages.Automation))]
    ActionSource,
    Automation,
    AutomationSource,
    BaseAction,
    BoundObjectProperty,
    [LocalizedDescription("AutomationActionSourceType_CustomScript", typeof(Messages.Automation))]
    CustomScript,
    [LocalizedDescription("AutomationValueAssignmentType_Direct", typeof(Messages.Automation))]
    Direct,
    GuidConstant,
    InputMultipleVariables,
    Object,
    ObjectProperty,
    Property,
    Query,
    Result,
    [LocalizedDescription("ResultExpression", typeof(Messages.Automation))]
    ResultExpression,
    [LocalizedDescription("AutomationValueAssignmentType_Select", typeof(Messages.Automation))]
    Select,
    [LocalizedDescription("AutomationValueAssignmentType_Source", typeof(Messages.Automation))]
    Source,
    SourceAction,
    [LocalizedDescription("SourceExpression", typeof(Messages.Automation))]
    SourceExpression,
    SqlJson,
    [LocalizedDescription("SqlScalarResult", typeof(Messages.Automation))]
    SqlScalarResult,
    [LocalizedDescription("SqlSelectResult", typeof(Messages.Automation))]
    SqlSelectResult,
    SqlValue,
    Unbounded,
    [LocalizedDescription("AutomationVariableType_UserInput", typeof(Messages.Automation))]
    UserInput,
    UserParameter,
    UserParameters,
    [LocalizedDescription("AutomationActionSourceType_Value", typeof(Messages.Automation))]
    Value,
    ValueAssignment,
    [LocalizedDescription("AutomationActionSourceType_Variable", typeof(Messages.Automation))]
    Variable,
    VariableSelect,
    Variation
}
