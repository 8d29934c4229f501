/*
 * Declares the value sets of the automation engine: action kinds, outcomes, where an automation is
 * placed, the events that trigger it, variable value types, dialog and UI request kinds, and where
 * inputs come from. A member marked LocalizedDescription names a text key in Messages.Automation
 * that GetDescription reads; unmarked members have no such text. Only UIActionType gives explicit
 * values, so every other member's number is its position, and inserting a member renumbers all
 * those after it.
 */
using Framework.Attributes;
using Messages = Framework.Localization.Messages;

namespace Framework.Automations;

/// <summary>
/// What an automation action does. The nine kinds the engine runs carry their text.
/// </summary>
public enum AutomationActionType
{
    [LocalizedDescription("AutomationActionType_ValueAssignment", typeof(Messages.Automation))]
    ValueAssignment,
    [LocalizedDescription("AutomationActionType_Command", typeof(Messages.Automation))]
    Command,
    [LocalizedDescription("AutomationActionType_CustomScript", typeof(Messages.Automation))]
    CustomScript,
    [LocalizedDescription("AutomationActionType_Automation", typeof(Messages.Automation))]
    Automation,
    [LocalizedDescription("AutomationActionType_FindById", typeof(Messages.Automation))]
    FindById,
    [LocalizedDescription("AutomationActionType_WebRequest", typeof(Messages.Automation))]
    WebRequest,
    [LocalizedDescription("AutomationActionType_ExternalLink", typeof(Messages.Automation))]
    ExternalLink,
    [LocalizedDescription("AutomationActionType_Print", typeof(Messages.Automation))]
    Print,
    [LocalizedDescription("AutomationActionType_DeleteSource", typeof(Messages.Automation))]
    DeleteSource,
    /// <summary>
    /// CopyToClipboard and ShowMessage follow DeleteSource with no attribute, so a description
    /// lookup finds no localized text for them.
    /// </summary>
    CopyToClipboard,
    ShowMessage
}

/// <summary>
/// AutomationUpperBaseResult starts at Success; its Fail and Stop set Failure.
/// </summary>
public enum AutomationOutcome
{
    Success,
    Failure
}

public enum AutomationAggregationType { GroupBy, Count, Sum, Average, Min, Max }

/// <summary>
/// None takes the AutomationPlacement_Nowhere key, so its text differs from its name; GridRow,
/// Form, Edit, Menu, ComplementMenu, ActionBar, PostForm and Popup carry no text.
/// </summary>
public enum AutomationPlacement
{
    [LocalizedDescription("AutomationPlacement_Nowhere", typeof(Messages.Automation))]
    None,
    [LocalizedDescription("AutomationPlacement_Event", typeof(Messages.Automation))]
    Event,
    /// <summary>
    /// Validation's key is ValidationSave, tying its text to saving.
    /// </summary>
    [LocalizedDescription("AutomationPlacement_ValidationSave", typeof(Messages.Automation))]
    Validation,
    [LocalizedDescription("AutomationPlacement_Grid", typeof(Messages.Automation))]
    Grid,
    GridRow,
    [LocalizedDescription("AutomationPlacement_EditForm", typeof(Messages.Automation))]
    EditForm,
    Form,
    Edit,
    Menu,
    ComplementMenu,
    ActionBar,
    PostForm,
    Popup,
    [LocalizedDescription("AutomationPlacement_Scheduler", typeof(Messages.Automation))]
    Scheduler
}

public enum AutomationType { Automation, BeforeSave, User, Notification }

public enum AutomationEvent
{
    [LocalizedDescription("AutomationEvent_OnPropertyChange", typeof(Messages.Automation))]
    OnPropertyChange,
    [LocalizedDescription("AutomationEvent_BeforeSave", typeof(Messages.Automation))]
    BeforeSave,
    /// <summary>
    /// AfterLoad is the one event without a text key.
    /// </summary>
    AfterLoad,
    [LocalizedDescription("AutomationEvent_OnNew", typeof(Messages.Automation))]
    OnNew,
    [LocalizedDescription("AutomationEvent_AfterInitialization", typeof(Messages.Automation))]
    AfterInitialization,
    [LocalizedDescription("AutomationEvent_AfterSave", typeof(Messages.Automation))]
    AfterSave,
    [LocalizedDescription("AutomationEvent_AfterSaveNew", typeof(Messages.Automation))]
    AfterSaveNew
}

public enum AutomationVariableValueType
{
    [LocalizedDescription("AutomationVariableValueType_Boolean", typeof(Messages.Automation))]
    Boolean,
    [LocalizedDescription("AutomationVariableValueType_DateTime", typeof(Messages.Automation))]
    DateTime,
    [LocalizedDescription("AutomationVariableValueType_Number", typeof(Messages.Automation))]
    Number,
    /// <summary>
    /// Integer has no key of its own; FileDialog and PrinterDialog further down use the shorter
    /// _File and _Printer keys.
    /// </summary>
    Integer,
    [LocalizedDescription("AutomationVariableValueType_Select", typeof(Messages.Automation))]
    Select,
    [LocalizedDescription("AutomationVariableValueType_EnumSelect", typeof(Messages.Automation))]
    EnumSelect,
    [LocalizedDescription("AutomationVariableValueType_File", typeof(Messages.Automation))]
    FileDialog,
    [LocalizedDescription("AutomationVariableValueType_Printer", typeof(Messages.Automation))]
    PrinterDialog,
    [LocalizedDescription("AutomationVariableValueType_String", typeof(Messages.Automation))]
    String,
    [LocalizedDescription("AutomationVariableValueType_Object", typeof(Messages.Automation))]
    Object
}

/// <summary>
/// Read from AutomationUserInteractionEventArgs.Type.
/// </summary>
public enum AutomationUserInteractionType { Parameters, UserParameters }

/// <summary>
/// The file dialog a file variable opens.
/// </summary>
public enum FileDialogType
{
    /// <summary>
    /// Member names here are upper-case, unlike the other enums, and SELECT_FOLDER uses the
    /// FileDialogType_OpenFolder key.
    /// </summary>
    [LocalizedDescription("FileDialogType_OpenFile", typeof(Messages.Automation))]
    OPEN_FILE,
    [LocalizedDescription("FileDialogType_SaveFile", typeof(Messages.Automation))]
    SAVE_FILE,
    [LocalizedDescription("FileDialogType_OpenFolder", typeof(Messages.Automation))]
    SELECT_FOLDER
}

/// <summary>
/// A request to the user interface; each is one of the AutomationAction.Commands.
/// </summary>
public enum UIActionType
{
    /// <summary>
    /// Each value is set from the matching AutomationAction.Commands member so
    /// UIActionEventArgs.Command can turn it back by casting through int; a new member must copy
    /// its Commands value the same way.
    /// </summary>
    YesNoCancelDialog = AutomationAction.Commands.ValidateResults,
    OpenEditForm = AutomationAction.Commands.OpenEditForm
}

/// <summary>
/// UIActionEventArgs.Result is UIActionResult?, so a null result is distinct from None; Cancel and
/// Cancelled are separate members.
/// </summary>
public enum UIActionResult { None, Yes, No, Cancel, Cancelled, Continue, ContinueAndApplyToAll, Retry }

public enum PropertyType { Key, ForeignKey, Enum, Boolean, Number, String, DateTime, Guid, List, Object, Type }

/// <summary>
/// Where an automation item takes its input from. Used with GetDescription: members with a text in
/// Messages.Automation carry it.
/// </summary>
public enum AutomationInputType
{
    /// <summary>
    /// Keys here come from several families: AutomationActionSourceType_,
    /// AutomationValueAssignmentType_ (Direct, Select, Source), AutomationVariableType_ and bare
    /// names such as ResultExpression; AutomationSource uses the PackageSource key.
    /// </summary>
    [LocalizedDescription("AutomationActionSourceType_PackageSource", typeof(Messages.Automation))]
    AutomationSource,
    API,
    Action,
    ActionFromParent,
    [LocalizedDescription("AutomationActionSourceType_ActionResult", typeof(Messages.Automation))]
    ActionResult,
    ActionResultSelect,
    [LocalizedDescription("AutomationActionSourceType_ActionSource", typeof(Messages.Automation))]
    ActionSource,
    Automation,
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
    /// <summary>
    /// UserInput borrows the AutomationVariableType_UserInput key, while UserParameter and
    /// UserParameters have none.
    /// </summary>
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
