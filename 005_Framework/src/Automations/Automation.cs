/*
 * Holds one automation definition that can be written to and read from XML and then run against a
 * single source or a batch of sources. A batch run goes through Execute, then ExecuteRun, which
 * aggregates the sources, hooks the progress handler, asks for user parameters, evaluates
 * variables and validities, and then calls the private Execute once per source. Each per-source
 * Execute binds the run session, marks pending changes and runs the actions. At the end ExecuteRun
 * saves or discards the session changes and FinishRun raises Completed. Run state is shared
 * through RunState, Session and Result, so concurrent runs take separate instances from
 * AcquireRunInstance and hand them back through ReleaseRunInstance. Many getters reset their
 * backing field when Placement or SourceType makes that setting meaningless.
 */
using Framework.BatchOperations;
using Framework.Entities;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization.Messages;
using Framework.SqlFilters;
using Framework.XPO;
using Newtonsoft.Json;
using System;
using Framework;
using DevExpress.Data;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using XPO = global::DevExpress.Xpo;
using AutomationText = Framework.Localization.Messages.Automation;

namespace Framework.Automations {
    public class Automation : AutomationUpperBase {
        private Type _sourceType = null;
        private AutomationPlacement _placement = AutomationPlacement.Event;
        private AutomationEvent? _event = null;
        private List<string> _eventParameters = new List<string>();
        /// <summary>
        /// Cache behind SourceProperties. The setters of SourceType, Aggregation and
        /// AggregationAutomation set it to null so that it is rebuilt on the next read.
        /// </summary>
        private List<ObjectProperty> _sourceProperties = null;
        private AutomationAggregation _aggregation = new AutomationAggregation();
        /// <summary>
        /// Lazily loaded automation named by AggregationAutomation. It is cleared whenever that
        /// name changes.
        /// </summary>
        private Automation _aggregationSource = null;
        private string _aggregationAutomation = string.Empty;
        private bool _saveResults = false;
        private string _visibility = string.Empty;
        private bool _enableUI = true;
        protected override string _nameNew => AutomationText.Automation_NewTitle;
        private string _filename = AutomationText.Automation_NewTitle;
        private string _description = string.Empty;
        private string _devExpressVersion = string.Empty;
        /// <summary>
        /// Null means "derive from Placement". The Placement setter clears it so the derived value
        /// follows a new placement.
        /// </summary>
        private bool? _isUISession = null;
        /// <summary>
        /// Set to 1 while this instance is handed out by AcquireRunInstance and set back to 0 on
        /// release. It is changed only through Interlocked calls.
        /// </summary>
        private int _inRun = 0;
        /// <summary>
        /// Set only on instances built by CreateRunCopy. ReleaseRunInstance uses it to decide
        /// whether an instance goes back into this automation's pool.
        /// </summary>
        private Automation _copyOf = null;
        /// <summary>
        /// XML text of the last successful load. It lets CreateRunCopy skip serializing the current
        /// state again.
        /// </summary>
        private string _definitionXml = null;
        public override string IconUri {
            get {
                // The default icon path is stored on first read, so later reads return it even
                // after the getter runs once with an empty value.
                if (string.IsNullOrEmpty(_iconUri))
                    _iconUri = "SvgImages/Business Objects/BO_Product.svg";
                return _iconUri;
            }
            set {
                _iconUri = value;
                RaisePropertyChanged(nameof(IconUri));
            }
        }

        /// <summary>
        /// Not serialized. LoadFromXmlText sets it to the path it was given, whether the load
        /// succeeded or failed.
        /// </summary>
        [XmlIgnore]
        public string FullFilenameAndPath { get; set; } = string.Empty;
        [XmlIgnore]
        public string Filename {
            get => _filename;
            set {
                _filename = value;
                RaisePropertyChanged(nameof(Filename));
            }
        }
        public string Description {
            get => _description;
            set {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
        [XmlIgnore]
        public string LocalizedDescription => Description;
        [XmlIgnore]
        public override Type SourceType {
            get => _sourceType;
            set {
                _sourceType = value;
                _sourceProperties = null;
                RaisePropertyChanged(nameof(SourceType));
            }
        }
        /// <summary>
        /// Serialized form of SourceType, written as the type's full name under the element
        /// "Source". On read, the name is resolved through the local assemblies, and a null type is
        /// written as null.
        /// </summary>
        [XmlElement("Source")]
        public string SourceString {
            get => SourceType is null ? null : SourceType.FullName;
            set => SourceType = ReflectionFunctions.GetTypeFromLocalAssemblies(value);
        }
        [XmlIgnore]
        public string SourceName => AutomationHelper.GetTypeTranslation(SourceType);
        /// <summary>
        /// Reading this discards any aggregation setup and replaces it with an empty one when
        /// CanAggregate is false. For example, switching Placement from Grid to EditForm loses the
        /// groups on the next read. The setter clears the property cache but raises no
        /// PropertyChanged.
        /// </summary>
        public AutomationAggregation Aggregation {
            get {
                if (!CanAggregate)
                    _aggregation = new AutomationAggregation();
                return _aggregation;
            }
            set {
                _aggregation = value;
                _sourceProperties = null;
            }
        }
        /// <summary>
        /// The name of the aggregating automation is kept only for a DataSet source. For any other
        /// SourceType, reading it clears it to empty, which also makes ReceivesAggregation false.
        /// </summary>
        public string AggregationAutomation {
            get {
                if (!IsDataset)
                    _aggregationAutomation = string.Empty;
                return _aggregationAutomation;
            }
            set {
                _aggregationAutomation = value;
                _aggregationSource = null;
                _sourceProperties = null;
                RaisePropertyChanged(nameof(AggregationAutomation));
            }
        }
        /// <summary>
        /// Changing placement clears the cached IsUISession. A Validation placement also forces
        /// SaveResults off and notifies about that change, because validation runs never save.
        /// </summary>
        public AutomationPlacement Placement {
            get => _placement;
            set {
                _placement = value;
                _isUISession = null;
                if (_placement == AutomationPlacement.Validation) {
                    SaveResults = false;
                    RaisePropertyChanged(nameof(SaveResults));
                }
                RaisePropertyChanged(nameof(Placement));
            }
        }
        [XmlIgnore]
        public string PlacementString {
            // Builds the placement description with the source name added for Grid and EditForm,
            // or the event description added for Event. For example, a Grid placement over a type
            // that translates to "Order" gives "<grid description> - Order". Other placements
            // return the bare description.
            get {
                var resuls = Placement.GetDescription();
                switch (Placement) {
                    case AutomationPlacement.Grid:
                    case AutomationPlacement.EditForm:
                        resuls += " - " + SourceName;
                        break;
                    case AutomationPlacement.Event:
                        resuls += " - " + Event.GetDescription();
                        break;
                }
                return resuls;
            }
        }
        /// <summary>
        /// The event is only meaningful for the Event placement. Reading it under any other
        /// placement clears the stored value to null.
        /// </summary>
        public AutomationEvent? Event {
            get {
                if (Placement != AutomationPlacement.Event)
                    _event = null;
                return _event;
            }
            set {
                _event = value;
                RaisePropertyChanged(nameof(Event));
            }
        }
        /// <summary>
        /// Parameters apply only to an Event placement with OnPropertyChange. In every other case,
        /// reading returns a fresh empty list and drops the stored one.
        /// </summary>
        public List<string> EventParameter {
            get {
                if (Placement != AutomationPlacement.Event || Event != AutomationEvent.OnPropertyChange)
                    _eventParameters = new List<string>();
                return _eventParameters;
            }
            set {
                _eventParameters = value;
                RaisePropertyChanged(nameof(EventParameter));
            }
        }
        [XmlIgnore]
        public string EventParameterString {
            get => string.Join(", ", EventParameter.ToArray());
            set => EventParameter = value.Split([", "], StringSplitOptions.None).ToList();
        }
        /// <summary>
        /// Guid of the variable that receives RuntimeEventParameter in EvaluateAllVariables,
        /// instead of being evaluated normally.
        /// </summary>
        public Guid EventParameterVariable { get; set; }
        [XmlIgnore]
        public string RuntimeEventParameter { get; set; } = null;
        [XmlIgnore]
        public List<ObjectProperty> SourceProperties {
            get {
                if (_sourceProperties is null)
                    if (Aggregation.Items.Any()) {
                        _sourceProperties = Aggregation.GetAggregationProperties();
                    } else if (ReceivesAggregation) {
                        _sourceProperties = GetAggregationSource()?.Aggregation.GetAggregationProperties() ?? [];
                    } else {
                        _sourceProperties = GetUnaggregatedSourceProperties();
                    }
                return _sourceProperties;
            }
        }
        public string Visibility {
            get => _visibility;
            set {
                _visibility = value;
                RaisePropertyChanged(nameof(Visibility));
            }
        }
        public bool SaveResults {
            get => _saveResults;
            set {
                _saveResults = value;
                RaisePropertyChanged(nameof(SaveResults));
            }
        }
        public bool CommitBeforeExecution { get; set; } = false;
        public bool EnableUI {
            get => _enableUI;
            set {
                _enableUI = value;
                RaisePropertyChanged(nameof(EnableUI));
            }
        }
        public bool ContinueToNextSourceOnFailure { get; set; } = false;
        /// <summary>
        /// When no version was loaded, the first read fills in the helper's current value. A later
        /// save then writes that value.
        /// </summary>
        public string DevExpressVersion {
            get {
                if (string.IsNullOrEmpty(_devExpressVersion))
                    _devExpressVersion = AutomationHelper.GetDevExpressVersion();
                return _devExpressVersion;
            }
            set => _devExpressVersion = value;
        }

        [XmlIgnore]
        public bool IsRunning {
            get => RunState.IsRunning;
            set => RunState.IsRunning = value;
        }
        [XmlIgnore]
        public string LogGroupInfo {
            get => RunState.LogGroupInfo;
            set => RunState.LogGroupInfo = value;
        }
        [XmlIgnore]
        [JsonIgnore]
        public DBItemSession Session { get; set; } = null;
        [XmlIgnore]
        public bool IsUISession {
            get => _isUISession ??= Placement is
                AutomationPlacement.Event or
                AutomationPlacement.EditForm or
                AutomationPlacement.Validation or
                AutomationPlacement.Scheduler;
            set => _isUISession = value;
        }
        [XmlIgnore]
        public bool IsSubAutomation { get; set; } = false;
        [XmlIgnore]
        public string FullFilename => Filename + ".msap";
        [XmlIgnore]
        public bool IsPlacedOnEvent => Placement == AutomationPlacement.Event;
        [XmlIgnore]
        public bool IsPlacedOnEventWithParameter => IsPlacedOnEvent && Event == AutomationEvent.OnPropertyChange;
        [XmlIgnore]
        public bool IsPlacedOnGrid => Placement == AutomationPlacement.Grid;
        [XmlIgnore]
        public bool IsPlacedOnEditForm => Placement == AutomationPlacement.EditForm;
        [XmlIgnore]
        public bool IsPlacedOnValidation => Placement == AutomationPlacement.Validation;
        /// <summary>
        /// Uses type equality, so only DataSet itself counts and a subclass of DataSet does not.
        /// </summary>
        [XmlIgnore]
        public bool IsDataset => SourceType == typeof(DataSet);
        [XmlIgnore]
        public bool ReceivesAggregation => !string.IsNullOrEmpty(AggregationAutomation);
        [XmlIgnore]
        public bool UsesDatasetSample => IsDataset && !ReceivesAggregation;
        [XmlIgnore]
        public bool RecordsAreAggregated => Aggregation.Items.Any() || ReceivesAggregation;
        /// <summary>
        /// The pattern binds to Event first. The result is false for an Event placement on
        /// BeforeSave, OnNew or OnPropertyChange, and for any Validation placement. It is true for
        /// everything else.
        /// </summary>
        [XmlIgnore]
        public bool CanSaveResults => !(IsPlacedOnEvent && Event is AutomationEvent.BeforeSave or AutomationEvent.OnNew or AutomationEvent.OnPropertyChange || IsPlacedOnValidation);
        [XmlIgnore]
        public bool SourceIsList => Placement == AutomationPlacement.Grid || Placement == AutomationPlacement.Scheduler;
        /// <summary>
        /// Only list placements (Grid and Scheduler) can group records. An automation that already
        /// receives aggregated rows cannot aggregate them again.
        /// </summary>
        [XmlIgnore]
        public bool CanAggregate => SourceIsList && !ReceivesAggregation;
        [XmlIgnore]
        public CancellationToken? CancellationToken { get; set; } = null;
        /// <summary>
        /// Without a token, cancellation is never reported.
        /// </summary>
        [XmlIgnore]
        public bool CancelExecution => CancellationToken?.IsCancellationRequested ?? false;
        // RULE: Automation Called by an Automation --v--
        [XmlIgnore]
        [JsonIgnore]
        public AutomationAction CalledFromAction { get; set; } = null;
        [XmlIgnore]
        [JsonIgnore]
        public Automation RootAutomation => CalledFromAction?.GetAutomation()?.RootAutomation ?? this;
        [XmlIgnore]
        public override string DisplayText => LocalizedName + " (" + SourceName + ")";
        [XmlIgnore]
        public List<object> ResultObjects {
            get => RunState.ResultObjects;
            set => RunState.ResultObjects = value;
        }
        [XmlIgnore]
        public bool UserParametersAssigned { get; set; }

        public Automation() : base() {
            Index = AutomationHelper.AUTOMATION_DEFAULT_INDEX;
        }
        /// <summary>
        /// Returns SourceType followed by the ResultType of each action whose Index is below
        /// forActionIndex, or of every action when no index is given. For example, with actions at
        /// indexes 1, 2 and 3 and forActionIndex 3, it returns [SourceType, R1, R2]. The order
        /// follows the Actions list, not the Index values.
        /// </summary>
        public Type[] GetActionSources(int? forActionIndex = null) {
            List<Type> resval = new List<Type> { SourceType };
            resval.AddRange((from a in forActionIndex.HasValue ? Actions.Where(a => a.Index < forActionIndex) : Actions select a.ResultType).ToList());
            return resval.ToArray();
        }
        /// <summary>
        /// Runtime counterpart of GetActionSources: the given source first, then each qualifying
        /// action's ResultObject, in Actions order.
        /// </summary>
        public object[] GetRunTimeSources(object automationSource, int? forActionIndex = null) {
            List<object> resval = new List<object> { automationSource };
            resval.AddRange((from a in forActionIndex.HasValue ? Actions.Where(a => a.Index < forActionIndex) : Actions select a.ResultObject).ToList());
            return resval.ToArray();
        }
        /// <summary>
        /// True if any enabled validity, either on the automation or on an enabled action, has the
        /// Warn failure action. Disabled actions are skipped together with all their validities.
        /// </summary>
        public bool HasWarningValidities() {
            bool resval = false;
            Validities.Where(v => v.Enabled).ToList().ForEach(validity => {
                if (validity.FailureAction == AutomationValidityFailureAction.Warn)
                    resval = true;
            });
            Actions.Where(a => a.Enabled).SelectMany(a => a.Validities).Where(v => v.Enabled).ToList().ForEach(validity => {
                if (validity.FailureAction == AutomationValidityFailureAction.Warn)
                    resval = true;
            });
            return resval;
        }

        /// <summary>
        /// Writes UTF-8 with four-space indentation. The serializer is built for the runtime type,
        /// so properties of a derived automation are included.
        /// </summary>
        public virtual void SaveToXmlFile(string filename) {
            using (var writer = new XmlTextWriter(filename, Encoding.UTF8)) {
                writer.Formatting = System.Xml.Formatting.Indented;
                writer.Indentation = 4;
                try {
                    var serializer = new XmlSerializer(GetType());
                    serializer.Serialize(writer, this);
                } finally {
                    writer.Close();
                }

            }
        }
        /// <summary>
        /// The encoding emits no byte-order mark, so the returned string does not start with a BOM
        /// character. The inner writer is disposed before the stream is read, which flushes all
        /// output into it.
        /// </summary>
        public virtual string SaveToXml() {
            var settings = new XmlWriterSettings {
                Indent = true,
                IndentChars = "    ",
                Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)
            };

            using (var ms = new MemoryStream()) {
                using (var writer = XmlWriter.Create(ms, settings)) {
                    var serializer = new XmlSerializer(GetType());
                    serializer.Serialize(writer, this);
                }

                return new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)
                    .GetString(ms.ToArray());
            }
        }
        public virtual void LoadFromXml(string xml, string filename) {
            LoadFromXmlText(xml, filename);
        }
        /// <summary>
        /// Does nothing without a path. When the file is missing, it falls back to the XML held by
        /// AutomationStore under Filename, and loads nothing if the store returns null.
        /// </summary>
        public virtual void LoadFromXmlFile() {
            if (string.IsNullOrEmpty(FullFilenameAndPath))
                return;
            if (!File.Exists(FullFilenameAndPath)) {
                var xml = AutomationStore.GetXml(Filename);
                if (xml != null)
                    LoadFromXmlText(xml, Filename);
            } else {
                LoadFromXmlFile(FullFilenameAndPath);
            }
        }
        /// <summary>
        /// A missing file is ignored silently and leaves the current state unchanged.
        /// </summary>
        public virtual void LoadFromXmlFile(string filename) {
            if (!File.Exists(filename))
                return;
            LoadFromXmlText(File.ReadAllText(filename), filename);
        }
        /// <summary>
        /// Deserializes into a temporary instance and copies every public read/write property onto
        /// this one, so existing references to this object see the loaded definition. The copies go
        /// through the setters, so their side effects run, such as clearing caches. XmlIgnore
        /// properties are copied too and take the fresh instance's defaults, for example Session
        /// becomes null.
        /// </summary>
        private void LoadFromXmlText(string xml, string filename) {
            IsLoading = true;
            try {
                var serializer = new XmlSerializer(GetType());
                Automation automation;
                using (var reader = new StringReader(xml))
                    automation = (Automation)serializer.Deserialize(reader);
                foreach (PropertyInfo property in GetType().GetProperties()) {
                    if (property.CanRead && property.CanWrite) {
                        var value = property.GetValue(automation);
                        property.SetValue(this, value);
                    }
                }
                // Only a successful load records the XML that CreateRunCopy reuses.
                _definitionXml = xml;

            } catch (Exception ex) {
                Filename = Path.GetFileName(filename);
                Name = AutomationText.Error;
                Description = ex.Message;
                if (ex.InnerException is not null)
                    Description += Environment.NewLine + ex.InnerException.Message;
            }
            // These steps run after success and after failure alike, so path, Filename, a default
            // Index and parent links are always set up.
            FullFilenameAndPath = filename;
            Filename = AutomationStore.GetFilename(filename);
            if (!Index.HasValue)
                Index = AutomationHelper.AUTOMATION_DEFAULT_INDEX;
            RestoreParents();
            IsLoading = false;
        }

        /// <summary>
        /// The first caller switches _inRun from 0 to 1 and gets this instance. A caller arriving
        /// while it is in use gets an idle pooled copy, or a newly built one. Each acquired
        /// instance must be passed to ReleaseRunInstance.
        /// </summary>
        public Automation AcquireRunInstance() {
            if (Interlocked.CompareExchange(ref _inRun, 1, 0) == 0)
                return this;
            return _freeRunCopies.TryTake(out var copy) ? copy : CreateRunCopy();
        }
        /// <summary>
        /// Clears the session of the returned instance. For this instance it only resets the in-run
        /// flag. Copies go back into the pool only if they were made from this automation; any
        /// other instance is dropped.
        /// </summary>
        public void ReleaseRunInstance(Automation instance) {
            if (instance is null)
                return;
            instance.Session = null;
            if (ReferenceEquals(instance, this)) {
                Interlocked.Exchange(ref _inRun, 0);
                return;
            }
            if (ReferenceEquals(instance._copyOf, this))
                _freeRunCopies.Add(instance);
        }
        /// <summary>
        /// Idle run copies, safe to take and add from several threads.
        /// </summary>
        private readonly ConcurrentBag<Automation> _freeRunCopies = new();
        /// <summary>
        /// Builds a run copy from the stored definition XML, or from the current state when none
        /// was loaded. The copy is loaded with the same path and remembers its origin through
        /// _copyOf.
        /// </summary>
        private Automation CreateRunCopy() {
            string xml = _definitionXml;
            if (xml is null) {
                using var stringWriter = new StringWriter();
                var serializer = new XmlSerializer(GetType());
                serializer.Serialize(stringWriter, this);
                xml = stringWriter.ToString();
            }
            var copy = (Automation)Activator.CreateInstance(GetType());
            copy.LoadFromXmlText(xml, FullFilenameAndPath);
            copy._copyOf = this;
            return copy;
        }
        /// <summary>
        /// A session is created only when none is assigned yet, for example a sub-automation may
        /// already have one. The runtime source is then rebound to that session.
        /// </summary>
        private void ExtractSessionFromSource() {
            if (Session is null)
                CreateSessionFromSource();
            RuntimeSource = GetRunRecord(RuntimeSource);
        }
        public object GetRunRecord(object record) {
            // RULE: BO Automation in Background Tasks no session ر --
            if (!IsUISession && Session is not null && record is BaseDBItem dbRecord && dbRecord.Session != Session) {
                if (dbRecord.IsNew(null))
                    return record;
                return (Session.GetObjectByKey(dbRecord.GetType(), dbRecord.RecordId)) ?? record;
            }
            // RULE: BO Automation in Background Tasks no session ر ^--
            return record;
        }
        /// <summary>
        /// Finds the session that the run should use from the source object. A list source is
        /// represented by its first item, and an aggregated DataRow by the first of its
        /// SourceItems. The first public property typed as an XPO Session or a subclass supplies
        /// the session. UI placements share that DBItemSession so their changes stay visible to the
        /// UI, while other placements, or sources without a DBItemSession, get a new one.
        /// </summary>
        private void CreateSessionFromSource() {
            object obj = RuntimeSource;

            // RULE: DXAggregationWithData -v-
            if (obj is IEnumerable aggregateList) {
                obj = aggregateList.Cast<object>().FirstOrDefault();
            }
            if (obj is DataRow row) {
                if (row.Table.Columns.Contains("SourceItems") && row["SourceItems"] is IEnumerable sourceItemsList)
                    obj = sourceItemsList.Cast<object>().FirstOrDefault() ?? obj;
            }
            // RULE: DXAggregationWithData -^-

            var sessionProperty = obj.GetType().GetProperties().FirstOrDefault(p => p.PropertyType.Equals(typeof(DevExpress.Xpo.Session)) || p.PropertyType.IsSubclassOf(typeof(DevExpress.Xpo.Session)));
            if (sessionProperty is null) {
                Session = new DBItemSession();
                return;
            }
            if (sessionProperty.GetValue(obj) is not DBItemSession session) {
                Session = new DBItemSession();
                return;
            }
            Session = IsUISession ? session : new();
        }
        /// <summary>
        /// Sub-automations keep their assigned Session across a reset. Every reset starts a new
        /// Result.
        /// </summary>
        public override void Reset() {
            base.Reset();
            if (!IsSubAutomation)
                Session = null;
            Result = new();
        }
        /// <summary>
        /// Runs one source without cancellation, progress, grid log or user interaction. User
        /// inputs are hidden so they take their defaults. It returns early when variables or
        /// validities fail, and unlike the batch path it neither saves changes itself nor raises
        /// Completed.
        /// </summary>
        public async Task ExecuteSingle(object source, string eventParameter = null) {
            RuntimeEventParameter = eventParameter;
            CancellationToken = null;
            ProgressBarUpdateDelegate = null;
            GridLogDelegate = null;
            UserInteractionDelegate = null;
            RestoreParents();
            Reset();
            SetUserInputDefaults();
            if (!EvaluateAutomationVariablesAndValidities())
                return;
            await Execute(source);
        }
        /// <summary>
        /// Hiding every user parameter makes SetUserParameterValues fall back to the default values
        /// wherever the runtime value is null.
        /// </summary>
        private void SetUserInputDefaults() {
            List<Framework.Entities.UserParameter> defaults = Variables
                .Where(v => v.Enabled && v.Type == AutomationInputType.UserInput)
                .Select(v => {
                    UserParameter userParameter = v.GetUserParameter();
                    userParameter.Visible = false; // RULE: automation with user input does not show user variables popup when run from toolbar button
                    return userParameter;
                })
                .ToList();

            if (defaults.Any()) SetUserParameterValues(defaults);

        }
        /// <summary>
        /// Cancellation is rethrown after the run is finished. Any other exception is logged as a
        /// failure, the run's session changes are discarded, and the exception is not rethrown.
        /// _runFinished makes sure FinishRun runs only once on every path.
        /// </summary>
        public async Task Execute(List<object> sources, OperationContext context, string groupInfo = "") {
            _runFinished = false;
            try {
                await ExecuteRun(sources, context, groupInfo);
            } catch (OperationCanceledException) {
                if (!_runFinished)
                    FinishRun();
                throw;
            } catch (Exception ex) {
                Result.Fail();
                LogGroupInfo = groupInfo;
                RaiseReportProgress(new AutomationProgressEventArgs(ex, ex.Message, this));
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, AutomationText.Automation_Failure, this));
                DiscardRunChanges();
            } finally {
                if (!_runFinished)
                    FinishRun();
            }
        }
        private async Task ExecuteRun(List<object> sources, OperationContext context, string groupInfo) {
            CancellationToken = context.CancellationToken;
            ProgressBarUpdateDelegate = context.ProgressBarUpdate;
            GridLogDelegate = context.LogUpdate;
            UserInteractionDelegate = context.UserInteraction;
            RestoreParents();
            Reset();
            RunState.IsBatchRun = true;
            LogGroupInfo = groupInfo;
            // From here on, the loop and the progress total use the list returned by
            // AggregateSources instead of the caller's list.
            sources = Aggregation.AggregateSources(sources);
            // The handler is registered before user parameters are requested, so the messages from
            // SetUserParameterValues reach the grid log.
            RegisterAutomationEvents();
            await RequestUserParameters();
            // A failed evaluation ends the run here. The failure message is logged only when the
            // result is a failure, not when it is just stopped.
            if (!EvaluateAutomationVariablesAndValidities()) {
                if (Result.IsFailure)
                    RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, AutomationText.Automation_Failure, this));
                FinishRun();
                return;
            }
            int currentSource = 0;
            int failedSources = 0;
            // A null list is reported like an empty one, and the loop below then runs over an
            // empty list.
            if (sources is null || sources.Count == 0)
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Information, AutomationText.Automation_NoSources, this));
            foreach (var source in sources ?? new List<object>()) {
                string groupLabelName = AutomationHelper.GetLogName(source);
                // Aggregated sources are labelled with their group-by values instead of a record
                // name.
                if (Aggregation.Items.Any())
                    groupLabelName = AutomationText.AggregationResult + " " + string.Join(", ", GetCurrentAggregationValues(source));
                // Each source gets its own log group. For example, a groupInfo of "Batch" and a
                // second source named "Order 5" give "Batch|2. Order 5".
                LogGroupInfo = CombineLogGroups(groupInfo, $"{currentSource + 1}. {groupLabelName}");
                // Cancellation is checked both before and after each source, and either check ends
                // the run through FinishRun without saving.
                if (CancelExecution) {
                    FinishRun();
                    return;
                }
                currentSource++;
                if (ProgressBarUpdateDelegate is not null)
                    await ProgressBarUpdateDelegate(currentSource, sources.Count, AutomationText.AutomationSources, ProgressBarEnum.Master);
                await Execute(source);
                if (CancelExecution) {
                    FinishRun();
                    return;
                }
                // A failed source either stops the batch, or, with ContinueToNextSourceOnFailure,
                // has only its own changes rolled back before the loop moves on.
                if (Result.IsFailure) {
                    failedSources++;
                    if (!ContinueToNextSourceOnFailure) {
                        Result.Stop();
                        break;
                    }
                    DiscardRecordChanges(); // RULE: failed batch source does not taint the batch
                }
                else if (ContinueToNextSourceOnFailure && ShouldSaveResults) {
                    SaveRunChanges(); // RULE: save each success incrementally
                    if (Result.IsFailure) failedSources++;
                }
            }
            LogGroupInfo = groupInfo;
            // The final save also runs after failures. Any discard happens afterwards and only
            // without ContinueToNextSourceOnFailure.
            if (ShouldSaveResults)
                SaveRunChanges();
            if (failedSources is 0 && !Result.IsFailure) {
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Information, AutomationText.Automation_Success, this));
            } else {
                if (!ContinueToNextSourceOnFailure) DiscardRunChanges();
                else if (failedSources > 0) RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, string.Format(AutomationText.Automation_SourcesFailed, failedSources, sources.Count), this));
                if (!Result.IsFailure)
                    Result.Fail();
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Error, AutomationText.Automation_Failure, this));
            }
            // Collects the result objects of enabled actions that succeeded. Their state is
            // whatever the last executed source left behind.
            ResultObjects.AddRange(Actions.Where(a => a.Enabled && a.Result.Outcome == AutomationOutcome.Success).Select(a => a.ResultObject).ToList());
            FinishRun();
        }

        /// <summary>
        /// A save can be requested either by this automation's own setting or by a called
        /// automation that deferred its save to this root.
        /// </summary>
        private bool ShouldSaveResults => SaveResults || RunState.SaveRequestedByCalledAutomation;
        private void SaveRunChanges() {
            var root = RootAutomation;
            // A called automation inside a batch run never commits. It only asks the root to save,
            // and only when it succeeded.
            if (IsSubAutomation && !ReferenceEquals(root, this) && root.RunState.IsBatchRun) { // RULE: called automation never saves, run root defer
                if (!Result.IsFailure)
                    root.RunState.SaveRequestedByCalledAutomation = true;
                return;
            }
            CommitSessionChanges();
        }
        /// <summary>
        /// Session marks are taken only for top-level batch runs. The run mark is taken once, at
        /// the first source of a UI session. The per-record mark is renewed for every source when
        /// the batch continues past failures.
        /// </summary>
        private void NotePendingChanges() {
            if (!RunState.IsBatchRun || IsSubAutomation || Session is null)
                return;
            if (IsUISession && RunState.PendingBeforeRun is null)
                RunState.PendingBeforeRun = AutomationSessionMark.Take(Session);
            if (ContinueToNextSourceOnFailure)
                RunState.PendingBeforeRecord = AutomationSessionMark.Take(Session);
        }
        /// <summary>
        /// Rolls back only the current source's changes, back to the mark taken by
        /// NotePendingChanges.
        /// </summary>
        private void DiscardRecordChanges() {
            if (IsSubAutomation) return;
            DiscardChangesSince(RunState.PendingBeforeRecord);
        }
        /// <summary>
        /// A UI session is rolled back to the mark taken at the start of the run, so edits made
        /// before the run survive. A private session simply drops its whole save list.
        /// </summary>
        private void DiscardRunChanges() {
            if (IsSubAutomation || Session is null) return;
            if (IsUISession)
                DiscardChangesSince(RunState.PendingBeforeRun);
            else
                Session.ClearSaveList();
        }
        private void DiscardChangesSince(AutomationSessionMark mark) {
            // Nothing is rolled back without a mark. A failing rollback is reported instead of
            // thrown, so the caller's cleanup continues.
            if (Session is null || mark is null) return;
            try { mark.DiscardChangesSince(Session); }
            catch (Exception ex) { RaiseReportProgress(new AutomationProgressEventArgs(ex, ex.Message, this)); }
        }
        private bool _runFinished = false;
        /// <summary>
        /// Raises Completed and then unsubscribes the progress handler.
        /// </summary>
        private void FinishRun() {
            _runFinished = true;
            RaiseCompleted();
            RegisterAutomationEvents(false);
        }

        /// <summary>
        /// Only DataRow sources have group values. For example, a GroupBy item with PropertyName
        /// "Customer" and alias "C" over a row value of 42 gives "Customer: 42", and DBNull gives
        /// "Customer: ".
        /// </summary>
        private string GetCurrentAggregationValues(object source) {
            if (source is not DataRow row)
                return "";
            var resultParts = Aggregation.Items
                .Where(i => i.Type == AutomationAggregationType.GroupBy && !string.IsNullOrEmpty(i.Alias) && row.Table.Columns.Contains(i.Alias))
                .Select(i => $"{i.PropertyName}: {(row[i.Alias] == DBNull.Value ? null : row[i.Alias])}")
                .ToList();
            return string.Join(", ", resultParts);
        }
        public List<ObjectProperty> GetUnaggregatedSourceProperties() {
            // An automation fed by an aggregating automation reports that automation's raw source
            // properties, recursively. When the source cannot be loaded, the list is empty.
            if (ReceivesAggregation)
                return GetAggregationSource()?.GetUnaggregatedSourceProperties() ?? new List<ObjectProperty>();
            DataTable tableFilter = null;
            // With a dataset source and a named table, the properties are limited to that table's
            // columns.
            if (DatasetSource is not null && !string.IsNullOrEmpty(DatasetTable))
                tableFilter = DatasetSource.Tables.Cast<DataTable>().FirstOrDefault(t => t.TableName == DatasetTable);
            return AutomationHelper.GetObjectProperties(SourceType, tableFilter);
        }
        public DataTable GetUnaggregatedSourceTable() {
            if (ReceivesAggregation)
                return GetAggregationSource()?.GetUnaggregatedSourceTable();
            var table = GetSourceDataTableName();
            if (!string.IsNullOrEmpty(table))
                return GetSourceDataSet()?.Tables[table];
            return null;
        }
        public DataTable GetAggregationTable() {
            // Without its own aggregation items, the table shape comes from the aggregating
            // source. It is null when there is none.
            if (!Aggregation.Items.Any())
                return GetAggregationSource()?.Aggregation.CreateTable();
            return Aggregation.CreateTable();
        }
        public Automation GetAggregationSource() {
            if (!ReceivesAggregation)
                return null;
            // Loaded once and cached until AggregationAutomation changes.
            return _aggregationSource ??= AutomationHelper.LoadAggregatingAutomation(AggregationAutomation);
        }

        // RULE: Register / Deregister Automation events --v--
        private void RegisterAutomationEvents(bool register = true) {
            // Removing before adding means that registering twice still leaves a single
            // subscription.
            ReportProgress -= Automation_ReportProgress;
            if (register)
                ReportProgress += Automation_ReportProgress;
        }
        private void Automation_ReportProgress(object sender, AutomationProgressEventArgs e) {
            OperationLogMessage logMessage = null;
            // The label is the text of the resource named after the sender's type plus the
            // sender's log text. An action with its own group label gets no inline label, because
            // the label already appears in the group path.
            var logLabel = ((e.Sender is null ? null : AutomationText.ResourceManager.GetString(e.Sender.GetType().Name)) + " " + e.Sender?.LogDisplayText).Trim();
            if (e.Sender is AutomationAction action && !string.IsNullOrEmpty(action.LogGroupLabel))
                logLabel = string.Empty;
            // An error without text is logged with the generic failure message.
            var logMessageText = string.IsNullOrWhiteSpace(e.Message) && e.Type == NotificationType.Error ? AutomationText.Automation_Failure : e.Message;

            if (e.Exception is null)
                logMessage = new OperationLogMessage(e.Type, (logLabel + " " + logMessageText).Trim());
            else {
                logMessage = new OperationLogMessage(e.Type, e.Exception);
                // For exceptions, the message text is the label when there is one, otherwise the
                // progress message.
                logMessage.Message = string.IsNullOrEmpty(logLabel) ? logMessageText : logLabel;
            }

            GridLogDelegate?.Invoke(logMessage, GetLogGroupInfo(e.Sender));
        }
        /// <summary>
        /// Walks up from the sender to this automation and collects each action's group label,
        /// outermost first, including the sender's own. For example, the labels "Loop" and then
        /// "Send" under a LogGroupInfo of "1. Order 5" give "1. Order 5|Loop|Send".
        /// </summary>
        public string GetLogGroupInfo(AutomationBase sender) {
            var groups = new List<string>();
            AutomationBase trace = sender;
            while (trace != null && !ReferenceEquals(trace, this)) {
                if (trace is AutomationAction action && !string.IsNullOrEmpty(action.LogGroupLabel))
                    groups.Insert(0, action.LogGroupLabel);
                trace = trace.Parent;
            }
            return CombineLogGroups(LogGroupInfo, groups.ToArray());
        }
        /// <summary>
        /// Joins with "|" and skips blank parts. A "|" inside a group is replaced by "/", while
        /// groupInfo is only trimmed. For example, ("A", " B|C ", "") gives "A|B/C".
        /// </summary>
        public static string CombineLogGroups(string groupInfo, params string[] groups) {
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(groupInfo))
                parts.Add(groupInfo.Trim());
            parts.AddRange(groups.Where(g => !string.IsNullOrWhiteSpace(g)).Select(g => g.Replace('|', '/').Trim()));
            return string.Join("|", parts);
        }
        // RULE: Register / Deregister Automation events --^--

        public void RaiseCompleted() {
            Completed?.Invoke(this, new EventArgs());
        }
        public event EventHandler Completed;

        public async Task RequestUserParameters() {
            // Nothing is asked when values were already assigned or no interaction handler exists.
            if (UserParametersAssigned || UserInteractionDelegate is null)
                return;
            var userParameterEventArgs = GetUserParameterAutomationUserInteractionEventArgs();
            if (userParameterEventArgs != null) {
                // When every parameter is hidden, the defaults are applied without prompting the
                // user.
                if (userParameterEventArgs.AutomationUserBaseArgs is AutomationUserParametersArgs args4Check
                    && args4Check.UserParameters.All(p => !p.Visible)) {
                    SetUserParameterValues(((AutomationUserParametersArgs)userParameterEventArgs.AutomationUserBaseArgs).UserParameters);
                    return;
                }
                // The handler fills the same argument object, so the values are read back from it
                // after the await.
                await UserInteractionDelegate?.Invoke(this, userParameterEventArgs);
                var args = userParameterEventArgs.AutomationUserBaseArgs as AutomationUserParametersArgs;
                SetUserParameterValues(args.UserParameters);
            }
        }

        /// <summary>
        /// Returns null when no enabled user-input variable exists. Otherwise it wraps one
        /// parameter per such variable.
        /// </summary>
        public AutomationUserInteractionEventArgs GetUserParameterAutomationUserInteractionEventArgs() {
            AutomationUserInteractionEventArgs resval = null;
            List<UserParameter> userParameters = Variables
                .Where(v => v.Enabled && v.Type == AutomationInputType.UserInput)
                .Select(v => v.GetUserParameter()).ToList();
            if (userParameters.Any()) {
                AutomationUserParametersArgs userParametersArgs = new AutomationUserParametersArgs();
                userParametersArgs.Caption = AutomationText.Automation_UserParameters;
                userParametersArgs.UserParameters = userParameters;
                resval = new AutomationUserInteractionEventArgs(AutomationUserInteractionType.UserParameters);
                resval.AutomationUserBaseArgs = userParametersArgs;
            }
            return resval;
        }
        /// <summary>
        /// Matches parameters to enabled variables by name and ignores names without a match. A
        /// collection holding exactly one element is unwrapped, so ["X"] becomes "X", while a
        /// string or a two-element list is kept as it is. Hidden parameters fall back to their
        /// defaults for null values. An operator that cannot be mapped falls back to the variable's
        /// default operator. Each assignment is logged.
        /// </summary>
        public void SetUserParameterValues(List<UserParameter> userParameters) {
            userParameters.ForEach(userParameter => {
                var variable = Variables.FirstOrDefault(v => v.Enabled && v.Name == userParameter.Name);
                if (variable is not null) {
                    object value = null;
                    if (userParameter.RuntimeValue is IEnumerable enumerable && userParameter.RuntimeValue is not string && enumerable.Cast<object>().Count() == 1)
                        value = enumerable.Cast<object>().FirstOrDefault();
                    else
                        value = userParameter.RuntimeValue;
                    object valueTo = userParameter.RuntimeValueTo;
                    if (!userParameter.Visible) {
                        if (value is null) value = userParameter.ActualDefaultValueFrom; // RULE: If Input is not visible use default value if empty
                        if (valueTo is null) valueTo = userParameter.ActualDefaultValueTo; // RULE: If Input is not visible use default value if empty
                    }
                    variable.Value = value;
                    variable.ValueTo = valueTo;
                    variable.SelectedOperator = AutomationVariable.FromLegacyOperator(userParameter.RuntimeOperator) ?? variable.DefaultOperator;
                    RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Information, string.Format(AutomationText.Automation_UserSetVariableValue, variable.Name, variable.Value?.ToString()), variable));
                }
            });
        }
        private bool EvaluateAutomationVariablesAndValidities() {
            // A variable that fails to evaluate stops the run without evaluating validities.
            if (!EvaluateAllVariables(null, null)) {
                Result.Stop();
                return false;
            }
            EvaluateValidities(null);
            // The run may continue only when the combined result is exactly Success, so a warning
            // or skip outcome also returns false.
            Result.Outcome = GetResultSuccess().Outcome;
            return Result.Outcome == AutomationOutcome.Success;
        }
        private async Task Execute(object source) {
            // A null source is skipped rather than failed, so it does not count as a failed source
            // in a batch.
            if (source is null) {
                Result.Skip();
                RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, AutomationText.Automation_EmptySourceSkipped, this));
                return;
            }
            RuntimeSource = source;
            // The session must be bound before NotePendingChanges, because the marks are taken on
            // that session.
            ExtractSessionFromSource();
            NotePendingChanges();
            IsRunning = true;
            try {
                // The result starts as a success, and the actions or an exception can turn it into
                // a failure. Exceptions are logged, not rethrown.
                Result.Succeed();
                await ExecuteActions();
            } catch (Exception ex) {
                Result.Fail();
                RaiseReportProgress(new AutomationProgressEventArgs(ex, ex.Message, this));
            } finally {
                IsRunning = false;
            }
        }

        protected override bool EvaluateAllVariables(object source, object result) {
            // For an OnPropertyChange event, the variable chosen by EventParameterVariable takes
            // the raw RuntimeEventParameter as its value. Only the other enabled variables are
            // evaluated. Without such a variable, the base evaluation runs unchanged.
            var eventParameterVariable = Placement == AutomationPlacement.Event && Event == AutomationEvent.OnPropertyChange
                ? Variables.FirstOrDefault(v => v.Enabled && v.Guid == EventParameterVariable)
                : null;
            if (eventParameterVariable is null)
                return base.EvaluateAllVariables(source, result);
            eventParameterVariable.Value = RuntimeEventParameter;
            RaiseReportProgress(new AutomationProgressEventArgs(NotificationType.Debug, "= " + RuntimeEventParameter, eventParameterVariable));
            return EvaluateVariables(Variables.Where(v => v.Enabled && v != eventParameterVariable), source, result);
        }
        /// <summary>
        /// Collects value assignments from the direct actions only, in Actions order.
        /// </summary>
        public List<AutomationValueAssignment> GetChildValueAssignments() {
            var resval = new List<AutomationValueAssignment>();
            Actions.ForEach(action => resval.AddRange(action.ValueAssignments));
            return resval;
        }
        public override Automation GetAutomation() {
            return this;
        }
        public override string GetSourceDataTableName() {
            return DatasetTable;
        }
        public override DataSet GetSourceDataSet() {
            return DatasetSource;
        }
        public override string ToString() {
            return LocalizedName;
        }
    }
}
