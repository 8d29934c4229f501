/*
 * Provides the shared behaviour of items in an automation tree. Each item holds its Parent, and
 * lookups such as GetAutomation, GetVariables and GetActions walk up that chain. Setters raise
 * PropertyChanged so bound views refresh, and a UI request from any item is routed to the
 * RequestUIAction event of the owning automation. The three Get...BasedOnAutomationInputType
 * methods turn an input selector into bindable properties, a type or a runtime value. They look up
 * earlier actions by ActionGuid and variables by VariableGuid, or evaluate expressions, scripts or
 * SQL. Per-run data such as the user's answer lives in RunState, which ResetRunState replaces
 * between runs.
 */
using DevExpress.Data;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.BatchOperations;
using Framework.XPO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using static Framework.Localization.Messages.Automation;

namespace Framework.Automations
{
    public class AutomationBase : INotifyPropertyChanged
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        protected string _iconUri;
        private bool _enabled = true;
        private int? _index;
        private string _name = string.Empty;

        #region Interface implementations
        public event EventHandler<AutomationProgressEventArgs> ReportProgress;
        public event EventHandler<UIActionEventArgs> RequestUIAction;
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual string _nameNew { get; set; } // shows next available name like Action1, Action2 in the structure tree
        #endregion

        #region Properties
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                RaisePropertyChanged(nameof(Enabled));
            }
        }

        public virtual string IconUri
        {
            get => _iconUri;
            set
            {
                _iconUri = value;
                RaisePropertyChanged(nameof(IconUri));
            }
        }

        public virtual int? Index
        {
            get => _index;
            set
            {
                _index = value;
                RaisePropertyChanged(nameof(Index));
                // IndexBasedOnParent is derived from Index, so it is notified as well; the
                // IndexBasedOnParent values of child items are not notified here.
                RaisePropertyChanged(nameof(IndexBasedOnParent));
            }
        }

        /// <summary>
        /// Builds a dotted path from the chain of action ancestors. With a grandparent action at
        /// Index 1, a parent action at 2 and this item at 3, the result is "1.2.3". An item
        /// directly under a non-action parent yields just "3", and a null Index contributes an
        /// empty segment.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string IndexBasedOnParent
        {
            get
            {
                string count = "";
                if (this.Parent is AutomationAction)
                    count += ((AutomationAction)this.Parent).IndexBasedOnParent + ".";
                count += $"{this.Index}";
                return count;
            }
        }

        public virtual string Name
        {
            // A null or empty stored name falls back to _nameNew, so assigning an empty string
            // brings back the generated placeholder name.
            get => !string.IsNullOrEmpty(_name)
                ? _name
                : _nameNew;

            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        [JsonIgnore, XmlIgnore]
        public virtual string LocalizedName => Name; // Used when Name is a localization key

        [JsonIgnore, XmlIgnore]
        public virtual string DisplayText => string.Empty;
        
        [JsonIgnore, XmlIgnore]
        public virtual string LogDisplayText => DisplayText;

        [JsonIgnore, XmlIgnore]
        public virtual IReadOnlyList<AutomationInputType> SupportedInputTypes => Array.Empty<AutomationInputType>();

        /// <summary>
        /// Reads and writes go through RunState, so the answer is lost whenever ResetRunState swaps
        /// in a fresh state object.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public UIActionResult UserAnswer
        {
            get => RunState.UserAnswer;
            set => RunState.UserAnswer = value;
        }
        internal void ResetRunState() => RunState = new AutomationItemRunState();
        #endregion

        #region Optional Properties
        [JsonIgnore, XmlIgnore]
        public UserInteractionDelegate UserInteractionDelegate { get; set; }

        [JsonIgnore, XmlIgnore]
        public string ExternalLibrariesPath => AutomationHelper.GetExternalLibrariesPath();

        [JsonIgnore, XmlIgnore]
        public virtual Guid ActionGuid { get; set; }

        [JsonIgnore, XmlIgnore]
        public virtual string Expression { get; set; }

        [JsonIgnore, XmlIgnore]
        public virtual Guid VariableGuid { get; set; }

        [JsonIgnore, XmlIgnore]
        public virtual string Script { get; set; }

        [JsonIgnore, XmlIgnore]
        public virtual string FieldName { get; set; }

        [JsonIgnore, XmlIgnore]
        public virtual string SqlQuery { get; set; }

        /// <summary>
        /// Holds per-run data; the private setter leaves ResetRunState as the only place in this
        /// class that replaces it.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        internal AutomationItemRunState RunState { get; private set; } = new AutomationItemRunState();
        #endregion

        #region Navigation Properties
        [JsonIgnore, XmlIgnore]
        public AutomationUpperBase Parent { get; set; }
        #endregion

        #region Ctors
        public AutomationBase() : base()
        {
        }

        public AutomationBase(AutomationUpperBase parent) : this()
        {
            Parent = parent;
        }

        /// <summary>
        /// The name is assigned through the Name setter, which also raises PropertyChanged.
        /// </summary>
        public AutomationBase(AutomationUpperBase parent, string name) : this(parent)
        {
            this.Name = name;
        }
        #endregion

        #region INotifyPropertyChanged Methods
        public void RaisePropertyChanged(string propertyName)
        {
            // Exceptions from subscribers are swallowed, so a failing handler does not break the
            // setter that raised the notification, though handlers after it in the invocation list
            // are skipped.
            try { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
            catch { }
        }
        #endregion

        #region Event Methods
        public void RaiseReportProgress(AutomationProgressEventArgs e) => ReportProgress?.Invoke(this, e);

        /// <summary>
        /// Wraps the type and parameters in event args and returns only the Result left on them,
        /// which is Yes when nobody handles the request.
        /// </summary>
        public UIActionResult? RaiseRequestUIAction(AutomationBase sender, UIActionType type, params object[] parameters)
        {
            return RaiseRequestUIAction(sender, new UIActionEventArgs(type, parameters)).Result;
        }

        /// <summary>
        /// Requests are raised on the owning automation's event, not on this item's, so a UI layer
        /// subscribes once at the root. With no subscriber the answer is Yes, so runs without a UI
        /// continue. The same args object is returned so callers can read the Result the handler
        /// set.
        /// </summary>
        public UIActionEventArgs RaiseRequestUIAction(AutomationBase sender, UIActionEventArgs args)
        {
            var automation = GetAutomation();
            if (automation.RequestUIAction == null)
            {
                args.Result = UIActionResult.Yes;
            }
            else
            {
                automation.RequestUIAction(sender, args);
            }
            return args;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lists the properties an input of the given type can bind to. It returns an empty list
        /// when no automation is reachable, when the input type is null, or for input types other
        /// than the three handled here; targetProperty and selectId are not used.
        /// </summary>
        public List<ObjectProperty> GetPropertiesBasedOnAutomationInputType(
            AutomationInputType? automationInputType,
            XPMemberInfo targetProperty = null,
            int? selectId = null,
            DataTable sourceDataTable = null)
        {
            List<ObjectProperty> resval = new List<ObjectProperty>();
            var automation = GetAutomation();
            if (automation == null)
                return resval;

            if (automationInputType.HasValue)
            {
                switch (automationInputType.Value)
                {
                    case AutomationInputType.AutomationSource:
                        resval.AddRange(automation.SourceProperties);
                        break;

                    case AutomationInputType.ActionResult:
                        // The referenced action is searched only among the actions visible to this
                        // item (see GetActions), so an action that comes later or sits in another
                        // branch leaves sourceAction null.
                        var sourceAction = GetActions().FirstOrDefault(a => a.Guid == ActionGuid);
                        
                        // A supplied table wins; otherwise the action's record table is used only
                        // when AutomationHelper.IsDataRowType says its result type is a data row.
                        var localDataTable = sourceDataTable ?? (AutomationHelper.IsDataRowType(sourceAction?.ResultType)
                            ? sourceAction.GetRecordDataTable()
                            : null);

                        resval.AddRange(AutomationHelper.GetObjectProperties(sourceAction?.ResultType, localDataTable));
                        break;

                    case AutomationInputType.ActionSource:
                        var sourceAction2 = GetActions().FirstOrDefault(a => a.Guid == ActionGuid);
                        // When the action or its source type is missing, a supplied table still
                        // describes the shape and is treated as a DataSet; with neither, a null
                        // type is passed on.
                        resval.AddRange(AutomationHelper.GetObjectProperties(sourceAction2?.Source?.Type ?? (sourceDataTable == null ? null : typeof(DataSet) ), sourceDataTable));
                        break;
                }
            }

            return resval;
        }

        /// <summary>
        /// Resolves the type an input will produce. It returns null when no automation is
        /// reachable, when the input type is null or not listed here, or when the referenced action
        /// or variable is missing.
        /// </summary>
        public virtual Type GetTypeBasedOnAutomationInputType(
            AutomationInputType? automationInputType,
            XPMemberInfo targetProperty = null,
            int? selectId = null)
        {
            Type resVal = null;
            var automation = GetAutomation();
            if (automation == null)
                return resVal;

            if (automationInputType.HasValue)
            {
                switch (automationInputType.Value)
                {
                    case AutomationInputType.AutomationSource:
                        resVal = automation.SourceType;
                        // A source with aggregation items is exposed as a DataSet rather than its
                        // plain source type, matching the ValueType chosen at run time in
                        // GetValueBasedOnAutomationInputType.
                        if(automation.Aggregation.Items.Any())
                            resVal = typeof(DataSet);
                        break;

                    case AutomationInputType.ActionResult:
                        resVal = GetActions().FirstOrDefault(a => a.Guid == ActionGuid)?.ResultType;
                        break;

                    case AutomationInputType.Variable:
                        var variable = GetAutomation().GetVariable(VariableGuid);
                        if (variable == null)
                        {
                            return resVal;
                        }
                        resVal = variable.GetActualType();
                        break;

                    case AutomationInputType.CustomScript:
                        // A script's return type is known only after it runs, so object is
                        // reported.
                        resVal = typeof(object);
                        break;

                    case AutomationInputType.Select:
                        resVal = targetProperty?.MemberType;
                        break;

                    case AutomationInputType.ActionSource:
                        resVal = GetActions().FirstOrDefault(a => a.Guid == ActionGuid)?.Source?.Type;
                        break;
                }
            }

            return resVal;
        }

        /// <summary>
        /// Produces the runtime value for an input type, filling Value and, where known, ValueType,
        /// ApplyAt and FromUpperBase. Failures are reported through ErrorMessage instead of an
        /// exception, and a null input type returns an empty result.
        /// </summary>
        public virtual AutomationInputTypeValue GetValueBasedOnAutomationInputType(
                AutomationInputType? automationInputType,
                object targetProperty = null,
                int? selectId = null,
                object source = null,
                object result = null)
        {
            AutomationInputTypeValue resval = new AutomationInputTypeValue();

            Automation automation = GetAutomation();

            if (automationInputType.HasValue)
            {
                switch (automationInputType.Value)
                {
                    case AutomationInputType.AutomationSource:
                        resval.Value = automation.RuntimeSource;
                        resval.ValueType = automation.Aggregation.Items.Any()
                            ? typeof(DataSet)
                            : automation.SourceType;
                        resval.ApplyAt = automation.DatasetTable;
                        break;

                    case AutomationInputType.ActionResult:
                        var sourceAction = GetActions().FirstOrDefault(a => a.Guid == ActionGuid);
                        if (sourceAction == null)
                        {
                            // A missing referenced action sets an error and leaves Value null.
                            resval.ErrorMessage = string.Format(Automation_ReferencedActionNotFound, ActionGuid);
                            break;
                        }
                        resval.Value = sourceAction.ResultObject; 
                        resval.ValueType = sourceAction?.ResultType;
                        resval.ApplyAt = sourceAction.DatasetTable;
                        resval.FromUpperBase = sourceAction;
                        break;

                    case AutomationInputType.SourceExpression:
                        // The expression is evaluated against the current source; the method group
                        // is passed, so the scoped and global variables are read only when the
                        // helper invokes it.
                        resval.Value = AutomationHelper.EvaluateExpression(source, Expression, GetVariablesAsKeyValuePairs);
                        break;

                    case AutomationInputType.ResultExpression:
                        // Same as SourceExpression, but evaluated against the result object
                        // instead of the source.
                        resval.Value = AutomationHelper.EvaluateExpression(result, Expression, GetVariablesAsKeyValuePairs);
                        break;

                    case AutomationInputType.Variable:
                        resval.Value = GetAutomation().GetVariableValue(VariableGuid.ToString());
                        break;

                    case AutomationInputType.CustomScript:
                        // A successful script supplies its return object as the value; a failed
                        // run passes the script's message on as ErrorMessage.
                        var scriptRunResult = AutomationHelper.ExecuteCustomScript(Script, automation.DevExpressVersion, ExternalLibrariesPath, AutomationHelper.GetScriptSource(source, automation), automation);
                        if (scriptRunResult.Success)
                        {
                            resval.Value = scriptRunResult.ReturnObject;
                        }
                        else
                        {
                            resval.ErrorMessage = scriptRunResult.Message;
                        }
                        break;

                    case AutomationInputType.Direct:
                        // Reads FieldName from the source. A dictionary key or DataRow column that
                        // is absent, or that holds DBNull, gives null. Any other object is read
                        // through a public property of that name, which gives null when the
                        // property is missing or the source is null.
                        if (source is IDictionary<string, object> dictionarySource)
                        {
                            resval.Value = dictionarySource.TryGetValue(FieldName, out var value) && value != DBNull.Value ? value : null;
                        }
                        else if (source is DataRow dataRow)
                        {
                            var rowValue = dataRow.Table.Columns.Contains(FieldName) ? dataRow[FieldName] : null;
                            resval.Value = rowValue == DBNull.Value ? null : rowValue;
                        }
                        else
                        {
                            resval.Value = source?.GetType().GetProperty(FieldName)?.GetValue(source);
                        }
                        break;

                    case AutomationInputType.Select:
                        // selectId is a key or an enum number. For a BaseDBItem subclass it loads
                        // the object with that key from the automation's XPO session. For an enum
                        // it converts the number, so selectId 2 gives the value 2 even if no
                        // member is defined for it.
                        Type propertyType = AutomationHelper.GetPropertyType(targetProperty);
                        if (propertyType != null && propertyType.IsSubclassOf(typeof(BaseDBItem)))
                        {
                            resval.Value = automation.Session.GetObjectByKey(propertyType, selectId);
                        }
                        else if (propertyType != null && propertyType.IsEnum)
                        {
                            resval.Value = Enum.ToObject(propertyType, selectId);
                        }
                        else
                        {
                            // Any other type, or a property whose type cannot be resolved,
                            // produces an error naming the type, or "-" when there is none.
                            resval.ErrorMessage = string.Format(Automation_SelectTypeNotSupported, propertyType?.Name ?? "-");
                        }
                        break;

                    case AutomationInputType.Source:
                        resval.Value = source;
                        break;

                    case AutomationInputType.UserInput:
                        // Only a variable itself holds user input; for any other item the value
                        // stays null and no error is set.
                        if (this is AutomationVariable variable)
                        {
                            resval.Value = variable.Value;
                        }
                        break;

                    case AutomationInputType.SqlScalarResult:
                        // The final flag tells the helper the query is scalar (true) rather than a
                        // select returning rows (false).
                        resval.Value = AutomationHelper.EvaluateSqlQueryResult(source, SqlQuery, GetVariables(), true);
                        break;

                    case AutomationInputType.SqlSelectResult:
                        resval.Value = AutomationHelper.EvaluateSqlQueryResult(source, SqlQuery, GetVariables(),false);
                        break;

                    case AutomationInputType.ActionSource:
                        var action = GetActions().FirstOrDefault(a => a.Guid == ActionGuid);
                        if (action == null)
                        {
                            resval.ErrorMessage = string.Format(Automation_ReferencedActionNotFound, ActionGuid);
                            break;
                        }
                        // Unlike ActionResult, the value type comes from the runtime object
                        // itself, so it is null when the source is null.
                        resval.Value = action.RuntimeSource;
                        resval.ValueType = resval.Value?.GetType();
                        resval.ApplyAt = action.Source.ApplyAt;
                        resval.FromUpperBase = action;
                        break;

                    default:
                        // Any input type without a case here is reported by its description
                        // instead of being silently ignored.
                        resval.ErrorMessage = string.Format(Automation_InputTypeNotSupported, automationInputType.Value.GetDescription());
                        break;
                }
            }

            return resval;
        }

        /// <summary>
        /// Climbs the Parent chain; with no Parent the result is null unless a derived class
        /// overrides this.
        /// </summary>
        public virtual Automation GetAutomation()
        {
            return Parent?.GetAutomation();
        }

        /// <summary>
        /// Collects the variables in scope, starting with the root automation's list and then
        /// adding each enclosing action's variables down to this item. For root variables X, action
        /// A with Y and its child A1 with Z, A1 gets [X, Y, Z], so sibling branches' variables stay
        /// out. A variable is excluded from its own list, and each call builds a new list.
        /// </summary>
        public List<AutomationVariable> GetVariables()
        {
            var resval = new List<AutomationVariable>();

            if (this is Automation)
            {
                resval.AddRange((this as Automation).Variables);
            }
            else
            {
                resval.AddRange(Parent.GetVariables());
            }

            if(this is AutomationVariable)
            {
                resval.Remove((AutomationVariable)this);
            }
            if(this is AutomationAction)
            {
                resval.AddRange((this as AutomationAction).Variables);
            }

            return resval;
        }
        /// <summary>
        /// Scoped variables come before the global ones; the list supplies DevExpress expression
        /// editors with parameter descriptions.
        /// </summary>
        public List<DevExpress.Data.Controls.ExpressionEditor.ParameterInfo> GetVariablesAsParameterInfos()
        {
            var resval = new List<ParameterInfo>();
            this.GetVariables().ForEach(variable => resval.Add(new ParameterInfo(variable)));

            resval.AddRange(GlobalVariables.GetParameterInfos());
            return resval;
        }

        /// <summary>
        /// Pairs are keyed by variable name and duplicates are not merged, so a scoped and a global
        /// variable with the same name both appear, scoped first.
        /// </summary>
        public List<KeyValuePair<string, object>> GetVariablesAsKeyValuePairs()
        {
            var resval = new List<KeyValuePair<string, object>>();
            this.GetVariables().ForEach(variable => resval.Add(new KeyValuePair<string, object>(variable.Name, variable.Value)));
            
            resval.AddRange(GlobalVariables.GetKeyValuePairs());
            return resval;
        }

        /// <summary>
        /// Lists the actions this item may reference. Example: root actions A(1) and B(2), with B
        /// holding B1(1) and B2(2); B2.GetActions() yields A, B and B1. Items that are not
        /// AutomationUpperBase containers defer to their parent, and directly under the root they
        /// get an empty list.
        /// </summary>
        public List<AutomationAction> GetActions(int? beforeIndex = null, bool isOrigin = true)
        {
            if (!(this is AutomationUpperBase))
            {
                if (this.Parent is Automation)
                {
                    return new List<AutomationAction>();
                }
                return Parent?.GetActions(null);
            }

            // A caller without an Index takes 9999 as the bound, which admits every action indexed
            // up to 9999.
            if (beforeIndex == null)
                beforeIndex = Index ?? 9999;
            var resval = new List<AutomationAction>();

            if (this is Automation)
            {
                // A comparison with a null Index is false, so actions without an Index are never
                // listed; the <= keeps the ancestor that sits at the bound itself.
                resval.AddRange((this as Automation).Actions.Where(a => a.Index <= beforeIndex));
            }
            else
            {
                // Going up, the origin passes its own bound, while each intermediate ancestor
                // passes its own Index so the level above is cut at that ancestor's position.
                resval.AddRange(Parent.GetActions(isOrigin? beforeIndex : Index, false));
            }

            if (this is AutomationAction aa)
            {
                if (isOrigin)
                {
                    // The origin was included by the <= at its own level and is removed here, so
                    // an action never lists itself.
                    resval.Remove(aa);
                }
                else
                {
                    // Only enclosing actions add their children, so nested actions in sibling
                    // branches stay out of scope.
                    resval.AddRange(aa.Actions.Where(a => a.Index <= beforeIndex));
                }
            }

            return resval;
        }
        #endregion
    }
}
