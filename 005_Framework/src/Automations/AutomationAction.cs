/*
 * Runs one step of an automation. The step reads its input from a configurable source and does one
 * kind of work chosen by AutomationActionType: value assignments on a result record, a reflected
 * command, a script, a nested automation loaded from a file, a key lookup, an HTTP GET parsed into
 * a DataSet, opening a link, printing, or deleting the source record. Execute is the entry point.
 * It evaluates variables and validities, dispatches on the action type, evaluates result variables
 * and calls ExecuteActions. It can then open an edit form or save a resulting database item.
 * Configuration properties are XML-serialized, while per-run values such as the result object, log
 * label, execution count and cached called automation live in RunState.
 */
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors.DXErrorProvider;
using Messages = Framework.Localization.Messages;
using Framework.BatchOperations;
using Framework.Entities;
using Framework.Functions;
using Framework.Validation;
using Framework.WebApi.Client;
using Framework.XPO;
using Newtonsoft.Json;
using Westwind.Scripting;
using Framework.Localization;
using Framework.Enums;

namespace Framework.Automations;

/// <summary>
/// A single configured automation step whose settings are XML-serialized and whose run-time values
/// go through RunState. New instances should be built with the parent constructor so that they
/// register in the parent's Actions. The parameterless constructor is kept for deserialization,
/// after which RestoreParents re-links the children.
/// </summary>
[Serializable]
public class AutomationAction : AutomationUpperBase
{
    /// <summary>
    /// The requests an automation makes to the user interface.
    /// </summary>
    public enum Commands { ShowMessage, ValidateResults, OpenEditForm, ShowPauseButton }

    /// <summary>
    /// Created lazily by the Source getter, so it stays null until Source is first read;
    /// RestoreParents and ResultCannotBeSource read this field directly.
    /// </summary>
    AutomationSource _source;
    AutomationActionType _automationActionType;
    string _commandString;
    /// <summary>
    /// Cached result type; the ResultType getter overwrites it on every read unless ResultCreate is
    /// true, so only a created result keeps an explicitly set type.
    /// </summary>
    Type _resultType;
    bool _openEditForm;
    /// <summary>
    /// Backing value for ResultCreate; the getter writes false here whenever the action type is not
    /// Command.
    /// </summary>
    bool _resultCreate;

    /// <summary>
    /// Default name for a new action, formatted with its Index; for example, Index 3 fills the
    /// placeholder of the localized template with 3.
    /// </summary>
    protected override string _nameNew => string.Format(Messages.Automation.AutomationAction_New, Index);

    [XmlIgnore]
    public override string IconUri => @"SvgImages/Icon Builder/Weather_Lightning.svg";

    /// <summary>
    /// Lazily builds the input description typed from the automation source's value type. It also
    /// hooks its PropertyChanged so the dependent flags refresh and ResultCreate is forced on when
    /// the input becomes an expression or a variable.
    /// </summary>
    public AutomationSource Source
    {
        get
        {
            if (_source == null)
            {
                _source = new AutomationSource(this, GetValueBasedOnAutomationInputType(AutomationInputType.AutomationSource).ValueType);
                _source.PropertyChanged += (s, e) =>
                {
                    RaisePropertyChanged(nameof(ResultCannotBeSource));
                    RaisePropertyChanged(nameof(ResultCanBeSource));
                    if (ResultCannotBeSource)
                    {
                        ResultCreate = true;
                        RaisePropertyChanged(nameof(ResultCreate));
                    }
                };
            }

            // Parent is reassigned on every read so a source set through the setter or by the
            // deserializer always points back to this action.
            _source.Parent = this;
            return _source;
        }
        set => _source = value;
    }
    
    /// <summary>
    /// Stored only on Source, which is serialized, so this forwarding property is marked XmlIgnore
    /// to avoid writing the value twice; the same holds for Expression and VariableGuid below.
    /// </summary>
    [XmlIgnore]
    public override Guid ActionGuid
    {
        get => Source.ActionGuid;
        set => Source.ActionGuid = value;
    }
    
    [XmlIgnore]
    public override string Expression
    {
        get => Source.Expression;
        set => Source.Expression = value;
    }

    [XmlIgnore]
    public override Guid VariableGuid
    {
        get => Source.VariableGuid;
        set => Source.VariableGuid = value;
    }

    /// <summary>
    /// The type the action works on. Without ApplyAt it is the source type. With ApplyAt it is the
    /// item type of the member that ApplyAt names, for example the element type of a collection
    /// member. If that member cannot be found it falls back to the source type.
    /// </summary>
    [XmlIgnore]
    public override Type SourceType
    {
        get
        {
            var sourceType = Source?.Type;
            if (string.IsNullOrEmpty(Source.ApplyAt))
                return sourceType;
            
            var applyAtMemberType = AutomationHelper.GetApplyAtMemberType(sourceType, Source.ApplyAt);
            return applyAtMemberType == null
                ? sourceType
                : AutomationHelper.GetListItemType(applyAtMemberType);
        }
    }

    /// <summary>
    /// Selects the branch in ExecuteBasedOnActionType and also gates ResultCreate, OpenEditForm,
    /// ResultType and the Is* flags, so changing it raises a notification for bindings.
    /// </summary>
    public AutomationActionType AutomationActionType
    {
        get => _automationActionType;
        set
        {
            _automationActionType = value;
            RaisePropertyChanged(nameof(AutomationActionType));
        }
    }

    public AutomationValueAssignmentCollection ValueAssignments
    {
        get => Own(_valueAssignments);
        set => _valueAssignments = Own(value);
    }

    /// <summary>
    /// Re-links children to this action after deserialization. Only an existing _source is touched,
    /// so restoring does not trigger the lazy creation in Source.
    /// </summary>
    public override void RestoreParents()
    {
        base.RestoreParents();
        ValueAssignments.ForEach(va => va.Parent = this);
        if (_source != null)
            _source.Parent = this;
    }

    /// <summary>
    /// Not serialized: the MethodInfo is looked up on every read from SourceType and CommandString,
    /// so a changed source type can resolve to a different method or to null. The setter keeps only
    /// the method name.
    /// </summary>
    [XmlIgnore]
    public MethodInfo Command
    {
        get => AutomationHelper.FindAutomationCommand(SourceType, CommandString);
        set
        {
            CommandString = value?.Name;
            RaisePropertyChanged(nameof(Command));
        }
    }

    public string CommandString
    {
        get => _commandString;
        set
        {
            _commandString = value;
            RaisePropertyChanged(nameof(CommandString));
        }
    }

    /// <summary>
    /// Next free index for a new value assignment: the highest existing Index plus one, with null
    /// entries counted as 0; for example indexes 1 and 4 give 5, and an empty collection gives 1.
    /// </summary>
    [XmlIgnore]
    public int NextValueAssignmentIndex =>
        ValueAssignments.Any() ? ValueAssignments.Max(va => va?.Index ?? 0) + 1 : 1;
    /// <summary>
    /// Name of the automation to run for the Automation action type; ExecuteAutomation resolves it
    /// to a file through FindAutomationFile.
    /// </summary>
    public string Automation
    {
        get => _automation;
        set
        {
            _automation = value;
            RaisePropertyChanged(nameof(Automation));
        }
    }

    public override string Script { get; set; }

    /// <summary>
    /// WebRequest actions always produce a DataSet type. For the other types the value is
    /// recomputed from the input source on each read unless ResultCreate is true and a type is
    /// already cached. ApplyAt narrows it to the member it names. For example, with ResultCreate
    /// false any value assigned here is replaced by the source-derived type at the next read.
    /// </summary>
    [XmlIgnore]
    public Type ResultType
    {
        get
        {
            if (AutomationActionType == AutomationActionType.WebRequest)
                return _resultType = typeof(DataSet);

            if (_resultType == null || (!ResultCreate))
            {
                _resultType = GetTypeBasedOnAutomationInputType(Source.SourceType);
                if (!string.IsNullOrEmpty(Source.ApplyAt))
                    _resultType = AutomationHelper.GetApplyAt(_resultType, Source.ApplyAt);
            }

            return _resultType;
        }
        set
        {
            _resultType = value;
            RaisePropertyChanged(nameof(ResultType));
        }
    }

    /// <summary>
    /// Serialized form of ResultType as a full type name. On load the name is resolved against
    /// local assemblies; an unresolved name sets null, and the getter then derives the type from
    /// the source again.
    /// </summary>
    [XmlElement("ResultType")]
    public string ResultTypeString
    {
        get => ResultType?.FullName;
        set => ResultType = ReflectionFunctions.GetTypeFromLocalAssemblies(value);
    }

    [XmlIgnore]
    public string ResultTypeShort => ResultType?.Name;

    [XmlIgnore]
    public string ResultTypeDisplayString => AutomationHelper.GetTypeTranslation(ResultType);

    /// <summary>
    /// Kept in RunState so the value belongs to the current run; Execute clears it at the start of
    /// every run.
    /// </summary>
    [XmlIgnore]
    public object ResultObject
    {
        get => RunState.ResultObject;
        set => RunState.ResultObject = value;
    }

    /// <summary>
    /// Only meaningful for Command actions; for any other type the getter writes false back to the
    /// field. Setting false also clears ResultType, so the next read recomputes it from the source.
    /// </summary>
    public bool ResultCreate
    {
        get
        {
            // Writing false here means that a value set while another type was active does not
            // survive a switch back to Command.
            if(AutomationActionType != AutomationActionType.Command)
                _resultCreate = false;
            return _resultCreate;
        }
        set
        {
            _resultCreate = value;
            if (!_resultCreate)
                ResultType = null;
        }
    }

    /// <summary>
    /// Expression evaluated against the source by ExecuteFindById to obtain the primary key value
    /// to look up.
    /// </summary>
    public string FindById { get; set; }

    /// <summary>
    /// Identifies the variable whose Value, read as a string, is used as the URL of the web
    /// request.
    /// </summary>
    public Guid WebRequestVariableGuid { get; set; }

    /// <summary>
    /// Added to every GET sent by ExecuteWebRequestGetAsync.
    /// </summary>
    public List<WebRequestHeader> WebRequestHeaders { get; set; } = new();

    public string ExternalLink { get; set; }

    /// <summary>
    /// Same rule as ResultCreate: forced to false for any type other than Command. When true,
    /// Execute opens the edit form instead of saving the item.
    /// </summary>
    public bool OpenEditForm
    {
        get
        {
            if (AutomationActionType != AutomationActionType.Command)
                _openEditForm = false;
            return _openEditForm;
        }
        set => _openEditForm = value;
    }

    /// <summary>
    /// When true, Execute validates and saves a resulting database item and then calls
    /// CommitSessionChanges.
    /// </summary>
    public bool CommitChanges{ get; set; }

    /// <summary>
    /// True when the input is an expression or a variable; the handler attached in Source then
    /// forces ResultCreate on.
    /// </summary>
    [XmlIgnore]
    public bool ResultCannotBeSource =>
        _source.SourceType == AutomationInputType.SourceExpression ||
        _source.SourceType == AutomationInputType.Variable;

    [XmlIgnore]
    public bool ResultCanBeSource => !ResultCannotBeSource;
    
    /// <summary>
    /// Position within the parent followed by the localized name, for example "2. Name"; ToString
    /// and log labels use it.
    /// </summary>
    [XmlIgnore]
    public override string DisplayText => $"{IndexBasedOnParent}. {LocalizedName}";

    [XmlIgnore]
    public bool IsValueAssignment => AutomationActionType == AutomationActionType.ValueAssignment;

    [XmlIgnore]
    public bool IsCommand => AutomationActionType == AutomationActionType.Command;

    [XmlIgnore]
    public bool IsScript => AutomationActionType == AutomationActionType.CustomScript;

    [XmlIgnore]
    public bool IsAutomation => AutomationActionType == AutomationActionType.Automation;

    [XmlIgnore]
    public bool IsFindById => AutomationActionType == AutomationActionType.FindById;

    [XmlIgnore]
    public bool IsWebRequest => AutomationActionType == AutomationActionType.WebRequest;

    [XmlIgnore]
    public bool IsExternalLink => AutomationActionType == AutomationActionType.ExternalLink;

    /// <summary>
    /// Compares the computed ResultType with SourceType, both re-derived from Source on each read.
    /// </summary>
    [XmlIgnore]
    public bool IsResultSameAsSource => ResultType == SourceType;

    /// <summary>
    /// Only Command and FindById actions expose a result type for display.
    /// </summary>
    [XmlIgnore]
    public bool IsResultVisible => AutomationActionType == AutomationActionType.Command ||
                                   AutomationActionType == AutomationActionType.FindById;
    
    /// <summary>
    /// The called automation name defaults to empty rather than null.
    /// </summary>
    string _automation = string.Empty;
    AutomationValueAssignmentCollection _valueAssignments = new();

    /// <summary>
    /// Για serialization. Για δημιουργία νέου αντικειμένου χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent.
    /// </summary>
    [Obsolete("Μόνο για serialization. Για δημιουργία νέου αντικειμένου χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent.")]
    public AutomationAction()
    {
    }

    /// <summary>
    /// Adds itself to the parent's Actions through AddIndexed so that the new action gets its
    /// position there.
    /// </summary>
    public AutomationAction(AutomationUpperBase parent) : base(parent)
    {
        parent.Actions.AddIndexed(this);
    }

    /// <summary>
    /// Label that groups this action's log entries; it is rebuilt from GetLogGroupLabel at every
    /// Execute.
    /// </summary>
    [XmlIgnore, JsonIgnore]
    public string LogGroupLabel
    {
        get => RunState.LogGroupLabel;
        private set => RunState.LogGroupLabel = value;
    }

    /// <summary>
    /// Builds the label from the localized action prefix and DisplayText. A source is appended by
    /// log name when it differs, by reference and by Equals, from the parent's runtime source. From
    /// the second run on, the execution count is appended; for example, the second run on another
    /// record gives the prefix, "2. Name (record) [2]".
    /// </summary>
    private string GetLogGroupLabel(object source)
    {
        var label = Messages.Automation.AutomationAction + $" {DisplayText}";
        var parentSource = Parent?.RuntimeSource;
        if (source != null && source != parentSource && !Equals(source, parentSource))
            label += $" ({AutomationHelper.GetLogName(source)})";
        if(LogExecutionCount > 1)
            label += $" [{LogExecutionCount}]";
        return label;
    }
    
    /// <summary>
    /// Number of times Execute has run in this run state; it is incremented before the label is
    /// built, so the first run shows no count.
    /// </summary>
    [XmlIgnore, JsonIgnore]
    internal int LogExecutionCount
    {
        get => RunState.LogExecutionCount;
        set => RunState.LogExecutionCount = value;
    }

    /// <summary>
    /// Control path: reset per-run state, evaluate non-result variables and validities, run the
    /// type-specific work, evaluate result variables and run child steps through ExecuteActions. A
    /// resulting database item is then either shown in an edit form or validated and saved.
    /// Variable failures end the run with Stop; other problems end it with Fail.
    /// </summary>
    public async Task Execute(object source)
    {
        // All per-run state is reset before anything can fail, so an early return never leaves a
        // previous run's Result or ResultObject behind.
        RuntimeSource = source;
        Result = new AutomationUpperBaseResult();
        ResultObject = null;
        LogExecutionCount++;
        LogGroupLabel = GetLogGroupLabel(source);
        var automation = GetAutomation();
        // Variables that do not depend on the result must be evaluated before the work runs; if
        // they fail, the action stops rather than failing.
        if (!EvaluateNonResultVariables(source))
        {
            Result.Stop();
            return;
        }

        // The validity checks decide whether the action may run at all; any outcome other than
        // Success returns without executing.
        EvaluateValidities(source);
        Result.Outcome = GetResultSuccess().Outcome;
        if (Result.Outcome != AutomationOutcome.Success)
            return;
        try
        {
            await ExecuteBasedOnActionType(source);

            // A failure in the type-specific work skips result variables, child steps and saving.
            if (Result.IsFailure)
                return;
            
            if (!EvaluateResultVariables(source, ResultObject))
            {
                Result.Stop();
                return;
            }
            
            // Captured before ExecuteActions runs, so the item saved below is the one this action
            // produced, even if a child step replaces ResultObject.
            var dbItem = ResultObject as BaseDBItem;
            await ExecuteActions();
            if (!Result.IsFailure && dbItem != null)
            {
                // OpenEditForm takes precedence over the save branch, but CommitSessionChanges
                // below still runs when CommitChanges is set.
                if (OpenEditForm)
                    DoOnOpenEditForm(this);
                else if(CommitChanges)
                {   
                    // Critical validation errors abort the save and leave Result failed; warnings
                    // are only reported.
                    if (!ValidateDBItem())
                        return;
                    // Paired call: the second call, with true, sits in finally so that it runs
                    // even when Save throws.
                    OverrideOnFailedCommitTransaction(automation.Session);
                    try
                    {
                        dbItem.Session.Save(dbItem);
                        Result.Succeed();
                    }
                    finally
                    {
                        OverrideOnFailedCommitTransaction(automation.Session, true);
                    }

                    // Reported only when the item is new or has pending changes after Save.
                    if (dbItem.IsNew() || dbItem.HasChanges)
                        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Information,
                            string.Format(Messages.Automation.Automation_ObjectMarkedForSave, AutomationHelper.GetLogName(dbItem)), this));
                }

                if (CommitChanges)
                    CommitSessionChanges();
            }
        }
        catch (Exception e)
        {
            // Any exception from the work, including the inner exception that ExecuteCommand
            // rethrows, becomes a failure with the message reported.
            Result.Fail();
            RaiseReportProgress(new AutomationProgressEventArgs(e, e.Message, this));
        }
    }

    /// <summary>
    /// Only ValueAssignment, Command and CustomScript set ResultObject here. FindById, WebRequest
    /// and Automation set it inside their methods. ExternalLink, Print and DeleteSource leave it
    /// null, since the value ExecutePrint returns is discarded. A type with no case does nothing
    /// and leaves Result as Execute set it.
    /// </summary>
    private async Task ExecuteBasedOnActionType(object source)
    {
        switch (AutomationActionType)
        {
            case AutomationActionType.ValueAssignment:
                ResultObject = ExecuteValueAssignment(source);
                break;
            case AutomationActionType.Command:
                ResultObject = await ExecuteCommand(source);
                break;
            case AutomationActionType.CustomScript:
                var scriptResult = await ExecuteCustomScriptAsync(source);
                // The script's success flag decides the outcome directly, replacing whatever
                // outcome Execute had set.
                Result.Outcome = scriptResult.Success ? AutomationOutcome.Success : AutomationOutcome.Failure;
                if (scriptResult.Success)
                {
                    var returnObject = scriptResult.ReturnObject;
                    // Nullable result types are unwrapped before the conversion check. For
                    // example, a script returning a long 5 with ResultType int? targets int; long
                    // is not an int and int is IConvertible, so Convert.ChangeType yields the int
                    // 5.
                    var targetType = ResultType != null ? Nullable.GetUnderlyingType(ResultType) ?? ResultType : null;
                    if (returnObject != null && targetType != null && !targetType.IsInstanceOfType(returnObject) &&
                        typeof(IConvertible).IsAssignableFrom(targetType))
                        returnObject = Convert.ChangeType(returnObject, targetType);
                    ResultObject = returnObject;
                }
                else RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, scriptResult.Message, this));
                break;
            case AutomationActionType.Automation:
                await ExecuteAutomation(source);
                break;
            case AutomationActionType.FindById:
                ExecuteFindById(source);
                break;
            case AutomationActionType.WebRequest:
                await ExecuteWebRequest();
                break;
            case AutomationActionType.ExternalLink:
                ExecuteExternalLink(source);
                break;
            case AutomationActionType.Print:
                await ExecutePrint(source);
                break;
            case AutomationActionType.DeleteSource:
                await ExecuteDeleteSource(source);
                break;
        }
    }

    /// <summary>
    /// Validates the result record and splits the findings by severity. Any critical entry fails
    /// the action and returns false, which prevents the save. Warnings are joined into one message
    /// and reported, and the method still returns true. Entries with empty text are left out of the
    /// joined messages.
    /// </summary>
    private bool ValidateDBItem()
    {
        var baseDbItem = ResultObject as BaseDBItem;
        ValidationOptions isUIOptions = new(ValidationSource.Unknown);
        ErrorInfoExtCollection errorInfoCollection = baseDbItem.ValidateEntity(isUIOptions);
        var errorErrors = errorInfoCollection.Where(e => e.ErrorType == ErrorType.Critical).ToList();
        if (errorErrors.Count > 0)
        {
            Result.Fail();

            string errorText = string.Join(", ",
                errorErrors.Where(e => !string.IsNullOrEmpty(e.ErrorText))
                    .Select(e => e.ErrorText));

            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, errorText, this));
            return false;
        }

        // **************************
        // Assignment of warnings
        // **************************
        var warningErrors = errorInfoCollection.Where(e => e.ErrorType == ErrorType.Warning).ToList();
        if (warningErrors.Count > 0)
        {
            string errorText = string.Join(", ",
                warningErrors.Where(e => !string.IsNullOrEmpty(e.ErrorText))
                    .Select(e => e.ErrorText));
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Warning, errorText, this));
        }
        
        return true;
    }

    /// <summary>
    /// Chooses the result record in this order. First, the first enabled key assignment is
    /// evaluated and the record with that key is loaded from the session. If that gives nothing, a
    /// new item is created when ResultType differs from SourceType or ResultCreate is set.
    /// Otherwise the source itself is reused. For example, a Customer action on a Customer source
    /// with no key assignment and ResultCreate off returns the source.
    /// </summary>
    private object CreateResult(object source)
    {
        object resobj = null;
        var keyValueAssignment = ValueAssignments.Find(va => va.Enabled && va.IsPropertyKey(ResultType));
        if (keyValueAssignment != null)
        {
            // The key assignment's property name, without brackets, is matched against the result
            // class members; a name with no match passes null on to the evaluation.
            var property = AutomationHelper.GetClassInfo(ResultType).Members
                .FirstOrDefault(p => p.Name == keyValueAssignment.Property.RemoveBrackets());
            
            // Προσοχή: Δεν αποθηκεύουμε το source του value assignment αλλά το αντικείμενο που ανακτήθηκε από την βάση. 
            var inputTypeValue = keyValueAssignment.GetValueBasedOnAutomationInputType(
                    keyValueAssignment.Type, property, keyValueAssignment.SelectId,
                    source, resobj);
            // An evaluation error is reported and returns null without trying creation, so callers
            // treat it as a missing result.
            if (!string.IsNullOrEmpty(inputTypeValue.ErrorMessage))
            {
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, inputTypeValue.ErrorMessage, this));
                return resobj;
            }
            var value = inputTypeValue?.Value;
            if (value != null)
            {
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_KeyPropertyEvaluated, value), keyValueAssignment));
                // A key that matches no stored record leaves resobj null, so the code below falls
                // through to creating or reusing.
                resobj = GetAutomation().Session.GetObjectByKey(ResultType, value);
            }
            else
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_KeyPropertyNotEvaluated, keyValueAssignment));
        }

        if (resobj != null)
        {
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_DBItemFound, this));
            return resobj;
        }    
        // A different result type always needs a new item; the same type needs one only when
        // ResultCreate asks for it.
        if (ResultType != SourceType)
            resobj = CreateDBItem(ResultType);
        else if (ResultCreate)
            resobj = CreateDBItem(ResultType);
        else
        {
            resobj = source;
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_ResultRetrieved, this));
        }

        return resobj;
    }

    /// <summary>
    /// Runs another automation file as a sub-automation. It checks that a result can be obtained,
    /// loads or reuses the called automation, and passes enabled variables as user parameters. It
    /// also shares the session, UI flags, cancellation, progress and log delegates. The
    /// sub-automation's first result object becomes this action's result.
    /// </summary>
    private async Task ExecuteAutomation(object source)
    {
        // Δημιουργούμε το αντικείμενο που θα επιστραφεί
        if (CreateResult(source) == null && ResultType != null)
        {
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, Messages.Automation.Automation_ResultNull, this));
            Result.Fail();
            return;
        }

        // An unknown name fails the action before anything is loaded.
        var filename = AutomationHelper.FindAutomationFile(Automation);
        if (filename == null)
        {
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(Messages.Automation.Automation_AutomationNotFound, Automation), this));
            Result.Fail();
            return;
        }
        var automationToExecute = GetCalledAutomation(filename);
        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_ExecutingPackage, automationToExecute.LocalizedName), this));
        // UI requests raised inside the sub-automation are forwarded to this automation while it
        // runs and unhooked afterwards.
        RegisterAutomationEvents(automationToExecute);
        // Μεταφέρουμε τις τιμές των μεταβλητών που έχουν δηλωθεί στην ενέργεια που καλεί το υποπρόγραμμα
        // Συγκεντρώνουμε στοιχεία των μεταβλητών του υποπρογράμματος
        List<UserParameter> userParameters = new();
        // Only enabled variables are passed, matched by name, with the operator converted to the
        // legacy form that the user parameters use.
        Variables.Where(v => v.Enabled).ToList().ForEach(variable => userParameters.Add(new()
        {
            Name = variable.Name,
            RuntimeValue = variable.Value,
            RuntimeValueTo = variable.ValueTo,
            RuntimeOperator = AutomationVariable.ToLegacyOperator(variable.SelectedOperator)
        }));
        // Μεταφέρουμε τα στοιχεία στις μεταβλητές του υποπρογράμματος
        automationToExecute.SetUserParameterValues(userParameters);
        automationToExecute.UserParametersAssigned = true;
        var automation = GetAutomation();
        automationToExecute.EnableUI = automation.EnableUI;
        // Μεταφορά του session από το automation με την εκκίνηση του automation από το XtraAutomationDesigner
        automationToExecute.Session = automation.Session;
        automationToExecute.IsUISession = automation.IsUISession;
        automationToExecute.IsSubAutomation = true;
        automationToExecute.CalledFromAction = this;
        // Εκτέλεση του υποπρογράμματος
        await automationToExecute.Execute(
            new List<object> { source },
            new OperationContext(automation.CancellationToken ?? CancellationToken.None, automation.ProgressBarUpdateDelegate,
                automation.GridLogDelegate, automation.UserInteractionDelegate), automation.GetLogGroupInfo(this));
        RegisterAutomationEvents(automationToExecute, false);
        // Only a failure counts: any other sub-automation outcome, including a stop, maps to
        // Success here.
        Result.Outcome = automationToExecute.Result.IsFailure ? AutomationOutcome.Failure : AutomationOutcome.Success;
        ResultObject = automationToExecute.ResultObjects.FirstOrDefault();
    }

    /// <summary>
    /// Returns the Automation object for executing the sub-automation.
    /// If RunState.CalledAutomation is set for the same file, its variable values are cleared and it is returned.
    /// Otherwise the automation is loaded from the file and kept cached in RunState
    /// so that repeated executions reuse the same object.
    /// </summary>
    private Automation GetCalledAutomation(string filename)
    {
        // The cached automation is reused only for the same file, compared case-insensitively; its
        // variable values are cleared first so values from a previous run do not leak in.
        var candidate = RunState.CalledAutomation;
        if (candidate != null
            && string.Equals(RunState.CalledAutomationFile, filename, StringComparison.OrdinalIgnoreCase))
        {
            ClearVariableValues(candidate);
            return candidate;
        }

        // A failed load falls back to an empty Automation, and that instance is cached as well, so
        // it is reused until a different file is called.
        var loaded = AutomationStore.Load(filename) ?? new Automation();
        RunState.CalledAutomation = loaded;
        RunState.CalledAutomationFile = filename;
        return loaded;
    }

    /// <summary>
    /// Recursively resets the run state of every variable on the item and on all nested actions
    /// below it.
    /// </summary>
    private static void ClearVariableValues(AutomationUpperBase item)
    {
        item.Variables.ForEach(variable => variable.ResetRunState());
        item.Actions.ForEach(ClearVariableValues);
    }

    /// <summary>
    /// Always unsubscribes first, so calling it twice, or reusing the cached sub-automation, never
    /// attaches the handler more than once.
    /// </summary>
    private void RegisterAutomationEvents(Automation automation, bool register = true)
    {
        automation.RequestUIAction -= AutomationToExecute_RequestUIAction;
        if (register)
            automation.RequestUIAction += AutomationToExecute_RequestUIAction;
    }

    /// <summary>
    /// Forwards a UI request from the sub-automation through the root automation of this action.
    /// </summary>
    private void AutomationToExecute_RequestUIAction(object sender, UIActionEventArgs e)
    {
        GetAutomation().RaiseRequestUIAction(sender as AutomationBase, e);
    }

    /// <summary>
    /// Evaluates the FindById expression against the source and loads the record of ResultType
    /// whose key equals it. The key is converted to the type of the class's key member. Result
    /// stays failed until the key type has been looked up. A key that matches nothing still
    /// succeeds, with a null ResultObject.
    /// </summary>
    private void ExecuteFindById(object source)
    {
        Result.Fail();
        // Βρίσκουμε το primary key (FindById) τιμή βάσει της έκφρασης που έχει δώσει ο χρήστης
        var findByIdValue = AutomationHelper.EvaluateExpression(source, FindById, GetVariablesAsKeyValuePairs);
        var session = GetAutomation().Session;
        var pkType = session.GetClassInfo(ResultType)?.KeyProperty?.MemberType;
        Result.Succeed();
        ResultObject = session.GetObjectByKey(ResultType, AutomationHelper.ConvertValue(findByIdValue, pkType));
    }

    /// <summary>
    /// Reads the URL from the selected variable, sends a GET and parses the response body as XML
    /// into a DataSet. The result is the Rows collection of the table named by DatasetTable. Result
    /// is set to Fail at the start, so the missing-table return also leaves the action failed.
    /// </summary>
    private async Task ExecuteWebRequest()
    {
        Result.Fail();
        try
        {
            var variable = GetVariables().FirstOrDefault(v => v.Guid == WebRequestVariableGuid);
            var uri = variable?.Value as string;
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_ExecutingWebRequest, uri), this));
            var cancellationToken = GetAutomation()?.CancellationToken ?? CancellationToken.None;
            var result = await ExecuteWebRequestGetAsync(uri, cancellationToken);
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_ConvertingWebRequestResult, this));
            DataSet tableRows = new("WebRequestDataset");
            using (var stringReader = new StringReader(result))
                tableRows.ReadXml(stringReader);
            DataTable dataTable = tableRows.Tables[DatasetTable];
            if (dataTable == null)
            {
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(Messages.Automation.Automation_ApplyAtListNotFound, DatasetTable, DisplayText), this));
                return;
            }

            Result.Succeed();
            ResultObject = dataTable.Rows;
        }
        catch (OperationCanceledException) when (GetAutomation()?.CancelExecution == true)
        {
            Result.Stop();
            ResultObject = null;
        }
        catch (Exception e)
        {
            Result.Fail();
            ResultObject = null;
            RaiseReportProgress(new AutomationProgressEventArgs(e, e.Message, this));
        }
    }

    /// <summary>
    /// Evaluates the link expression against the source and tries to open it. A link that is
    /// rejected only produces a warning, and Result keeps the outcome Execute set.
    /// </summary>
    private void ExecuteExternalLink(object source)
    {
        var linkValue = AutomationHelper.EvaluateExpression(source, ExternalLink, GetVariablesAsKeyValuePairs);
        if (OpenWithShell(linkValue?.ToString()))
            return;

        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Warning,
            string.Format(Messages.Automation.Automation_ExternalLinkNotOpened, linkValue), this));
    }

    /// <summary>
    /// Accepts only absolute http, https or mailto URIs, or a path that exists as a file or
    /// directory, after trimming. For example, an ftp URI is rejected unless that exact text exists
    /// as a path. Blank input returns false.
    /// </summary>
    private static bool OpenWithShell(string link)
    {
        if (string.IsNullOrWhiteSpace(link))
            return false;

        link = link.Trim();
        if (!(Uri.TryCreate(link, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp
                    || uri.Scheme == Uri.UriSchemeHttps
                    || uri.Scheme == Uri.UriSchemeMailto))
            && !File.Exists(link)
            && !Directory.Exists(link))
            return false;

        GenericFunctions.ShellOpen(link);
        return true;
    }

    /// <summary>
    /// Prints using three variables named exactly file, filetype and printer. If any is missing, or
    /// filetype does not hold a PrintFileType, the action fails. A byte array in file is printed as
    /// content; any other value is passed as its string. The printer value may be null.
    /// </summary>
    private async Task<object> ExecutePrint(object source)
    {
        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_ExecutingCommand, Command?.Name, AutomationHelper.GetLogName(source)), this));
        Result.Succeed();
        
        var fileVariable = GetVariables().FirstOrDefault(v => v.Name == "file");
        var fileTypeVariable = GetVariables().FirstOrDefault(v => v.Name == "filetype");
        var printerVariable = GetVariables().FirstOrDefault(v => v.Name == "printer");
        var sourceReal = source;
        
        if (fileVariable == null || fileTypeVariable == null || printerVariable == null || fileTypeVariable.Value is not PrintFileType)
        {
            Result.Fail();
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, Messages.Automation.Automation_PrintFileOrPrinterVariableNotFound, this));
            return sourceReal;
        }

        var printFileTypeEnum = (PrintFileType)fileTypeVariable.Value; 
        
        if(fileVariable.Value is byte[] bytesVariable)
            FileContentHelper.PrintFile(bytesVariable, printFileTypeEnum, printerVariable.Value?.ToString());
        else    
            FileContentHelper.PrintFile(fileVariable.Value.ToString() , printFileTypeEnum, printerVariable.Value?.ToString());
        
        return sourceReal;
    }

    /// <summary>
    /// Only a BaseDBItem source can be deleted; any other source fails with a message that names
    /// it.
    /// </summary>
    private async Task ExecuteDeleteSource(object source)
    {
        if (source is not BaseDBItem)
        {
            Result.Fail();
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(Messages.Automation.Automation_DeleteSourceNotRecord, AutomationHelper.GetLogName(source)), this));
            return;
        }

        if (source is BaseDBItem baseDBItem)
        {
            try
            {
                ErrorInfoExtCollection errorInfos = new();
                var errorErrors = errorInfos.Where(v => v.ErrorType == ErrorType.Critical).ToList();
                var warningErrors = errorInfos.Where(v => v.ErrorType == ErrorType.Warning && !string.IsNullOrEmpty(v.ErrorText)).ToList();
                if (warningErrors.Count() > 0)
                    RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Warning, string.Join(", ", warningErrors.Select(v => v.ErrorText)), this));
                if (errorErrors.Count() > 0)
                {
                    Result.Fail();
                    RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Join(", ", errorErrors.Select(v => v.ErrorText)), this));
                    return;
                }

                // The record is removed through DeleteFromList; success and the notification
                // follow only if that call does not throw.
                baseDBItem.DeleteFromList();
                Result.Succeed();
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Information, string.Format(Messages.Automation.Automation_ObjectMarkedForDelete, AutomationHelper.GetLogName(baseDBItem)), this));
            }
            catch (Exception e)
            {
                Result.Fail();
                RaiseReportProgress(new AutomationProgressEventArgs(e, e.Message, this));
            }
        }
        
    }

    /// <summary>
    /// Sends a GET with the configured headers. A non-success status makes EnsureSuccessStatusCode
    /// throw, which ExecuteWebRequest turns into a failure. Request and response are disposed when
    /// the method returns.
    /// </summary>
    private async Task<string> ExecuteWebRequestGetAsync(string url, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        WebRequestHeaders.ForEach(header => request.Headers.Add(header.Name, header.Value));
        using var response = await _webRequestClient.SendAsync(request, cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync(cancellationToken);
    }

    /// <summary>
    /// Obtains the result record through CreateResult and applies every enabled value assignment to
    /// it, except the key assignments that selected the record. Assignments stop after the first
    /// failure. A null record with a known ResultType fails at once. The returned record becomes
    /// ResultObject.
    /// </summary>
    private object ExecuteValueAssignment(object source)
    {
        object resval = CreateResult(source);
        Result.Succeed();
        if (resval == null && ResultType != null)
        {
            Result.Fail();
            return resval;
        }

        // The record's runtime type is used when ResultType is null or does not match it; for
        // example, with ResultType null and a Customer record, assignments resolve against
        // Customer.
        var recordType = resval != null && (ResultType == null || !ResultType.IsInstanceOfType(resval)) ? resval.GetType() : ResultType;
        // Όλες οι αναθέσεις τιμής της ενέργειας - εκτός των key value assignments που καθορίζουν αποτέλεσμα
        ValueAssignments.Where(va => va.Enabled && (recordType == null || !va.IsPropertyKey(recordType))).ToList()
            .ForEach(va =>
            {
                // The return only skips this item; ForEach keeps iterating, so every later
                // assignment is skipped once one has failed.
                if (Result.IsFailure)
                    return;

                RegisterValueAssignmentEvents(va);
                XPMemberInfo xpmi = null;
                PropertyInfo pi = null;
                object destinationRecord = null;
                object datarow = null;

                // For DataRow or dictionary records, the destination is a field wrapper named by
                // the property path without brackets.
                if (resval is DataRow || resval is IDictionary<string, object>)
                {
                    datarow = resval;
                    destinationRecord = AutomationFieldMember.For(resval, va.Property?.RemoveBrackets());
                }
                else
                {
                    // Persistent records resolve the property path to an XPO member; other types
                    // resolve it to a reflected property.
                    if (recordType?.IsSubclassOf(typeof(BaseDBItem)) == true)
                    {
                        AutomationHelper.FindNestedProperty(recordType, va.Property, out _, out xpmi, out datarow, resval);
                        var fullPath = va.Property?.RemoveBrackets() ?? "";
                        var lastDot = fullPath.LastIndexOf('.');
                        // A nested path ending on a key member, such as Customer.Oid, is
                        // redirected to the parent reference member on its owning object, so the
                        // reference is assigned instead of the key field.
                        if (xpmi?.IsKey == true && lastDot > 0)
                        {
                            AutomationHelper.FindNestedProperty(
                                recordType, fullPath.Substring(0, lastDot),
                                out _, out XPMemberInfo parentMember, out var parentTarget, resval);
                            if (parentMember?.ReferenceType != null && parentTarget != null)
                            {
                                xpmi = parentMember;
                                datarow = parentTarget;
                            }
                        }
                    }
                    else
                        AutomationHelper.FindNestedProperty(recordType, va.Property, out _, out pi, out datarow, resval);

                    // The kind of member passed on depends on the runtime type of the resolved
                    // target: XPO member info for BaseDBItem targets, otherwise the reflected
                    // property.
                    destinationRecord = datarow?.GetType().IsSubclassOf(typeof(BaseDBItem)) == true ? xpmi : pi;
                }

                if (!va.Execute(source, destinationRecord, datarow))
                    Result.Fail();

                RegisterValueAssignmentEvents(va, false);
            });
        return resval;
    }

    /// <summary>
    /// Always removes the handler first, so each assignment is subscribed at most once while it
    /// runs.
    /// </summary>
    private void RegisterValueAssignmentEvents(AutomationValueAssignment va, bool register = true)
    {
        va.ReportProgress -= Item_ReportProgress;
        if (register)
            va.ReportProgress += Item_ReportProgress;
    }

    /// <summary>
    /// Invokes the method named by CommandString on the source, or statically. Generic methods are
    /// closed over ResultType. Session parameters receive the automation's session. Every other
    /// parameter receives the variable matched by name, or a detached variable created with that
    /// name, so the command gets variable objects rather than plain values. Names come from
    /// AutomationCommandAttribute by position, otherwise from the parameter names.
    /// </summary>
    private async Task<object> ExecuteCommand(object source)
    {
        var method = Command;
        if (method == null)
        {
            Result.Fail();
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(Messages.Automation.Automation_CommandNotFound, CommandString), this));
            // The source is returned even on failure, and Execute stores it as ResultObject before
            // it sees the failure.
            return source;
        }

        RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, string.Format(Messages.Automation.Automation_ExecutingCommand, method.Name, AutomationHelper.GetLogName(source)), this));
        Result.Succeed();
        if (method.ContainsGenericParameters)
            method = method.MakeGenericMethod(ResultType);
        var automation = GetAutomation();
        List<object> parameters = new();
        var commandParameters = method.GetParameters().ToList();
        var commandParameterNames = method.GetCustomAttribute<AutomationCommandAttribute>()?.ParameterNames;
        commandParameters.ForEach(parameter =>
        {
            if (Result.IsFailure)
                return;
            var parameterIndex = commandParameters.IndexOf(parameter);
            var parameterName = commandParameterNames != null && parameterIndex < commandParameterNames.Count ? commandParameterNames[parameterIndex] : parameter.Name;
            if (parameter.ParameterType == typeof(Session))
            {
                parameters.Add(automation.Session);
                return;
            }

            var variable = GetVariables().FirstOrDefault(v => v.Name == parameterName)
                           ?? AutomationVariable.CreateDetached(this, parameterName);
            parameters.Add(variable);
        });

        object resobj = source;
        if (Result.IsFailure)
            return resobj;
        var obj = source;
        if (method.IsStatic)
            obj = null;

        try
        {
            // Void commands succeed and keep the source as the result.
            if (method.ReturnType == typeof(void))
            {
                method?.Invoke(obj, parameters.ToArray());
                Result.Succeed();
                return resobj;
            }

            // Ό,τι call είναι async τότε await
            if (ReflectionFunctions.IsMethodAsync(method))
                resobj = await ReflectionFunctions.ExecuteMethodAsync(method, obj, parameters.ToArray());
            else
                resobj = method?.Invoke(obj, parameters.ToArray());

            // A non-void command that returns null counts as a failure.
            Result.Outcome = resobj != null ? AutomationOutcome.Success : AutomationOutcome.Failure;
            if (resobj == null)
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, Messages.Automation.Automation_ResultNull, this));
        }
        catch (Exception e)
        {
            // Reflection wraps a command's own exception; unwrapping it lets Execute's catch
            // report the command's message rather than the wrapper's.
            if (e is TargetInvocationException && e.InnerException != null)
                throw e.InnerException;
            else
                throw;
        }

        return resobj;
    }
    
    /// <summary>
    /// The script runs with this action's Script, the automation's DevExpressVersion, the external
    /// library path, and a script source built from the current source and automation.
    /// </summary>
    private Task<AutomationActionCustomScriptResult> ExecuteCustomScriptAsync(object source)
    {
        var automation = GetAutomation();
        return AutomationHelper.ExecuteCustomScriptAsync(Script, automation.DevExpressVersion, ExternalLibrariesPath, AutomationHelper.GetScriptSource(source, automation), automation);
    }

    /// <summary>
    /// Returns null when the automation has no session. BaseDBItem subclasses are constructed with
    /// the session as their only constructor argument, using the class type from the session's
    /// class info. Other types use the parameterless constructor. Any exception is reported and
    /// null is returned, which callers treat as a missing result.
    /// </summary>
    private object CreateDBItem(Type type)
    {
        object resobj = null;
        var session = GetAutomation();
        if (session.Session == null)
            return resobj;

        try
        {
            if (type.IsSubclassOf(typeof(BaseDBItem)))
            {
                var classInfo = session.Session.GetClassInfo(type);
                List<object> parameters = new();
                parameters.Add(session.Session);
                resobj = Activator.CreateInstance(classInfo.ClassType, parameters.ToArray());
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_ResultCreated + $" ({resobj.GetType().Name})", this));
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_ResultDBItemInitialized, this));
            }
            else
                resobj = Activator.CreateInstance(type);
        }
        catch (Exception e)
        {
            resobj = null;
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, e.Message, this));
        }

        return resobj;
    }

    /// <summary>
    /// Value assignments keep their own run state, so they are reset before the base reset.
    /// </summary>
    public override void Reset()
    {
        ValueAssignments.ForEach(va => va.ResetRunState());
        base.Reset();
    }

    /// <summary>
    /// One client is shared by all actions and follows redirects; per-request headers are added to
    /// each message, not to the client.
    /// </summary>
    private static readonly HttpClient _webRequestClient = new(new HttpClientHandler
    {
        AllowAutoRedirect = true,
    });
    
    /// <summary>
    /// Resolves the configured input. On error it fails and returns null. Otherwise it records the
    /// actual value type on Source and the ApplyAt reported with the value as
    /// RuntimeSourceTableName.
    /// </summary>
    public object GetSource()
    {
        AutomationInputTypeValue inputTypeValue = GetValueBasedOnAutomationInputType(Source.SourceType);
        if (!String.IsNullOrEmpty(inputTypeValue.ErrorMessage))
        {
            Result.Fail();
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, inputTypeValue.ErrorMessage, this));
            return null;
        }
        object source = inputTypeValue.Value;
        Source.Type = inputTypeValue.ValueType;
        RuntimeSourceTableName = inputTypeValue.ApplyAt;
        return source;
    }

    [XmlIgnore]
    public string RuntimeSourceTableName { get; private set; }

    /// <summary>
    /// Uses this action's ApplyAt when set, otherwise asks the parent, so the name can be inherited
    /// up the chain.
    /// </summary>
    public override string GetSourceDataTableName()
    {
        string tableName = "";
        if (String.IsNullOrEmpty(Source.ApplyAt))
            tableName = Parent.GetSourceDataTableName();
        else 
            tableName = Source.ApplyAt ;
        return tableName;
    }

    /// <summary>
    /// Finds the table the input comes from, by source kind. For ActionResult it is the referenced
    /// action's DatasetTable, or that action's record table when it has no table name but a DataRow
    /// result. For ActionSource it is the referenced action's record table. For AutomationSource it
    /// is the aggregation table if one exists, otherwise the automation's named table. Any other
    /// kind, or a missing action or name, gives null.
    /// </summary>
    public DataTable GetSourceDataTable()
    {
        DataTable dataTable = null;
        var sourceDataTableName = "";
        AutomationUpperBase owner = null;

        if (Source.SourceType == AutomationInputType.ActionResult)
        {
            var action = GetActions().FirstOrDefault(a => a.Guid == Source.ActionGuid);
            owner = action;
            if (owner == null)
                return dataTable;
            sourceDataTableName = owner.DatasetTable;
            if (string.IsNullOrEmpty(sourceDataTableName))
            {
                // Όταν η ενέργεια éχει δώσει result datarow, δεν υπάρχει DatasetTable, οπότε παίρνουμε 
                // τον πίνακα του result του record για να γίνουν validations , παρακάτω, στο datarow
                if (AutomationHelper.IsDataRowType(action.ResultType))
                    return action.GetRecordDataTable();
            }
        }
        else if (Source.SourceType == AutomationInputType.ActionSource)
        {
            var action = GetActions().FirstOrDefault(a => a.Guid == Source.ActionGuid);
            return action?.GetRecordDataTable();
        }
        else if (Source.SourceType == AutomationInputType.AutomationSource)
        {
            var sourceAutomationDataTable = GetAutomation()?.GetAggregationTable();
            if (sourceAutomationDataTable != null)
            {
                return sourceAutomationDataTable;
            }
            owner = GetAutomation();
            sourceDataTableName = owner.GetSourceDataTableName();
        }

        if (string.IsNullOrEmpty(sourceDataTableName))
            return dataTable;

        dataTable = owner.GetSourceDataSet()?.Tables[sourceDataTableName];
        return dataTable;
    }

    /// <summary>
    /// Properties of one record of the input. Without ApplyAt they are the source's own properties.
    /// The aggregation detail case uses the unaggregated properties, and a child DataTable gives
    /// its columns. A non-row, non-object ApplyAt member type gives its properties; otherwise the
    /// source properties are returned.
    /// </summary>
    public List<ObjectProperty> GetRecordProperties()
    {
        var sourceProperties = Source?.Properties ?? [];
        if (string.IsNullOrEmpty(Source?.ApplyAt))
            return sourceProperties;

        if (IsAggregationDetails(GetSourceDataTable()))
            return GetAutomation()?.GetUnaggregatedSourceProperties() ?? sourceProperties;

        var recordDataTable = GetRecordDataTable();
        if (recordDataTable != null)
            return AutomationHelper.GetObjectProperties(typeof(DataSet), recordDataTable);
        var applyAtMemberType = AutomationHelper.GetApplyAt(Source.Type, Source.ApplyAt);
        if (applyAtMemberType != null && !AutomationHelper.IsDataRowType(applyAtMemberType) && applyAtMemberType != typeof(object))
            return AutomationHelper.GetObjectProperties(applyAtMemberType);

        return sourceProperties;
    }

    /// <summary>
    /// Without ApplyAt this is the source table itself. With ApplyAt it is the child table reached
    /// through a relation whose child table name matches ApplyAt case-insensitively, or null when
    /// there is none.
    /// </summary>
    public DataTable GetRecordDataTable()
    {
        DataTable dataTable = GetSourceDataTable();
        if (string.IsNullOrEmpty(Source?.ApplyAt))
            return dataTable;

        // dataTable είναι ο Aggregation table. Aν το ApplyAt είναι SourceItems, τότε γίνεται unaggregation
        if (IsAggregationDetails(dataTable))
            return GetAutomation()?.GetUnaggregatedSourceTable();
        if (dataTable == null)
            return null;
        var foundRelation = dataTable?.ChildRelations.Cast<DataRelation>()
            .FirstOrDefault(r => r.ChildTable.TableName.Equals(Source.ApplyAt, StringComparison.OrdinalIgnoreCase));
        return foundRelation?.ChildTable;
    }

    /// <summary>
    /// True only for a table named exactly Aggregation combined with ApplyAt SourceItems, which is
    /// compared case-insensitively.
    /// </summary>
    private bool IsAggregationDetails(DataTable sourceTable)
    {
        if (sourceTable?.TableName == "Aggregation")
            return string.Equals(Source?.ApplyAt, "SourceItems", StringComparison.OrdinalIgnoreCase);

        return false;
    }

    /// <summary>
    /// Lists and logs show the action by its DisplayText.
    /// </summary>
    public override string ToString()
    {
        return DisplayText;
    }
}
