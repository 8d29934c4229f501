/*
 * Holds the variables, validity checks and child actions of one automation item, evaluates them
 * against a source object and runs the enabled actions over that source. Variables and validities
 * are evaluated one by one, with their progress events forwarded to this item only while each one
 * runs. Failed validities set to Warn are settled through a saved or prompted Yes/No/Cancel
 * answer, and ShouldStop and ShouldSkip then feed GetResultSuccess. ExecuteActions expands list,
 * DataSet and ApplyAt sources into one execution per item and halts once Result reports failure.
 * Result and RuntimeSource live in RunState, and CommitSessionChanges writes the session's pending
 * objects only when Result has not failed.
 */
using Messages = Framework.Localization.Messages;
using Framework.BatchOperations;
using Framework.Enums;
using Framework.Localization;
using Framework.XPO;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;


namespace Framework.Automations
{
    /// <summary>
    /// Automation item that owns variable, validity and action collections and can look up its
    /// sample DataSet through its Parent chain.
    /// </summary>
    public class AutomationUpperBase : AutomationBase
    {
        [XmlIgnore]
        public virtual Type SourceType { get; set; }
        
        /// <summary>
        /// Setting the name always stores it and raises the change notification. While IsLoading is
        /// true, DatasetSource is left as it is; otherwise InitializeDataset replaces it with a new
        /// DataSet built from the named file.
        /// </summary>
        [XmlIgnore]
        public string DatasetSampleFilename
        {
            get => _datasetSampleFilename;
            set
            {
                _datasetSampleFilename = value;
                RaisePropertyChanged(nameof(DatasetSampleFilename));

                if (IsLoading)
                {
                    return;
                }

                InitializeDataset();
            }
        }
        string _datasetSampleFilename = string.Empty;

        /// <summary>
        /// Checked first by GetSourceDataSet, which falls back to the Parent chain only when this
        /// is null.
        /// </summary>
        public DataSet DatasetSource { get; set; }

        public string DatasetTable
        {
            get => _datasetTable;
            set
            {
                _datasetTable = value;
                RaisePropertyChanged(nameof(DatasetTable));
            }
        }

        /// <summary>
        /// While true, the DatasetSampleFilename setter skips rebuilding DatasetSource.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsLoading { get; set; }

        /// <summary>
        /// Has no backing field here; it reads and writes RunState, so it shares that object's
        /// lifetime with Result.
        /// </summary>
        [XmlIgnore]
        public object RuntimeSource { get => RunState.RuntimeSource; set => RunState.RuntimeSource = value; }

        /// <summary>
        /// Both getter and setter pass through Own, so the collection's Owner is this instance
        /// whether it is assigned or only read. An assigned null stays null.
        /// </summary>
        public AutomationVariableCollection Variables 
        {
            get => Own(_variables);
            set => _variables = Own(value);
        }

        AutomationVariableCollection _variables = new AutomationVariableCollection();
        
        public AutomationValidityCollection Validities
        {
            get => Own(_validities);
            set => _validities = Own(value);
        }

        AutomationValidityCollection _validities = new AutomationValidityCollection();

        public AutomationActionCollection Actions
        {
            get => Own(_actions);
            set => _actions = Own(value);
        }

        AutomationActionCollection _actions = new AutomationActionCollection();

        /// <summary>
        /// Called once per enabled action in ExecuteActions with a 1-based position and the total
        /// count; when null, no progress is reported.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public ProgressBarUpdateDelegate ProgressBarUpdateDelegate { get; set; }
        
        [XmlIgnore]
        [JsonIgnore]
        public LogUpdateDelegate GridLogDelegate { get; set; }

        /// <summary>
        /// Kept in RunState; ExecuteActions and CommitSessionChanges check Result.IsFailure between
        /// steps to decide whether to go on.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public AutomationUpperBaseResult Result
        {
            get => RunState.Result;
            set => RunState.Result = value;
        }

        /// <summary>
        /// True when at least one enabled, evaluated, failed validity has the runtime action Stop.
        /// HandleValidityWarnings can turn Warn into Stop, so the value can change after the
        /// warning answers are applied.
        /// </summary>
        [XmlIgnore]
        public bool ShouldStop 
            => Validities.Find(v => v.Enabled && v.IsEvaluated && !v.Result && v.RuntimeFailureAction == AutomationValidityFailureAction.Stop) != null;

        /// <summary>
        /// Same test as ShouldStop, but for the Skip action; a "No" warning answer turns Warn
        /// validities into Skip.
        /// </summary>
        [XmlIgnore]
        public bool ShouldSkip
            => Validities.Find(v => v.Enabled && v.IsEvaluated && !v.Result && v.RuntimeFailureAction == AutomationValidityFailureAction.Skip) != null;

        [Obsolete("Μόνο για serialization. Για δημιουργία νέου αντικειμένου χρησιμοποιούμε τον contructor που πέρνει ως όρισμα τον parent.")]
        public AutomationUpperBase() : base() { }
        /// <summary>
        /// Passes the parent to the base class.
        /// </summary>
        public AutomationUpperBase(AutomationUpperBase parent) : base(parent) { }


        /// <summary>
        /// Sets the collection's Owner only when it differs from this, so reading a property
        /// repeatedly does not reassign it. Returns the same instance, and null passes through
        /// unchanged.
        /// </summary>
        internal TCollection Own<TCollection>(TCollection collection)
            where TCollection : class, IAutomationItemCollection
        {
            if (collection != null && collection.Owner != this)
            {
                collection.SetOwner(this);
            }

            return collection;
        }

        /// <summary>
        /// Sets Parent on every variable, validity and action, disabled ones included, and recurses
        /// into each action so the whole tree below points back to its containers.
        /// </summary>
        public virtual void RestoreParents()
        {
            Variables.ForEach(variable => variable.Parent = this);
            Validities.ForEach(validity => validity.Parent = this);
            Actions.ForEach(action => { action.Parent = this; action.RestoreParents(); });
        }

        #region Evaluate
        /// <summary>
        /// All enabled variables, in collection order, including result expressions.
        /// </summary>
        protected virtual bool EvaluateAllVariables(object source, object result)
            => EvaluateVariables(Variables.Where(v => v.Enabled), source, result);
        
        /// <summary>
        /// Leaves out ResultExpression variables; result defaults to null so these can be evaluated
        /// before any result exists.
        /// </summary>
        protected bool EvaluateNonResultVariables(object source, object result = null)
            => EvaluateVariables(
                Variables.Where(v => v.Enabled && v.Type != AutomationInputType.ResultExpression),
                source,
                result);

        /// <summary>
        /// Only ResultExpression variables, which need the result passed in.
        /// </summary>
        protected bool EvaluateResultVariables(object source, object result)
            => EvaluateVariables(
                Variables.Where(v => v.Enabled && v.Type == AutomationInputType.ResultExpression),
                source,
                result);

        /// <summary>
        /// Stops at the first variable whose SetValue fails, so later variables keep their previous
        /// values. The ToList copy keeps the loop valid if evaluation changes the collection.
        /// </summary>
        protected bool EvaluateVariables(IEnumerable<AutomationVariable> variables, object source, object result)
        {
            foreach (var variable in variables.ToList())
            {
                if (!SetVariableValue(variable, source, result))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Forwards the variable's progress events only while its SetValue runs.
        /// </summary>
        bool SetVariableValue(AutomationVariable variable, object source, object result)
        {
            RegisterVariableEvents(variable);
            var success = variable.SetValue(source, result);
            RegisterVariableEvents(variable, false);
            return success;
        }

        void RegisterVariableEvents(AutomationVariable variable, bool register = true)
        {
            // Removing the handler first keeps it from being attached twice when register is
            // called repeatedly; removing a handler that is not attached has no effect on a C#
            // event.
            variable.ReportProgress -= Item_ReportProgress;

            if (register)
            {
                variable.ReportProgress += Item_ReportProgress;
            }
        }

        /// <summary>
        /// Runs in three steps: evaluate every enabled validity, resolve Warn failures through
        /// HandleValidityWarnings, and only then call RecordFailure, so each record sees the
        /// RuntimeFailureAction the warning answers set.
        /// </summary>
        protected virtual void EvaluateValidities(object source)
        {
            var enabledValidities = Validities.Where(v => v.Enabled).ToList();

            enabledValidities.ForEach(validity =>
            {
                RegisterValidityEvents(validity);
                validity.Evaluate(source);
                RegisterValidityEvents(validity, false);
            });

            HandleValidityWarnings();
            enabledValidities.ForEach(validity => validity.RecordFailure());
        }

        void RegisterValidityEvents(AutomationValidity validity, bool register = true)
        {
            validity.ReportProgress -= Item_ReportProgress;

            if (register)
            {
                validity.ReportProgress += Item_ReportProgress;
            }
        }

        /// <summary>
        /// Gathers enabled, evaluated, failed validities whose runtime action is Warn. Those with a
        /// saved UserAnswer are grouped by answer and applied without asking; the rest go into a
        /// single YesNoCancel request. Example: three warnings, one saved as No and two unanswered:
        /// the saved one becomes Skip, then one dialog lists the other two.
        /// </summary>
        protected void HandleValidityWarnings()
        {
            var warningValidities = Validities.Where(v => v.Enabled && v.IsEvaluated && !v.Result && v.RuntimeFailureAction == AutomationValidityFailureAction.Warn).ToList();
            if (!warningValidities.Any())
            {
                return;
            }

            var warningValiditiesSavedAnswers = warningValidities.Where(v => v.UserAnswer != UIActionResult.None).ToList();
            warningValiditiesSavedAnswers.GroupBy(v => v.UserAnswer).ToList()
                .ForEach(group => ApplyWarningAnswer(group.ToList(), group.Key));

            var warningValiditiesNoAnswer = warningValidities.Except(warningValiditiesSavedAnswers).ToList();
            if (!warningValiditiesNoAnswer.Any())
            {
                return;
            }

            // args.Result may be null; ApplyWarningAnswer then logs an empty answer and changes no
            // failure action.
            var args = RaiseRequestUIAction(this, new UIActionEventArgs(UIActionType.YesNoCancelDialog, warningValiditiesNoAnswer.ToArray()));
            ApplyWarningAnswer(warningValiditiesNoAnswer, args.Result);
            // With ApplyToAll, the answer is stored on each prompted validity, so later
            // evaluations take the saved-answer path and are not prompted again.
            if (args.ApplyToAll 
                && args.Result.HasValue)
            {
                warningValiditiesNoAnswer.ForEach(v => v.UserAnswer = args.Result.Value);
            }
        }

        /// <summary>
        /// Yes keeps the Warn action, so the failure neither stops nor skips the run. No turns the
        /// validities into Skip, and Cancel turns them into Stop. Any answer is logged, including
        /// an empty one when uiResult is null.
        /// </summary>
        void ApplyWarningAnswer(List<AutomationValidity> validities, UIActionResult? uiResult)
        {
            string answer = string.Empty;
            if (uiResult != null)
            {
                switch (uiResult)
                {
                    case UIActionResult.Yes:
                        answer = Messages.Automation.Yes;
                        break;

                    case UIActionResult.No:
                        answer = Messages.Automation.No;
                        validities.ForEach(v => v.RuntimeFailureAction = AutomationValidityFailureAction.Skip);
                        break;

                    case UIActionResult.Cancel:
                        answer = Messages.Automation.Cancel;
                        validities.ForEach(v => v.RuntimeFailureAction = AutomationValidityFailureAction.Stop);
                        break;
                }
            }

            RaiseReportProgress(
                new AutomationProgressEventArgs(NotificationType.Information,
                string.Format(Messages.Automation.Automation_ValidityWarningAnswer, answer.ToUpper()),
                this));
        }

        /// <summary>
        /// Reports a child's progress event as this item's own.
        /// </summary>
        protected void Item_ReportProgress(object sender, AutomationProgressEventArgs e)
        {
            RaiseReportProgress(e);
        }
        #endregion

        #region Reset
        /// <summary>
        /// UserInput and Value variables keep their Value across ResetRunState; every other
        /// variable type is left with null. Validities and actions are reset next, and this item's
        /// own run state last.
        /// </summary>
        public virtual void Reset()
        {
            Variables.ForEach(variable =>
            {
                var origValue = variable.Type == AutomationInputType.UserInput || variable.Type == AutomationInputType.Value ? variable.Value : null;
                variable.ResetRunState();
                variable.Value = origValue;
            });

            Validities.ForEach(validity => validity.ResetRunState());
            Actions.ForEach(action => action.Reset());

            ResetRunState();
        }

        /// <summary>
        /// Builds a new result without assigning it to Result. Stop takes precedence over Skip, and
        /// only when neither applies does it succeed.
        /// </summary>
        protected AutomationUpperBaseResult GetResultSuccess()
        {
            var resultObject = new AutomationUpperBaseResult();

            if (ShouldStop)
            {
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_StoppedByValidity, this));

                resultObject.Stop();
                return resultObject;
            }

            if (ShouldSkip)
            {
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_SkippedByValidity, this));

                resultObject.Skip();
                return resultObject;
            }

            resultObject.Succeed();
            return resultObject;
        }
        #endregion

        #region ExecuteActions
        /// <summary>
        /// False when no automation is found, so the run is never treated as cancelled.
        /// </summary>
        protected bool IsCancellationRequested => GetAutomation()?.CancelExecution ?? false;

        /// <summary>
        /// Runs enabled actions in order and logs each disabled one. Before each action, a failed
        /// Result or a cancellation ends the run. The early returns skip the final check after the
        /// loop.
        /// </summary>
        protected async Task ExecuteActions()
        {
            var enabledActions = Actions.Where(a => a.Enabled).ToList();
            enabledActions.ForEach(a => a.LogExecutionCount = 0);

            Actions.Where(a => !a.Enabled).ToList().ForEach(a =>
            {
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_ItemDisabled, a));
            });

            var currentAction = 0;
            foreach (var action in enabledActions)
            {
                currentAction++;

                if (Result.IsFailure)
                {
                    return;
                }

                if (IsCancellationRequested)
                {
                    Result.Stop();
                    return;
                }

                // Each action starts marked as skipped, so an action that returns without running
                // still has a non-null result.
                action.Result = new AutomationUpperBaseResult();
                action.Result.Skip();

                RegisterActionEvents(action);
                var actionSource = action.GetSource();

                // A source lookup that fails marks this item failed; the check at the top of the
                // next iteration then returns, so no later action runs.
                if (action.Result.IsFailure)
                {
                    Result.Fail();
                    continue;
                }

                ProgressBarUpdateDelegate?.Invoke(currentAction, enabledActions.Count, action.DisplayText, ProgressBarEnum.Detail1);
                
                // Strings and dictionaries are enumerable but are passed as one value; every other
                // enumerable runs the action once per item, on a copy taken before the loop.
                if (actionSource is IEnumerable enumerable 
                    && actionSource is not string
                    && actionSource is not IDictionary)
                {
                    var sources = enumerable.Cast<object>().ToList();
                    foreach (var source in sources)
                    {
                        if (IsCancellationRequested)
                        {
                            Result.Stop();
                            break;
                        }

                        await ExecuteAction(action, source);
                        if (Result.IsFailure)
                        {
                            break;
                        }
                    }
                    continue;
                }

                // Uses the table named by RuntimeSourceTableName when the DataSet contains it,
                // otherwise the only table. Example: the name is empty and there are two tables,
                // so table is null and the action fails.
                if (actionSource is DataSet ds)
                {
                    string tableName = action.RuntimeSourceTableName;

                    var table =
                        !string.IsNullOrEmpty(tableName) && ds.Tables.Contains(tableName) ? ds.Tables[tableName] :
                        ds.Tables.Count == 1 ? ds.Tables[0] : null;

                    if (table == null)
                    {
                        action.Result.Fail();
                        Result.Fail();
                        RaiseReportProgress(
                            new AutomationProgressEventArgs(NotificationType.Error,
                            string.Format(Messages.Automation.Automation_ApplyAtListNotFound, tableName, action.DisplayText), this));

                        continue;
                    }

                    // One execution per row; cancellation marks Result stopped and a failure ends
                    // the row loop.
                    foreach (DataRow row in table.Rows)
                    {
                        if (IsCancellationRequested)
                        {
                            Result.Stop();
                            break;
                        }

                        await ExecuteAction(action, row);
                        if (Result.IsFailure)
                        {
                            break;
                        }
                    }

                    continue;
                }

                await ExecuteAction(action, actionSource);
            }

            // Reached only when the loop runs to its end; if any enabled action's result failed,
            // Result is also marked stopped.
            if (enabledActions.Any(a => a.Result.IsFailure))
            {
                Result.Stop();
            }
        }

        /// <summary>
        /// With no ApplyAt, the action runs directly on the source. Otherwise the source type
        /// chooses the expansion: a DataRow goes to the DataSet path, an IDictionary to the
        /// dictionary path, and anything else, null included, to the property-based path. Any
        /// failure marks this item's Result failed.
        /// </summary>
        async Task ExecuteAction(AutomationAction action, object? actionSource)
        {
            RegisterActionEvents(action);

            bool hasFailure;
            if (!string.IsNullOrEmpty(action.Source.ApplyAt))
            {
                if (actionSource is DataRow row)
                {
                    hasFailure = await ProcessDataSetApplyAt(actionSource, action);
                }
                else if (actionSource is IDictionary dictionary)
                {
                    hasFailure = await ProcessDictionaryApplyAt(actionSource, action);
                }
                else
                {
                    hasFailure = await ProcessXPOApplyAt(actionSource, action);
                }
            }
            else
            {
                await action.Execute(actionSource);
                hasFailure = action.Result.IsFailure;
            }

            if (hasFailure)
            {
                Result.Fail();
            }

            RegisterActionEvents(action, false);
        }

        /// <summary>
        /// Only a Yes answer from the edit form succeeds; every other answer, including cancelling,
        /// fails Result and logs the cancellation.
        /// </summary>
        protected void DoOnOpenEditForm(AutomationAction action)
        {
            RaiseReportProgress(
                new AutomationProgressEventArgs(NotificationType.Debug, Messages.Automation.Automation_OpeningEditForm, this));

            var resultObject = action.ResultObject;

            var result = RaiseRequestUIAction(action, UIActionType.OpenEditForm, resultObject);
            if (result == UIActionResult.Yes)
            {
                Result.Succeed();
            }
            else
            {
                Result.Fail();
            }

            if (Result.IsFailure)
            {
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Information, Messages.Automation.Automation_EditFormCancelled, this));
            }
        }

        void RegisterActionEvents(AutomationAction action, bool register = true)
        {
            action.ReportProgress -= Item_ReportProgress;

            if (register)
            {
                action.ReportProgress += Item_ReportProgress;
            }
        }

        /// <summary>
        /// Finds the ApplyAt list for a row in this order: a child relation whose child table name
        /// matches ApplyAt ignoring case, then a column of the row's own table, then a table of the
        /// same DataSet. Each item is run through the automation's GetRunRecord when that gives a
        /// value, else the raw item is used. Returns true on failure.
        /// </summary>
        async Task<bool> ProcessDataSetApplyAt(object actionSource, AutomationAction action)
        {
            // ExecuteAction only calls this with a DataRow, so the null branch is reached only
            // through other callers.
            var dataRow = actionSource as DataRow;
            if (dataRow == null)
            {
                action.Result.Fail();
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Error,
                        string.Format(Messages.Automation.Automation_ApplyAtListNotFound, action.Source.ApplyAt, action.DisplayText), this));
                return true;
            }

            var childRelation = dataRow.Table.ChildRelations.Cast<DataRelation>()
                .FirstOrDefault(r => string.Equals(r.ChildTable.TableName, action.Source.ApplyAt, StringComparison.OrdinalIgnoreCase));

            IEnumerable? childRows = null;
            if (childRelation != null)
            {
                childRows = dataRow.GetChildRows(childRelation);
            }
            else if (dataRow.Table.Columns.Contains(action.Source.ApplyAt))
            {
                var cellValue = dataRow[action.Source.ApplyAt];

                if (cellValue is IEnumerable enumerable && cellValue is not string)
                {
                    // List-valued column → iterate the items
                    childRows = enumerable;
                }
                else if (cellValue != null && cellValue != DBNull.Value)
                {
                    // Scalar/reference value → wrap as single-item list so the
                    // action still runs once per row
                    childRows = new[] { cellValue };
                }
            }
            else
            {
                // Fallback: named table in the same DataSet
                var parentDataSet = dataRow.Table.DataSet;
                // In this fallback every row of the named table is used, not only rows related to
                // dataRow.
                if (parentDataSet?.Tables.Contains(action.Source.ApplyAt) == true)
                {
                    childRows = parentDataSet.Tables[action.Source.ApplyAt].Rows;
                }
            }

            // Covers a missing relation, column or table, and a column holding null or DBNull.
            if (childRows == null)
            {
                return HandleMissingApplyAtList(action);
            }

            foreach (var childRow in childRows)
            {
                if (IsCancellationRequested)
                {
                    action.Result.Stop();
                    return true;
                }
                await action.Execute(GetAutomation()?.GetRunRecord(childRow) ?? childRow);
                if (action.Result.IsFailure)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ErrorOnNullList decides between failing with an error and succeeding with an information
        /// message; the text is the same either way. Returns whether the action is now failed.
        /// </summary>
        bool HandleMissingApplyAtList(AutomationAction action)
        {
            if (action.Source.ErrorOnNullList)
            {
                action.Result.Fail();
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Error,
                    string.Format(Messages.Automation.Automation_ApplyAtListNotFound, action.Source.ApplyAt, action.DisplayText), this));
            }
            else
            {
                action.Result.Succeed();
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Information,
                    string.Format(Messages.Automation.Automation_ApplyAtListNotFound, action.Source.ApplyAt, action.DisplayText), this));
            }

            return action.Result.IsFailure;
        }

        /// <summary>
        /// AutomationHelper.GetApplyAtValue both reads the ApplyAt value and reports whether such a
        /// member exists. A missing member always fails, whatever ErrorOnNullList says; a present
        /// member holding null goes through HandleMissingApplyAtList.
        /// </summary>
        async Task<bool> ProcessXPOApplyAt(object actionSource, AutomationAction action)
        {
            object? applyAtValue;
            bool listFound;
            applyAtValue = AutomationHelper.GetApplyAtValue(actionSource, action.Source.ApplyAt, out listFound);
            if (!listFound)
            {
                action.Result.Fail();
                RaiseReportProgress(
                    new AutomationProgressEventArgs(NotificationType.Error,
                        string.Format(Messages.Automation.Automation_ApplyAtListNotFound, action.Source.ApplyAt, action.DisplayText), this));
                return true;
            }

            if (applyAtValue == null)
            {
                return HandleMissingApplyAtList(action);
            }

            if (applyAtValue is IEnumerable enumerable && applyAtValue is not string)
            {
                // Run on apply at
                var sources = enumerable.Cast<object>().ToList();
                foreach (var source in sources)
                {
                    if (IsCancellationRequested)
                    {
                        action.Result.Stop();
                        return true;
                    }
                    await action.Execute(source);
                    if (action.Result.IsFailure)
                    {
                        return true;
                    }
                }
                return false;
            }

            // Run on one source
            await action.Execute(applyAtValue);
            return action.Result.IsFailure;
        }

        /// <summary>
        /// A missing key is treated the same as a key holding null or DBNull. A non-dictionary
        /// source returns false, meaning no failure.
        /// </summary>
        async Task<bool> ProcessDictionaryApplyAt(object actionSource, AutomationAction action)
        {
            if (actionSource is not IDictionary dict)
            {
                return false;
            }

            var nestedValue = dict.Contains(action.Source.ApplyAt) ? dict[action.Source.ApplyAt] : null;
            if (nestedValue == null || nestedValue == DBNull.Value)
            {
                return HandleMissingApplyAtList(action);
            }

            if (nestedValue is IEnumerable enumerable && nestedValue is not string)
            {
                var sources = enumerable.Cast<object>().ToList();
                foreach (var source in sources)
                {
                    if (IsCancellationRequested)
                    {
                        action.Result.Stop();
                        return true;
                    }
                    await action.Execute(source);
                    if (action.Result.IsFailure)
                    {
                        return true;
                    }
                }
                return false;
            }

            await action.Execute(nestedValue);
            return action.Result.IsFailure;
        }

        // When the automation succeeds, commit changes in save list.
        protected void CommitSessionChanges()
        {
            // A failed run commits nothing and leaves the session's pending lists as they are.
            if (Result.IsFailure)
            {
                return;
            }

            var session = GetAutomation()?.Session;
            if (session == null)
            {
                return;
            }

            try
            {
                // Existing items that are neither changed nor deleted are dropped from the save
                // list, so they are neither committed nor logged as saved.
                var unchangedNotNewNotDeleted = session.GetObjectsToSave()
                   .Cast<BaseDBItem>()
                   .Where(i => !i.HasChanges && !i.IsNew() && !i.IsDeleted)
                   .ToList();
                unchangedNotNewNotDeleted.ForEach(dbItem => session.RemoveDBItemFromSaveList(dbItem));

                var objectsToSave = session.GetObjectsToSave()
                   .Cast<BaseDBItem>()
                   .ToList();
                // Deletions combine the explicit delete list with save-list items flagged as
                // deleted, with duplicates removed; the save list below excludes them so no object
                // is reported both saved and deleted.
                var objectsToDelete = session.GetObjectsToDelete()
                   .Cast<BaseDBItem>()
                   .Concat(objectsToSave.Where(i => i.IsDeleted))
                   .Distinct()
                   .ToList();
                var objectsToSaveCleared = objectsToSave
                    .Where(i => !objectsToDelete.Contains(i))
                    .ToList();
                // Log names for deleted objects are taken before CommitChanges runs.
                var deletedObjectsName = objectsToDelete.Select(i => AutomationHelper.GetLogName(i)).ToList();

                // Example: two changed items and no deletions give 2 + 0 > 0, so a commit runs;
                // when both counts are zero, nothing is committed or logged.
                if (objectsToSaveCleared.Count + objectsToDelete.Count > 0)
                {
                    // ProcessAutomations is off only during the commit, and the failed-commit
                    // handler is attached only for that span; the finally block restores both even
                    // when CommitChanges throws.
                    var process = session.ProcessAutomations;
                    session.ProcessAutomations = false;
                    OverrideOnFailedCommitTransaction(session, false);
                    try
                    {
                        session.CommitChanges();
                        session.HasChanges = false;
                    }
                    finally
                    {
                        session.ProcessAutomations = process;
                        OverrideOnFailedCommitTransaction(session, true);
                    }

                    // Checked again because the failed-commit handler can fail Result during
                    // CommitChanges without throwing.
                    if (Result.Success)
                    {
                        foreach (var savedObject in objectsToSaveCleared)
                        {
                            RaiseReportProgress(
                                new AutomationProgressEventArgs(NotificationType.Information,
                                string.Format(Messages.Automation.Automation_ObjectSaved, AutomationHelper.GetLogName(savedObject)), this));
                        }

                        foreach (var deletedObject in deletedObjectsName)
                        {
                            RaiseReportProgress(
                                new AutomationProgressEventArgs(NotificationType.Information,
                                string.Format(Messages.Automation.Automation_ObjectDeleted, deletedObject), this));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A throwing commit fails the run and reports the exception.
                Result.Fail();
                RaiseReportProgress(
                    new AutomationProgressEventArgs(ex, ex.Message, this));
            }
        }

        /// <summary>
        /// Finds the event by name on the session's runtime type with reflection, and quietly does
        /// nothing when the session or event is missing. Type.GetMethod(string) finds only public
        /// methods, which is why the handler is public. Removal works because a new delegate with
        /// the same target and method compares equal to the one added.
        /// </summary>
        protected void OverrideOnFailedCommitTransaction(DBItemSession session, bool clear = false)
        {
            if (session == null)
            {
                return;
            }

            var sessionType = session.GetType();
            var overrideEvent = sessionType.GetEvent("OverrideOnFailedCommitTransaction");

            if (overrideEvent == null)
            {
                return;
            }

            var methodInfo = GetType().GetMethod(nameof(DoOnOverrideOnFailedCommitTransaction));
            if (methodInfo == null)
            {
                return;
            }

            var eventMethod = Delegate.CreateDelegate(overrideEvent.EventHandlerType, this, methodInfo);

            if (clear)
            {
                overrideEvent.RemoveEventHandler(session, eventMethod);
            }
            else
            {
                overrideEvent.AddEventHandler(session, eventMethod);
            }
        }

        /// <summary>
        /// Fails Result and reports the inner exception's message when there is one, else the outer
        /// exception's message.
        /// </summary>
        public void DoOnOverrideOnFailedCommitTransaction(object sender, EventArguments.FailedTransactionEventArgs e)
        {
            Result.Fail();
            var errorMessage = e.Exception.InnerException?.Message ?? e.Exception.Message;
            RaiseReportProgress(
                    new AutomationProgressEventArgs(e.Exception, errorMessage, this));
        }
        #endregion

        #region SourceType/SourceDataSet
        /// <summary>
        /// The base class has no source table and returns an empty name.
        /// </summary>
        public virtual string GetSourceDataTableName()
        {
            return "";
        }

        /// <summary>
        /// Walks up the Parent chain until some item has a DatasetSource; returns null when none
        /// has one.
        /// </summary>
        virtual public DataSet? GetSourceDataSet()
        {
            return DatasetSource ?? Parent?.GetSourceDataSet();
        }
        #endregion

        #region Variables
        /// <summary>
        /// Searches this item's variables first, then each action in order through
        /// action.GetVariable; the first match wins. List.ForEach cannot break, so the null check
        /// skips the remaining actions once a match is found. Returns null when nothing matches.
        /// </summary>
        public AutomationVariable? GetVariable(Guid variableGuid)
        {
            var resval = Variables.FirstOrDefault(v => v.Guid == variableGuid);
            if (resval != null)
            {
                return resval;
            }

            Actions.ForEach(action =>
            {
                if (resval != null)
                {
                    return;
                }

                resval = action.GetVariable(variableGuid);
            });

            return resval;
        }

        public object? GetVariableValue(string variableGuid)
        {
            // Guid.Parse throws on a null or badly formed string; an unknown Guid gives null.
            return GetVariable(Guid.Parse(variableGuid))?.Value;
        }
        #endregion

        #region Dataset
        // Initializes DatasetSource with Dataset sample file, empty.
        private void InitializeDataset()
        {
            // A new DataSet is always created, so an empty filename leaves an empty DataSet
            // instead of the previous one.
            DatasetSource = new DataSet();
            if (string.IsNullOrEmpty(DatasetSampleFilename))
            {
                return;
            }
            DatasetSource.ReadXml(DatasetSampleFilename);
            // ReadXml loads tables and rows from the file, and Clear removes the rows while
            // keeping tables and columns, so only the structure remains.
            DatasetSource.Clear();
        }
        private string _datasetTable = string.Empty;
        #endregion
    }
}
