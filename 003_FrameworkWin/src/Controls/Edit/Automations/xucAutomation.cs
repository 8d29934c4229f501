/*
 * Edits one automation object in a DevExpress layout. Bindings write each editor value into the
 * automation as soon as it changes. The automation's PropertyChanged events then refresh the icon,
 * reset options that no longer apply, update the aggregation sub-control and rebuild the
 * index-order list. _isNew and _originalFilename decide whether an existing file counts as a name
 * collision. _showValidationErrors switches live validation from a filename check to the full
 * check after the first accept attempt. AcceptAutomation validates, checks for a circular
 * on-change assignment and for calls back into this automation, and only then saves through
 * AutomationStore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Win.Controls.Edit.Automations
{
    public class xucAutomation : xucAutomationBase
    {
        /// <summary>
        /// True for an automation not yet saved. It makes ValidateAutomation treat any existing
        /// file with the same name as a collision, and it switches on filename suggestion. A
        /// successful AcceptAutomation clears it.
        /// </summary>
        private bool _isNew;
        /// <summary>
        /// Stays false until the first AcceptAutomation call. After that, each edit of a required
        /// field reruns the full validation, so error marks disappear as the user fixes them.
        /// </summary>
        private bool _showValidationErrors;
        /// <summary>
        /// While true, typing in the title rewrites Filename. The first time the user types in the
        /// file name box it becomes false and stays false.
        /// </summary>
        private bool _filenameFollowsTitle;
        /// <summary>
        /// Holds the designer caption of lciIndex, cached on the first UpdateIndexOrder call, so
        /// the caption can be restored when the placement leaves the menu placements.
        /// </summary>
        private string? _indexCaption;

        /// <summary>
        /// Stays null when only the parameterless constructor runs. Most handlers below dereference
        /// it without a check, so a working editor needs the constructor that takes an item.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public Framework.Automations.Automation? Automation { get; set; }

        /// <summary>
        /// The FullFilename the automation was saved under, passed to AutomationStore.Save as the
        /// previous name. It is null for a new automation and is updated after each successful
        /// save.
        /// </summary>
        private string? _originalFilename = string.Empty;

        /// <summary>
        /// Builds only the layout; without an Automation the bindings and lookups are never set up.
        /// </summary>
        public xucAutomation()
        {
            InitializeComponent();
            // The grid configuration item is hidden here, and no other code in this class makes it
            // visible again.
            this.lciGridConfiguration.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            eeVisibility.Properties.BeforeEditorShow += eeVisibility_BeforeEditorShow;
        }

        public xucAutomation(Framework.Automations.Automation item, bool isNew = false, string? originalFilename = null)
            : this()
        {
            Automation = item;
            _isNew = isNew;
            // For a new automation this gives null even when originalFilename is passed. For an
            // existing one with no originalFilename, it falls back to the automation's current
            // FullFilename.
            _originalFilename = isNew ? null : originalFilename ?? Automation.FullFilename;
            // The icon is set directly once, because Item_PropertyChanged reacts only to later
            // changes of IconUri.
            iseIcon.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(Automation.IconUri);
            lcgGeneral.CaptionImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(Automation.IconUri);
            // Removing before adding leaves at most one subscription from this control on the
            // automation.
            Automation.PropertyChanged -= Item_PropertyChanged;
            Automation.PropertyChanged += Item_PropertyChanged;
            // Unsubscribes on disposal, so the automation no longer holds this control or calls
            // into it after it is gone.
            Disposed += (s, e) => Automation.PropertyChanged -= Item_PropertyChanged;

            InitializeLookupEdits();
            // Lookup sources are filled before the bindings are added, so bound lookups already
            // have their lists when the bindings read the initial values.
            InitializeBindings();
            InitializeLayoutBindings();
            InitializeEventParameter();
            ApplyLocalization();
            // Runs after InitializeBindings, so the initial values that the bindings push into the
            // editors do not yet reach RequiredField_EditValueChanged.
            InitializeHelp();
            InitializeFilenameSuggestion();

            // The aggregation sub-control is refreshed again from Item_PropertyChanged whenever
            // the source type, placement or aggregation automation changes.
            automationAggregation.AutomationUpperBase = Automation;
            // The aggregation lookup is filled here only when the automation receives an
            // aggregation; otherwise it is filled on its first popup.
            if (Automation.ReceivesAggregation) InitializeAggregationAutomation();

            lblIndexOrder.AutoSizeInLayoutControl = true;
            // Builds the initial order list; later rebuilds come from Item_PropertyChanged.
            UpdateIndexOrder();
        }

        /// <summary>
        /// Keeps the file name in sync with the title while the user types into a new automation,
        /// so the user no longer has to type both. Once the user edits the file name directly the
        /// automatic suggestion stops, so a deliberate file name is never overwritten.
        /// </summary>
        private void InitializeFilenameSuggestion()
        {
            // Suggestion starts only for new automations, so an existing file name is never
            // rewritten from the title.
            _filenameFollowsTitle = _isNew;

            teTitle.EditValueChanged += (s, e) =>
            {
                // The binding also raises EditValueChanged when it writes Name into the title box.
                // The focus check limits the suggestion to the user's own typing. Example: typing
                // "Order Export" sets Filename to "Order_Export".
                if (!_filenameFollowsTitle || !teTitle.ContainsFocus) return;
                var suggested = SuggestFilename(teTitle.Text);
                // A title that yields no usable name, such as "...", leaves the current Filename
                // unchanged.
                if (!string.IsNullOrEmpty(suggested))
                    Automation.Filename = suggested;
            };

            teName.EditValueChanged += (s, e) =>
            {
                // Writes from the title suggestion reach this box while the title has focus, so
                // they do not switch the suggestion off; only typing in this box does.
                if (teName.ContainsFocus) _filenameFollowsTitle = false;
            };
        }

        /// <summary>
        /// Derives a valid file name from the display title: whitespace and invalid characters become
        /// underscores, runs of underscores collapse into one, and leading or trailing underscores and
        /// dots are removed.
        /// </summary>
        private static string? SuggestFilename(string title)
        {
            // A blank title gives null, and the caller then keeps the current Filename.
            if (string.IsNullOrWhiteSpace(title)) return null;

            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            // Example on Windows: "  My  report: v2. " trims to "My  report: v2.". Spaces and ':'
            // become '_', giving "My__report__v2.". Collapsing runs gives "My_report_v2.", and
            // trimming '_' and '.' gives "My_report_v2".
            var separated = new string(title.Trim()
                .Select(c => char.IsWhiteSpace(c) || invalid.Contains(c) ? '_' : c)
                .ToArray());

            var suggested = System.Text.RegularExpressions.Regex.Replace(separated, "_{2,}", "_").Trim('_', '.');

            // A title made only of separators, such as "__", trims to an empty string and so gives
            // null.
            return suggested.Length > 0 ? suggested : null;
        }

        /// <summary>
        /// Returns Filename as it is, not a combined path. This is the fileName passed to
        /// ValidateAutomation's existence check and to FindSelfCall.
        /// </summary>
        private string? AutomationFilePath
        {
            get { return Automation.Filename; }
        }

        private void InitializeHelp()
        {
            AutomationUIHelp.ApplyLayoutHelp(layoutControl1, "Automation");
            // Marks these items as required. lueAggregationAutomation and
            // lueEventParameterVariable get no mark, although ValidateAutomation can set errors on
            // them.
            AutomationUIHelp.MarkRequired(new DevExpress.XtraLayout.LayoutControlItem[] { lciName, lciTitle, lciSource, lciEvent, lciEventParameter, lciDatasetTable });

            // Each editor that can carry a validation error triggers revalidation when its value
            // changes.
            foreach (var editor in RequiredFieldEditors)
                editor.EditValueChanged += RequiredField_EditValueChanged;
        }

        /// <summary>
        /// Builds a new array on each access. The order matters: FocusFirstInvalidField focuses the
        /// first editor in this order that has an error.
        /// </summary>
        private DevExpress.XtraEditors.BaseEdit[] RequiredFieldEditors => new DevExpress.XtraEditors.BaseEdit[]
        {
            teName, teTitle,
            lueSource, lueAggregationAutomation,
            ecbEvent, ccbEventParameter, lueEventParameterVariable,
            lueDatasetTable
        };

        private void RequiredField_EditValueChanged(object sender, EventArgs e)
        {
            // Runs on change notifications raised while the binding is writing values into the
            // automation, so the validation is deferred until those updates have completed.
            if (!IsHandleCreated || IsDisposed) return;
            // BeginInvoke needs a window handle, which the guard above ensures. Disposal can still
            // happen before the queued call runs, so it checks again.
            BeginInvoke((MethodInvoker)(() =>
            {
                if (IsDisposed || Automation == null) return;
                // Before the first accept attempt only the filename characters are checked, so a
                // half-filled new automation is not covered with required-field errors.
                if (_showValidationErrors)
                    ValidateAutomation(AutomationFilePath);
                else
                    ValidateFilenameCharacters();
            }));
        }

        private void ValidateFilenameCharacters()
        {
            string? filename = Automation.Filename;
            // An empty filename is not flagged here; ValidateAutomation reports it. Passing
            // string.Empty clears any earlier error on the box.
            bool invalid = !string.IsNullOrEmpty(filename)
                && filename.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0;
            dxErrorProvider.SetError(teName, invalid
                ? Framework.Localization.Messages.Automation.Automation_Invalid_Filename
                : string.Empty);
        }

        private void FocusFirstInvalidField()
        {
            // Picks the first editor that has an error text, or none when all are clear.
            var invalid = RequiredFieldEditors.FirstOrDefault(c => !string.IsNullOrEmpty(dxErrorProvider.GetError(c)));
            invalid?.Focus();
        }

        public void ApplyLocalization()
        {
            if (Automation == null) return;
        }

        /// <summary>
        /// Called for every property change of the automation, including the changes the bindings
        /// write as the user edits.
        /// </summary>
        private void Item_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsDisposed) return;
            if (e.PropertyName == nameof(Automation.IconUri))
            {
                iseIcon.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(Automation.IconUri);
                // Reuses the image just loaded instead of loading it a second time.
                lcgGeneral.CaptionImageOptions.SvgImage = iseIcon.SvgImage;
            }
            else if (e.PropertyName == nameof(Automation.Placement) || e.PropertyName == nameof(Automation.Event))
            {
                // Placement and Event both reset options; only a placement change also refreshes
                // the aggregation sub-control.
                ResetOptionsThatNoLongerApply(e.PropertyName == nameof(Automation.Placement));
            }
            else if (e.PropertyName == nameof(Automation.AggregationAutomation) || e.PropertyName == nameof(Automation.SourceType))
            {
                automationAggregation.AutomationUpperBase = Automation;
            }

            // This check is separate from the chain above, so a SourceType, Placement or Event
            // change both updates the controls and rebuilds the order list.
            if (e.PropertyName == nameof(Automation.SourceType)
                || e.PropertyName == nameof(Automation.Placement)
                || e.PropertyName == nameof(Automation.Event)
                || e.PropertyName == nameof(Automation.Index)
                || e.PropertyName == nameof(Automation.Name))
                UpdateIndexOrder();
        }

        private void UpdateIndexOrder()
        {
            if (IsDisposed || Automation == null) return;

            // Menu, ComplementMenu and ActionBar share the menu caption and the menu order title.
            bool inMenu = Automation.Placement == Framework.Automations.AutomationPlacement.Menu
                || Automation.Placement == Framework.Automations.AutomationPlacement.ComplementMenu
                || Automation.Placement == Framework.Automations.AutomationPlacement.ActionBar;

            // For the menu placements the index caption is replaced by the menu caption; the
            // designer's caption is kept for the other placements.
            if (_indexCaption == null)
                _indexCaption = lciIndex.Text;

            // When the menu caption string is missing (Get returns null), the designer caption
            // stays.
            lciIndex.Text = inMenu
                ? AutomationUIStrings.Get("Automation_IndexMenuCaption") ?? _indexCaption
                : _indexCaption;

            // The Index box is only shown for the placements where it means something.
            bool showIndex = Automation.Placement != Framework.Automations.AutomationPlacement.None;
            lciIndex.Visibility = showIndex ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            if (!showIndex)
            {
                lciIndexOrder.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            List<Framework.Automations.Automation> group;
            try
            {
                // The siblings are the other automations with the same non-null source type and
                // the same placement. For the Event placement they must also have the same event.
                group = GlobalVariables.Automations
                    .Where(a => !IsEditedAutomation(a) && a.SourceType != null && a.SourceType == Automation.SourceType &&
                                a.Placement == Automation.Placement &&
                                (Automation.Placement != Framework.Automations.AutomationPlacement.Event || a.Event == Automation.Event))
                    .ToList();
            }
            catch
            {
                // Any exception while reading the global list is handled as if there were no
                // siblings, so the order label is hidden.
                group = new List<Framework.Automations.Automation>();
            }

            // With no siblings there is no order to show, so the label item is hidden.
            lciIndexOrder.Visibility = group.Any() ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            if (!group.Any()) return;

            // The edited automation enters the list once with its current, unsaved Index, and a
            // null Index counts as 0. Example: siblings A (2) and B (null) plus this automation C
            // (1) give "0. B", "1. C (this)" in bold, then "2. A". Equal indexes sort by name,
            // ignoring case.
            var lines = group
                .Select(a => (Index: a.Index ?? 0, Name: a.LocalizedName, IsThis: false))
                .Append((Index: Automation.Index ?? 0, Name: Automation.LocalizedName, IsThis: true))
                .OrderBy(r => r.Index).ThenBy(r => r.Name, StringComparer.CurrentCultureIgnoreCase)
                // The names are HTML-escaped (brackets become typographic chevrons), so a name
                // such as “showArea(<id>)” renders instead of being dropped as markup.
                .Select(r =>
                {
                    string name = (r.Name ?? string.Empty).Replace("<", "‹").Replace(">", "›");
                    return r.IsThis ? $"<b>{r.Index}. {name} ({AutomationUIStrings.Get("Automation_IndexOrderThis")})</b>" : $"{r.Index}. {name}";
                });

            string title = AutomationUIStrings.Get(inMenu ? "Automation_IndexMenuOrderTitle" : "Automation_IndexOrderTitle");
            // lblIndexOrder has AllowHtmlString set in the designer, so the <br> and <b> tags
            // render as line breaks and bold text.
            lblIndexOrder.Text = title + "<br>" + string.Join("<br>", lines);
        }

        /// <summary>
        /// True when the automation being listed is the one currently being edited — matched by
        /// reference or, for an automation already on disk, by the file it was loaded from.
        /// </summary>
        private bool IsEditedAutomation(Framework.Automations.Automation automation)
        {
            // Matches by reference first, which covers an automation that has not been saved.
            if (ReferenceEquals(automation, Automation)) return true;

            string editedPath = Automation.FullFilenameAndPath;
            // Both paths must be non-empty, so two unsaved automations never match. GetFullPath
            // normalises relative and differently written paths before the comparison, which
            // ignores case.
            return !string.IsNullOrEmpty(editedPath)
                && !string.IsNullOrEmpty(automation.FullFilenameAndPath)
                && string.Equals(System.IO.Path.GetFullPath(editedPath), System.IO.Path.GetFullPath(automation.FullFilenameAndPath),
                    StringComparison.OrdinalIgnoreCase);
        }

        private void ResetOptionsThatNoLongerApply(bool placementChanged)
        {
            // When the new placement or event no longer allows saving results, the stored flag is
            // cleared so it is not kept while its check box is hidden.
            if (!Automation.CanSaveResults && Automation.SaveResults)
                Automation.SaveResults = false;

            if (!Automation.IsPlacedOnEditForm && Automation.CommitBeforeExecution)
            {
                Automation.CommitBeforeExecution = false;
                // ReadValue pulls the cleared value back from the automation, so the check box
                // also shows it unchecked.
                ceCommitBeforeExecution.DataBindings["Checked"]?.ReadValue();
            }

            // An Event-only change does not refresh the aggregation sub-control; a placement
            // change does.
            if (placementChanged)
                automationAggregation.AutomationUpperBase = Automation;
        }

        private void InitializeBindings()
        {
            // Every binding has formatting on and DataSourceUpdateMode.OnPropertyChanged. Each
            // edit is written to the automation at once, and the automation's PropertyChanged then
            // reaches Item_PropertyChanged.
            iseIcon.DataBindings.Add(new Binding(nameof(iseIcon.SelectedImageName), Automation, nameof(Automation.IconUri), true, DataSourceUpdateMode.OnPropertyChanged));
            ceEnabled.DataBindings.Add(new Binding(nameof(ceEnabled.Checked), Automation, nameof(Automation.Enabled), true, DataSourceUpdateMode.OnPropertyChanged));
            // The name box edits Filename and the title box below edits Name; the filename
            // suggestion connects the two.
            teName.DataBindings.Add(new Binding(nameof(teName.Text), Automation, nameof(Automation.Filename), true, DataSourceUpdateMode.OnPropertyChanged));
            teTitle.DataBindings.Add(new Binding(nameof(teTitle.Text), Automation, nameof(Automation.Name), true, DataSourceUpdateMode.OnPropertyChanged));
            meDescription.DataBindings.Add(new Binding(nameof(meDescription.Text), Automation, nameof(Automation.Description), true, DataSourceUpdateMode.OnPropertyChanged));
            ecbPlacement.DataBindings.Add(new Binding(nameof(ecbPlacement.EditValue), Automation, nameof(Automation.Placement), true, DataSourceUpdateMode.OnPropertyChanged));
            lueSource.DataBindings.Add(new Binding(nameof(lueSource.EditValue), Automation, nameof(Automation.SourceType), true, DataSourceUpdateMode.OnPropertyChanged));
            beDatasetSampleFilename.DataBindings.Add(new Binding(nameof(beDatasetSampleFilename.EditValue), Automation, nameof(Automation.DatasetSampleFilename), true, DataSourceUpdateMode.OnPropertyChanged));
            // The table lookup is bound by Text, because its data source is a plain list of table
            // name strings.
            lueDatasetTable.DataBindings.Add(new Binding(nameof(lueDatasetTable.Text), Automation, nameof(Automation.DatasetTable), true, DataSourceUpdateMode.OnPropertyChanged));
            lueAggregationAutomation.DataBindings.Add(new Binding(nameof(lueAggregationAutomation.EditValue), Automation, nameof(Automation.AggregationAutomation), true, DataSourceUpdateMode.OnPropertyChanged));
            eeVisibility.DataBindings.Add(new Binding(nameof(eeVisibility.EditValue), Automation, nameof(Automation.Visibility), true, DataSourceUpdateMode.OnPropertyChanged));
            ecbEvent.DataBindings.Add(new Binding(nameof(ecbEvent.EditValue), Automation, nameof(Automation.Event), true, DataSourceUpdateMode.OnPropertyChanged));
            // The checked combo edits EventParameterString. ValidateAutomation and
            // AcceptAutomation read the separate values through EventParameter.
            ccbEventParameter.DataBindings.Add(new Binding(nameof(ccbEventParameter.EditValue), Automation, nameof(Automation.EventParameterString), true, DataSourceUpdateMode.OnPropertyChanged));
            // When the editor is cleared, DataSourceNullValue writes Guid.Empty instead of null.
            // ValidateAutomation treats Guid.Empty as "no variable chosen".
            lueEventParameterVariable.DataBindings.Add(new Binding(nameof(lueEventParameterVariable.EditValue), Automation, nameof(Automation.EventParameterVariable), true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = Guid.Empty });
            ceSaveResults.DataBindings.Add(new Binding(nameof(ceSaveResults.Checked), Automation, nameof(Automation.SaveResults), true, DataSourceUpdateMode.OnPropertyChanged));
            ceEnableUI.DataBindings.Add(new Binding(nameof(ceEnableUI.Checked), Automation, nameof(Automation.EnableUI), true, DataSourceUpdateMode.OnPropertyChanged));
            ceCommitBeforeExecution.DataBindings.Add(new Binding(nameof(ceCommitBeforeExecution.Checked), Automation, nameof(Automation.CommitBeforeExecution), true, DataSourceUpdateMode.OnPropertyChanged));
            seIndex.DataBindings.Add(new Binding(nameof(seIndex.EditValue), Automation, nameof(Automation.Index), true, DataSourceUpdateMode.OnPropertyChanged));
            ceContinueToNextSourceOnFailure.DataBindings.Add(new Binding(nameof(ceContinueToNextSourceOnFailure.Checked), Automation, nameof(Automation.ContinueToNextSourceOnFailure), true, DataSourceUpdateMode.OnPropertyChanged));
        }

        private void InitializeLayoutBindings()
        {
            // Each layout item's Visibility is tied to a boolean property of the automation, so
            // items follow the automation's state as it changes.
            var placedOnEvent = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.IsPlacedOnEvent), true, DataSourceUpdateMode.OnPropertyChanged);
            lciEvent.DataBindings.Add(placedOnEvent);

            var placedOnEventWithParameter = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.IsPlacedOnEventWithParameter), true, DataSourceUpdateMode.OnPropertyChanged);
            lciEventParameter.DataBindings.Add(placedOnEventWithParameter);
            // A separate binding instance is made for the second item, because one WinForms
            // Binding can belong to only one control's binding collection.
            var placedOnEventWithParameterVariable = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.IsPlacedOnEventWithParameter), true, DataSourceUpdateMode.OnPropertyChanged);
            lciEventParameterVariable.DataBindings.Add(placedOnEventWithParameterVariable);

            var placedOnEditForm = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.IsPlacedOnEditForm), true, DataSourceUpdateMode.OnPropertyChanged);
            lciVisibility.DataBindings.Add(placedOnEditForm);

            var canSaveResults = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.CanSaveResults), true, DataSourceUpdateMode.OnPropertyChanged);
            lciSaveResults.DataBindings.Add(canSaveResults);

            var isDataset = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.IsDataset), true, DataSourceUpdateMode.OnPropertyChanged);
            lciAggregationAutomation.DataBindings.Add(isDataset);

            var usesDatasetSample = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.UsesDatasetSample), true, DataSourceUpdateMode.OnPropertyChanged);
            lciDatasetSampleFilename.DataBindings.Add(usesDatasetSample);
            // The sample table item follows the same property as the sample file item, through its
            // own binding instance.
            var usesDatasetSampleTable = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.UsesDatasetSample), true, DataSourceUpdateMode.OnPropertyChanged);
            lciDatasetTable.DataBindings.Add(usesDatasetSampleTable);

            // Follows IsPlacedOnEditForm like lciVisibility. ResetOptionsThatNoLongerApply clears
            // the flag when this item would be hidden.
            var commitVisibility = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.IsPlacedOnEditForm), true, DataSourceUpdateMode.OnPropertyChanged);
            lciCommitBeforeExecution.DataBindings.Add(commitVisibility);

            var canAggregate = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.CanAggregate), true, DataSourceUpdateMode.OnPropertyChanged);
            lciAggregation.DataBindings.Add(canAggregate);

            var sourceIsList = new Framework.Win.Objects.LayoutItemVisibilityBinding(nameof(DevExpress.XtraLayout.BaseLayoutItem.Visibility), Automation, nameof(Automation.SourceIsList), true, DataSourceUpdateMode.OnPropertyChanged);
            lciContinueToNextSourceOnFailure.DataBindings.Add(sourceIsList);
        }

        private void InitializeLookupEdits()
        {
            ecbPlacement.Properties.EnumType = typeof(Framework.Automations.AutomationPlacement);
            // GridRow, Form and Edit are other names of Grid, Validation and EditForm, which the screens load.
            ecbPlacement.Properties.EnumList = Enum.GetValues(typeof(Framework.Automations.AutomationPlacement)).Cast<Enum>()
                .Where(p => p is not (Framework.Automations.AutomationPlacement.GridRow or Framework.Automations.AutomationPlacement.Form or Framework.Automations.AutomationPlacement.Edit)).ToList();
            ecbEvent.Properties.EnumType = typeof(Framework.Automations.AutomationEvent);

            // Lists the table names of the sample dataset, or no list when DatasetSource is null.
            lueDatasetTable.Properties.DataSource = Automation.DatasetSource?.Tables.Cast<System.Data.DataTable>().Select(t => t.TableName).ToList();

            Framework.Win.Helpers.AutomationUIHelper.InitializeTypeRepositoryItemLookupEdit(lueSource.Properties, true, false, false, true);
            // The variable list is built once here and rebuilt on each popup by
            // lueEventParameterVariable_QueryPopUp.
            Framework.Win.Helpers.AutomationUIHelper.InitializeVariableLookupEdit(lueEventParameterVariable, Automation.GetVariables());
        }

        private void InitializeAggregationAutomation()
        {
            var view = lueAggregationAutomation.Properties.View;
            // The columns are rebuilt on every call, because the method also runs on each popup.
            view.Columns.Clear();
            view.Columns.AddVisible("FileName");
            view.Columns.AddVisible("Description");
            view.OptionsView.ShowColumnHeaders = false;

            // The list excludes the automation's own file and keeps the file already selected even
            // if it no longer loads as an aggregating automation. Every other file is kept only
            // when LoadAggregatingAutomation returns an automation for it, which loads each
            // candidate on every popup.
            lueAggregationAutomation.Properties.DataSource = Framework.Automations.AutomationStore.GetFiles()
                .Where(f => !string.Equals(f.FileName, Automation.FullFilename, StringComparison.OrdinalIgnoreCase)
                    && (f.FileName == Automation.AggregationAutomation
                        || Framework.Automations.AutomationHelper.LoadAggregatingAutomation(f.FileName) != null)).ToList();
        }

        private void lueAggregationAutomation_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Rebuilds the list on each popup, so newly saved automations appear.
            InitializeAggregationAutomation();
        }

        private void lueAggregationAutomation_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A button of kind Combo clears the choice, and the binding then writes null to
            // AggregationAutomation.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                lueAggregationAutomation.EditValue = null;
        }

        private void InitializeEventParameter()
        {
            // Without a source type the parameter list keeps whatever it held before.
            if (Automation?.SourceType == null)
                return;

            var managed = new List<string>();
            // For BaseDBItem types the list holds only the XPO persistent members, sorted by name.
            if (Automation.SourceType.IsSubclassOf(typeof(Framework.XPO.BaseDBItem)))
            {
                var session = new Framework.XPO.DBItemSession();
                var classInfo = session.GetClassInfo(Automation.SourceType);
                // Without XPO class info the method returns and the previous list is kept.
                if (classInfo == null)
                    return;
                managed = classInfo.PersistentProperties.Cast<DevExpress.Xpo.Metadata.XPMemberInfo>().OrderBy(p => p.Name).Select(p => p.Name).ToList();
            }
            else
                managed = Automation.SourceType.GetProperties().Select(p => p.Name).ToList();
            ccbEventParameter.Properties.DataSource = managed;
        }

        private void eeVisibility_BeforeEditorShow(object? sender, EventArgs e)
        {
            // Set right before each editor show, so the expression editor follows the current
            // SourceType rather than the type at construction.
            eeVisibility.Properties.IncludeNonPersistentProperties = true;
            eeVisibility.Properties.ObjectType = Automation.SourceType;
        }

        private void lueEventParameter_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Rebuilds the parameter list on each popup, so a changed source type shows its own
            // properties.
            InitializeEventParameter();
        }

        public bool AcceptAutomation()
        {
            bool result = false;
            var fileName = AutomationFilePath;

            // From here on every required-field edit runs the full validation.
            _showValidationErrors = true;
            ValidateAutomation(fileName);
            if (dxErrorProvider.HasErrors)
            {
                // Validation failed, so the user is taken to the first marked field and nothing is
                // saved.
                FocusFirstInvalidField();
                return result;
            }

            // The warning only asks; any answer other than Yes cancels the save.
            if (Automation.IsPlacedOnEvent && Automation.HasWarningValidities() &&
                DevExpress.XtraEditors.XtraMessageBox.Show(Framework.Localization.Messages.Automation.Automation_WarningValiditiesOnEvent, Framework.Localization.Messages.Automation.Warning, System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                return result;

            // A value assignment on the source itself that changes one of the event parameters
            // would raise the very event this automation is placed on again.
            if (Automation.IsPlacedOnEventWithParameter)
            {
                // Only top-level ValueAssignment actions count here: those that do not create a
                // result and that act on the source itself with no ApplyAt. Example: event
                // parameters include "Status" and one such action assigns "Status", so the save is
                // refused.
                if (Automation.Actions
                    .Where(a => a.AutomationActionType == Framework.Automations.AutomationActionType.ValueAssignment && !a.ResultCreate
                        && a.Source.SourceType == Framework.Automations.AutomationInputType.Source && string.IsNullOrEmpty(a.Source.ApplyAt))
                    .SelectMany(a => a.ValueAssignments)
                    .Any(va => !string.IsNullOrEmpty(va.Property) && Automation.EventParameter.Contains(va.Property)))
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(Framework.Localization.Messages.Automation.Automation_ErrorCircularOnChanged, Framework.Localization.Messages.Automation.Error, System.Windows.Forms.MessageBoxButtons.OK);
                    return result;
                }
            }

            // An action may not, directly or through other automations, run this very automation —
            // the execution would run forever, however carefully each single action was configured.
            var chain = FindSelfCall(fileName);
            if (chain != null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(AutomationUIStrings.Automation_SelfCall, string.Join(" → ", chain)),
                    Framework.Localization.Messages.Automation.Error,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
                return result;
            }

            // Saves under the old name, so the store receives both the new and the previous
            // filename.
            Framework.Automations.AutomationStore.Save(Automation, _originalFilename);
            Automation.FullFilenameAndPath = Automation.Filename;
            // Recording the saved name as the original lets a later accept compare against this
            // file, so saving again unchanged is not reported as a duplicate.
            _originalFilename = Automation.FullFilename;
            _isNew = false;
            result = true;

            return result;
        }

        /// <summary>
        /// Walks the automations called (at any depth) by this one's actions and returns the first
        /// call chain that runs the edited automation again — its display names from the edited
        /// automation down to the call back into it, or null when there is no circular call.
        /// </summary>
        private List<string>? FindSelfCall(string selfFileName)
        {
            // selfPath is the store path for the edited file name. Every reference is compared
            // with it, ignoring case.
            var selfPath = Framework.Automations.AutomationStore.GetFilename(selfFileName);
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The chain starts with the edited automation's display name.
            return FindSelfCall(Automation, selfPath, new List<string> { GetDisplayName(Automation) }, visited);
        }

        /// <summary>
        /// Depth-first search. It returns at the first reference found that resolves to selfPath,
        /// so only one chain is reported even when there are several.
        /// </summary>
        private List<string>? FindSelfCall(Framework.Automations.Automation automation, string selfPath, List<string> chain, HashSet<string> visited)
        {
            // Called automations are loaded from the store, so an unsaved edit of a called
            // automation does not hide a circular call.
            foreach (string reference in GetCalledAutomations(automation.Actions))
            {
                var referencedPath = ResolveCalledAutomationPath(reference, selfPath);
                // References that resolve to no existing file and are not the edited one are
                // skipped.
                if (referencedPath == null)
                    continue;

                if (string.Equals(referencedPath, selfPath, StringComparison.OrdinalIgnoreCase))
                    return chain.Append(GetDisplayName(Automation)).ToList();

                // Each other file is loaded at most once, so B and C calling each other cannot
                // recurse forever.
                if (!visited.Add(referencedPath))
                    continue;

                var referenced = Framework.Automations.AutomationStore.Load(referencedPath);
                // A file that exists but does not load is skipped, not treated as an error.
                if (referenced == null)
                    continue;

                // Each branch gets its own copy of the chain, so a dead end does not leave names
                // behind.
                var found = FindSelfCall(referenced, selfPath, chain.Append(GetDisplayName(referenced)).ToList(), visited);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The automations (file reference or UID) called by any action of the tree, at any depth.</summary>
        private static IEnumerable<string> GetCalledAutomations(IEnumerable<Framework.Automations.AutomationAction> actions)
        {
            // Yields an action's own reference before those of its nested actions, walking the
            // whole action tree.
            foreach (var action in actions)
            {
                if (action.AutomationActionType == Framework.Automations.AutomationActionType.Automation && !string.IsNullOrEmpty(action.Automation))
                    yield return action.Automation;

                foreach (var nested in GetCalledAutomations(action.Actions))
                    yield return nested;
            }
        }

        /// <summary>The file-reference path of a called automation, which is either stored that way or as a UID.</summary>
        private static string? ResolveCalledAutomationPath(string reference, string selfPath)
        {
            // GetFilename turns the reference, whether a file reference or a UID, into a store
            // path.
            var path = Framework.Automations.AutomationStore.GetFilename(reference);
            // The edited path is accepted even when no file exists yet, so a new automation that
            // calls its own future name is still caught.
            return string.Equals(path, selfPath, StringComparison.OrdinalIgnoreCase) || Framework.Automations.AutomationStore.Exists(path) ? path : null;
        }

        private static string GetDisplayName(Framework.Automations.Automation automation)
        {
            // Falls back to Name when there is no localized name.
            return !string.IsNullOrEmpty(automation.LocalizedName) ? automation.LocalizedName : automation.Name;
        }

        /// <summary>
        /// Records a validation error for every required field that is empty or invalid, so all of
        /// them are reported together instead of one at a time.
        /// </summary>
        private void ValidateAutomation(string? fileName)
        {
            // Clears every mark first, so fields the user has fixed lose their old errors.
            dxErrorProvider.ClearErrors();

            // An empty name and a name with invalid characters get the same message.
            if (string.IsNullOrEmpty(Automation.Filename) || Automation.Filename.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                dxErrorProvider.SetError(teName, Framework.Localization.Messages.Automation.Automation_Invalid_Filename);

            // Checks for a collision when the automation is new, has no original name, or has been
            // renamed. Example: loaded as "Export", renamed to "Export2" while "Export2" exists,
            // gives an error. Leaving "Export" unchanged does not.
            if ((_isNew || string.IsNullOrEmpty(_originalFilename) || !string.Equals(_originalFilename, Automation.FullFilename, StringComparison.OrdinalIgnoreCase))
                && Framework.Automations.AutomationStore.Exists(fileName))
                dxErrorProvider.SetError(teName, Framework.Localization.Messages.Automation.Automation_FileAlreadyExists);

            if (string.IsNullOrEmpty(Automation.Name))
                dxErrorProvider.SetError(teTitle, Framework.Localization.Messages.Automation.Automation_Empty_Title);

            if (Automation.SourceType == null)
                dxErrorProvider.SetError(lueSource, Framework.Localization.Messages.Automation.Automation_Empty_Source);

            if (Automation.IsPlacedOnEvent)
            {
                // Event is nullable, and event placements need a value.
                if (!Automation.Event.HasValue)
                    dxErrorProvider.SetError(ecbEvent, Framework.Localization.Messages.Automation.Required);
            }

            if (Automation.IsPlacedOnEventWithParameter)
            {
                // At least one non-blank parameter is required; blank entries do not count.
                if (!Automation.EventParameter.Any(p => !string.IsNullOrWhiteSpace(p)))
                    dxErrorProvider.SetError(ccbEventParameter, Framework.Localization.Messages.Automation.Required);
            }

            // Guid.Empty means no variable and is allowed. Any other GUID must still match a
            // variable of the automation.
            if (Automation.IsPlacedOnEventWithParameter && Automation.EventParameterVariable != Guid.Empty &&
                !Automation.Variables.Any(v => v.Guid == Automation.EventParameterVariable))
                dxErrorProvider.SetError(lueEventParameterVariable, AutomationUIStrings.Automation_EventVariableNotFound);

            if (Automation.UsesDatasetSample && string.IsNullOrEmpty(Automation.DatasetTable))
                dxErrorProvider.SetError(lueDatasetTable, Framework.Localization.Messages.Automation.Required);

            // An automation that receives an aggregation needs a source that resolves.
            if (Automation.ReceivesAggregation && Automation.GetAggregationSource() == null)
                dxErrorProvider.SetError(lueAggregationAutomation, AutomationUIStrings.Automation_AggregationSourceNotFound);
        }

        private void beDatasetSampleFilename_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            switch (e.Button.Kind)
            {
                case DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis:
                    var fileName = Framework.Win.Helpers.AutomationUIHelper.SelectDatasetSampleFile(this);
                    if (string.IsNullOrEmpty(fileName))
                        return;

                    // Setting Text goes through the EditValue binding into DatasetSampleFilename.
                    // The table list is then rebuilt from the automation's DatasetSource.
                    beDatasetSampleFilename.Text = fileName;
                    lueDatasetTable.Properties.DataSource = Automation.DatasetSource?.Tables.Cast<System.Data.DataTable>().Select(t => t.TableName).ToList();
                    break;
                case DevExpress.XtraEditors.Controls.ButtonPredefines.Minus:
                    // The Minus-kind button opens a preview of the dataset, not a removal.
                    Framework.Win.Helpers.AutomationUIHelper.DatasetPreview(this, Automation);
                    break;
            }
        }

        private void lueEventParameterVariable_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Rebuilt on each popup, so variables added since construction can be chosen.
            lueEventParameterVariable.Properties.DataSource = Automation.GetVariables().ToList();
        }

        private void lueEventParameterVariable_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (sender is not DevExpress.XtraEditors.LookUpEdit owner)
                return;

            if (e.Button.Kind != DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                return;

            // Clearing writes Guid.Empty through the binding's DataSourceNullValue.
            owner.EditValue = null;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns dxErrorProvider, which was created with it, so it is disposed here.
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Captions, positions and the kinds of the editor buttons come from the resource file, and
        /// the popup and button handlers are wired here. The Ellipsis, Minus and Combo kinds tested
        /// in the handlers depend on those resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucAutomation));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject appearance153 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject appearance154 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject appearance155 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject appearance156 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject appearance157 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject appearance158 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject appearance159 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject appearance160 = new DevExpress.Utils.SerializableAppearanceObject();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            ceContinueToNextSourceOnFailure = new DevExpress.XtraEditors.CheckEdit();
            automationAggregation = new AutomationAggregation();
            lueEventParameterVariable = new DevExpress.XtraEditors.LookUpEdit();
            ceCommitBeforeExecution = new DevExpress.XtraEditors.CheckEdit();
            seIndex = new DevExpress.XtraEditors.SpinEdit();
            lblIndexOrder = new DevExpress.XtraEditors.LabelControl();
            beDatasetSampleFilename = new DevExpress.XtraEditors.ButtonEdit();
            lueDatasetTable = new DevExpress.XtraEditors.GridLookUpEdit();
            lueAggregationAutomation = new DevExpress.XtraEditors.SearchLookUpEdit();
            lueAggregationAutomationView = new DevExpress.XtraGrid.Views.Grid.GridView();
            ceEnableUI = new DevExpress.XtraEditors.CheckEdit();
            ceEnabled = new DevExpress.XtraEditors.CheckEdit();
            ceSaveResults = new DevExpress.XtraEditors.CheckEdit();
            iseIcon = new Framework.Win.Controls.Editor.SvgImageSelectEdit();
            ecbPlacement = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            eeVisibility = new Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit();
            lueSource = new DevExpress.XtraEditors.SearchLookUpEdit();
            searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            teName = new DevExpress.XtraEditors.TextEdit();
            lueGridConfiguration = new DevExpress.XtraEditors.SearchLookUpEdit();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            colGridConfigurationDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            colGridConfigurationSubFolderFileFullName = new DevExpress.XtraGrid.Columns.GridColumn();
            ecbEvent = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            ccbEventParameter = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            teTitle = new DevExpress.XtraEditors.TextEdit();
            meDescription = new DevExpress.XtraEditors.MemoEdit();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            lcgGeneral = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            lcgScriptActionPackage = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            lcgProperties = new DevExpress.XtraLayout.LayoutControlGroup();
            lciTitle = new DevExpress.XtraLayout.LayoutControlItem();
            lciIcon = new DevExpress.XtraLayout.LayoutControlItem();
            lciName = new DevExpress.XtraLayout.LayoutControlItem();
            lciDescription = new DevExpress.XtraLayout.LayoutControlItem();
            lciSource = new DevExpress.XtraLayout.LayoutControlItem();
            lciAggregationAutomation = new DevExpress.XtraLayout.LayoutControlItem();
            lciDatasetSampleFilename = new DevExpress.XtraLayout.LayoutControlItem();
            lciDatasetTable = new DevExpress.XtraLayout.LayoutControlItem();
            lciPlacement = new DevExpress.XtraLayout.LayoutControlItem();
            lciIndex = new DevExpress.XtraLayout.LayoutControlItem();
            lciIndexOrder = new DevExpress.XtraLayout.LayoutControlItem();
            lciEvent = new DevExpress.XtraLayout.LayoutControlItem();
            lciEventParameter = new DevExpress.XtraLayout.LayoutControlItem();
            lciEventParameterVariable = new DevExpress.XtraLayout.LayoutControlItem();
            lciGridConfiguration = new DevExpress.XtraLayout.LayoutControlItem();
            lciVisibility = new DevExpress.XtraLayout.LayoutControlItem();
            lciAggregation = new DevExpress.XtraLayout.LayoutControlItem();
            lcgExecution = new DevExpress.XtraLayout.LayoutControlGroup();
            lciEnabled = new DevExpress.XtraLayout.LayoutControlItem();
            lciSaveResults = new DevExpress.XtraLayout.LayoutControlItem();
            lciEnableUI = new DevExpress.XtraLayout.LayoutControlItem();
            lciCommitBeforeExecution = new DevExpress.XtraLayout.LayoutControlItem();
            lciContinueToNextSourceOnFailure = new DevExpress.XtraLayout.LayoutControlItem();
            dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            tlcolFile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ceContinueToNextSourceOnFailure.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueEventParameterVariable.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ceCommitBeforeExecution.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)seIndex.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)beDatasetSampleFilename.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueDatasetTable.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueAggregationAutomation.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueAggregationAutomationView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ceEnableUI.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ceEnabled.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ceSaveResults.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)iseIcon.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ecbPlacement.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)eeVisibility.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueSource.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lueGridConfiguration.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ecbEvent.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ccbEventParameter.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teTitle.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)meDescription.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgGeneral).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgScriptActionPackage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciTitle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciIcon).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAggregationAutomation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDatasetSampleFilename).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDatasetTable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciPlacement).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciIndex).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciIndexOrder).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEvent).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEventParameter).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEventParameterVariable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciGridConfiguration).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciVisibility).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciAggregation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcgExecution).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEnabled).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSaveResults).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciEnableUI).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciCommitBeforeExecution).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciContinueToNextSourceOnFailure).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dxErrorProvider).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView2).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(ceContinueToNextSourceOnFailure);
            layoutControl1.Controls.Add(automationAggregation);
            layoutControl1.Controls.Add(lueEventParameterVariable);
            layoutControl1.Controls.Add(ceCommitBeforeExecution);
            layoutControl1.Controls.Add(seIndex);
            layoutControl1.Controls.Add(lblIndexOrder);
            layoutControl1.Controls.Add(beDatasetSampleFilename);
            layoutControl1.Controls.Add(lueDatasetTable);
            layoutControl1.Controls.Add(lueAggregationAutomation);
            layoutControl1.Controls.Add(ceEnableUI);
            layoutControl1.Controls.Add(ceEnabled);
            layoutControl1.Controls.Add(ceSaveResults);
            layoutControl1.Controls.Add(iseIcon);
            layoutControl1.Controls.Add(ecbPlacement);
            layoutControl1.Controls.Add(eeVisibility);
            layoutControl1.Controls.Add(lueSource);
            layoutControl1.Controls.Add(teName);
            layoutControl1.Controls.Add(lueGridConfiguration);
            layoutControl1.Controls.Add(ecbEvent);
            layoutControl1.Controls.Add(ccbEventParameter);
            layoutControl1.Controls.Add(teTitle);
            layoutControl1.Controls.Add(meDescription);
            resources.ApplyResources(layoutControl1, "layoutControl1");
            layoutControl1.Name = "layoutControl1";
            layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(965, 383, 650, 400);
            layoutControl1.Root = Root;
            // 
            // ceContinueToNextSourceOnFailure
            // 
            resources.ApplyResources(ceContinueToNextSourceOnFailure, "ceContinueToNextSourceOnFailure");
            ceContinueToNextSourceOnFailure.Name = "ceContinueToNextSourceOnFailure";
            ceContinueToNextSourceOnFailure.Properties.Caption = resources.GetString("ceContinueToNextSourceOnFailure.Properties.Caption");
            ceContinueToNextSourceOnFailure.StyleController = layoutControl1;
            // 
            // automationAggregation
            // 
            resources.ApplyResources(automationAggregation, "automationAggregation");
            automationAggregation.Name = "automationAggregation";
            // 
            // lueEventParameterVariable
            // 
            resources.ApplyResources(lueEventParameterVariable, "lueEventParameterVariable");
            lueEventParameterVariable.Name = "lueEventParameterVariable";
            lueEventParameterVariable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueEventParameterVariable.Properties.Buttons"))), new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueEventParameterVariable.Properties.Buttons1"))) });
            lueEventParameterVariable.Properties.NullText = resources.GetString("lueEventParameterVariable.Properties.NullText");
            lueEventParameterVariable.StyleController = layoutControl1;
            lueEventParameterVariable.QueryPopUp += lueEventParameterVariable_QueryPopUp;
            lueEventParameterVariable.ButtonClick += lueEventParameterVariable_ButtonClick;
            // 
            // ceCommitBeforeExecution
            // 
            resources.ApplyResources(ceCommitBeforeExecution, "ceCommitBeforeExecution");
            ceCommitBeforeExecution.Name = "ceCommitBeforeExecution";
            ceCommitBeforeExecution.Properties.Caption = resources.GetString("ceCommitBeforeExecution.Properties.Caption");
            ceCommitBeforeExecution.StyleController = layoutControl1;
            // 
            // seIndex
            // 
            resources.ApplyResources(seIndex, "seIndex");
            seIndex.Name = "seIndex";
            seIndex.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("seIndex.Properties.Buttons"))) });
            seIndex.StyleController = layoutControl1;
            // 
            // lblIndexOrder
            // 
            lblIndexOrder.AllowHtmlString = true;
            lblIndexOrder.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.DisabledText;
            lblIndexOrder.Appearance.Options.UseForeColor = true;
            lblIndexOrder.Appearance.Options.UseTextOptions = true;
            lblIndexOrder.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(lblIndexOrder, "lblIndexOrder");
            lblIndexOrder.Name = "lblIndexOrder";
            lblIndexOrder.StyleController = layoutControl1;
            // 
            // beDatasetSampleFilename
            // 
            resources.ApplyResources(beDatasetSampleFilename, "beDatasetSampleFilename");
            beDatasetSampleFilename.Name = "beDatasetSampleFilename";
            beDatasetSampleFilename.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("beDatasetSampleFilename.Properties.Buttons"))), new DevExpress.XtraEditors.Controls.EditorButton() });
            beDatasetSampleFilename.StyleController = layoutControl1;
            beDatasetSampleFilename.ButtonClick += beDatasetSampleFilename_ButtonClick;
            // 
            // lueDatasetTable
            // 
            resources.ApplyResources(lueDatasetTable, "lueDatasetTable");
            lueDatasetTable.Name = "lueDatasetTable";
            lueDatasetTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueDatasetTable.Properties.Buttons"))) });
            lueDatasetTable.Properties.NullText = resources.GetString("lueDatasetTable.Properties.NullText");
            lueDatasetTable.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            lueDatasetTable.StyleController = layoutControl1;
            // 
            // lueAggregationAutomation
            // 
            resources.ApplyResources(lueAggregationAutomation, "lueAggregationAutomation");
            lueAggregationAutomation.Name = "lueAggregationAutomation";
            lueAggregationAutomation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueAggregationAutomation.Properties.Buttons"))), new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueAggregationAutomation.Properties.Buttons1"))) });
            lueAggregationAutomation.Properties.DisplayMember = "FileName";
            lueAggregationAutomation.Properties.NullText = resources.GetString("lueAggregationAutomation.Properties.NullText");
            lueAggregationAutomation.Properties.PopupView = lueAggregationAutomationView;
            lueAggregationAutomation.Properties.ValueMember = "SubFolderFileFullName";
            lueAggregationAutomation.StyleController = layoutControl1;
            lueAggregationAutomation.QueryPopUp += lueAggregationAutomation_QueryPopUp;
            lueAggregationAutomation.ButtonClick += lueAggregationAutomation_ButtonClick;
            // 
            // lueAggregationAutomationView
            // 
            lueAggregationAutomationView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            lueAggregationAutomationView.Name = "lueAggregationAutomationView";
            lueAggregationAutomationView.OptionsSelection.EnableAppearanceFocusedCell = false;
            lueAggregationAutomationView.OptionsView.ShowGroupPanel = false;
            // 
            // ceEnableUI
            // 
            resources.ApplyResources(ceEnableUI, "ceEnableUI");
            ceEnableUI.Name = "ceEnableUI";
            ceEnableUI.Properties.Caption = resources.GetString("ceEnableUI.Properties.Caption");
            ceEnableUI.StyleController = layoutControl1;
            // 
            // ceEnabled
            // 
            resources.ApplyResources(ceEnabled, "ceEnabled");
            ceEnabled.Name = "ceEnabled";
            ceEnabled.Properties.Caption = resources.GetString("ceEnabled.Properties.Caption");
            ceEnabled.StyleController = layoutControl1;
            // 
            // ceSaveResults
            // 
            resources.ApplyResources(ceSaveResults, "ceSaveResults");
            ceSaveResults.Name = "ceSaveResults";
            ceSaveResults.Properties.Caption = resources.GetString("ceSaveResults.Properties.Caption");
            ceSaveResults.StyleController = layoutControl1;
            // 
            // iseIcon
            // 
            resources.ApplyResources(iseIcon, "iseIcon");
            iseIcon.Name = "iseIcon";
            iseIcon.Properties.ImageNameProperty = "";
            iseIcon.Properties.NullText = resources.GetString("iseIcon.Properties.NullText");
            iseIcon.Properties.SelectedImageName = "";
            iseIcon.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            iseIcon.SelectedImageName = "";
            iseIcon.StyleController = layoutControl1;
            // 
            // ecbPlacement
            // 
            resources.ApplyResources(ecbPlacement, "ecbPlacement");
            ecbPlacement.Name = "ecbPlacement";
            ecbPlacement.Properties.AllowClear = false;
            ecbPlacement.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("ecbPlacement.Properties.Buttons"))) });
            ecbPlacement.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ecbPlacement.StyleController = layoutControl1;
            // 
            // eeVisibility
            // 
            resources.ApplyResources(eeVisibility, "eeVisibility");
            eeVisibility.Name = "eeVisibility";
            eeVisibility.Properties.AutoHeight = (bool)resources.GetObject("eeVisibility.Properties.AutoHeight");
            eeVisibility.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            eeVisibility.Properties.Columns = null;
            eeVisibility.Properties.IncludeNonPersistentProperties = false;
            eeVisibility.StyleController = layoutControl1;
            // 
            // lueSource
            // 
            resources.ApplyResources(lueSource, "lueSource");
            lueSource.Name = "lueSource";
            lueSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueSource.Properties.Buttons"))) });
            lueSource.Properties.DisplayMember = "Name";
            lueSource.Properties.NullText = resources.GetString("lueSource.Properties.NullText");
            lueSource.Properties.PopupSizeable = false;
            lueSource.Properties.PopupView = searchLookUpEdit1View;
            lueSource.StyleController = layoutControl1;
            // 
            // searchLookUpEdit1View
            // 
            searchLookUpEdit1View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumn2 });
            searchLookUpEdit1View.DetailHeight = 284;
            searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            searchLookUpEdit1View.OptionsEditForm.PopupEditFormWidth = 686;
            searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn2
            // 
            resources.ApplyResources(gridColumn2, "gridColumn2");
            gridColumn2.FieldName = "FullName";
            gridColumn2.Name = "gridColumn2";
            // 
            // teName
            // 
            resources.ApplyResources(teName, "teName");
            teName.Name = "teName";
            teName.StyleController = layoutControl1;
            // 
            // lueGridConfiguration
            // 
            resources.ApplyResources(lueGridConfiguration, "lueGridConfiguration");
            lueGridConfiguration.Name = "lueGridConfiguration";
            lueGridConfiguration.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lueGridConfiguration.Properties.Buttons"))) });
            lueGridConfiguration.Properties.DisplayMember = "Description";
            lueGridConfiguration.Properties.NullText = resources.GetString("lueGridConfiguration.Properties.NullText");
            lueGridConfiguration.Properties.PopupView = gridView1;
            lueGridConfiguration.Properties.ValueMember = "SubFolderFileFullName";
            lueGridConfiguration.StyleController = layoutControl1;
            // 
            // gridView1
            // 
            gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colGridConfigurationDescription, colGridConfigurationSubFolderFileFullName });
            gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView1.Name = "gridView1";
            gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colGridConfigurationDescription
            // 
            resources.ApplyResources(colGridConfigurationDescription, "colGridConfigurationDescription");
            colGridConfigurationDescription.FieldName = "Description";
            colGridConfigurationDescription.Name = "colGridConfigurationDescription";
            // 
            // colGridConfigurationSubFolderFileFullName
            // 
            resources.ApplyResources(colGridConfigurationSubFolderFileFullName, "colGridConfigurationSubFolderFileFullName");
            colGridConfigurationSubFolderFileFullName.FieldName = "SubFolderFileFullName";
            colGridConfigurationSubFolderFileFullName.Name = "colGridConfigurationSubFolderFileFullName";
            // 
            // ecbEvent
            // 
            resources.ApplyResources(ecbEvent, "ecbEvent");
            ecbEvent.Name = "ecbEvent";
            ecbEvent.Properties.AllowClear = false;
            ecbEvent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("ecbEvent.Properties.Buttons"))) });
            ecbEvent.Properties.PopupSizeable = true;
            ecbEvent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ecbEvent.StyleController = layoutControl1;
            // 
            // ccbEventParameter
            // 
            resources.ApplyResources(ccbEventParameter, "ccbEventParameter");
            ccbEventParameter.Name = "ccbEventParameter";
            ccbEventParameter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("ccbEventParameter.Properties.Buttons"))) });
            ccbEventParameter.StyleController = layoutControl1;
            ccbEventParameter.QueryPopUp += lueEventParameter_QueryPopUp;
            // 
            // teTitle
            // 
            resources.ApplyResources(teTitle, "teTitle");
            teTitle.Name = "teTitle";
            resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
            editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            teTitle.StyleController = layoutControl1;
            // 
            // meDescription
            // 
            resources.ApplyResources(meDescription, "meDescription");
            meDescription.Name = "meDescription";
            resources.ApplyResources(editorButtonImageOptions2, "editorButtonImageOptions2");
            editorButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            meDescription.StyleController = layoutControl1;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcgGeneral });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new System.Drawing.Size(846, 899);
            Root.TextVisible = false;
            // 
            // lcgGeneral
            // 
            lcgGeneral.CaptionImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("lcgGeneral.CaptionImageOptions.SvgImage");
            lcgGeneral.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            lcgGeneral.GroupBordersVisible = false;
            lcgGeneral.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlGroup1 });
            lcgGeneral.Location = new System.Drawing.Point(0, 0);
            lcgGeneral.Name = "lcgGeneral";
            lcgGeneral.Size = new System.Drawing.Size(846, 899);
            resources.ApplyResources(lcgGeneral, "lcgGeneral");
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlGroup2 });
            layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new System.Drawing.Size(846, 899);
            // 
            // layoutControlGroup2
            // 
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcgScriptActionPackage });
            layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            layoutControlGroup2.Name = "layoutControlGroup2";
            layoutControlGroup2.Size = new System.Drawing.Size(846, 899);
            layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            // 
            // lcgScriptActionPackage
            // 
            lcgScriptActionPackage.CaptionImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("lcgScriptActionPackage.CaptionImageOptions.SvgImage");
            lcgScriptActionPackage.CaptionImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            lcgScriptActionPackage.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlGroup3 });
            lcgScriptActionPackage.Location = new System.Drawing.Point(0, 0);
            lcgScriptActionPackage.Name = "lcgScriptActionPackage";
            lcgScriptActionPackage.Size = new System.Drawing.Size(846, 899);
            lcgScriptActionPackage.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            resources.ApplyResources(lcgScriptActionPackage, "lcgScriptActionPackage");
            // 
            // layoutControlGroup3
            // 
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcgProperties });
            layoutControlGroup3.Location = new System.Drawing.Point(0, 0);
            layoutControlGroup3.Name = "layoutControlGroup3";
            layoutControlGroup3.Size = new System.Drawing.Size(820, 846);
            // 
            // lcgProperties
            // 
            lcgProperties.GroupBordersVisible = false;
            lcgProperties.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciTitle, lciIcon, lciName, lciDescription, lciSource, lciAggregationAutomation, lciDatasetSampleFilename, lciDatasetTable, lciPlacement, lciIndex, lciIndexOrder, lciEvent, lciEventParameter, lciEventParameterVariable, lciGridConfiguration, lciVisibility, lciAggregation, lcgExecution });
            lcgProperties.Location = new System.Drawing.Point(0, 0);
            lcgProperties.Name = "lcgProperties";
            lcgProperties.Size = new System.Drawing.Size(820, 846);
            resources.ApplyResources(lcgProperties, "lcgProperties");
            // 
            // lciTitle
            // 
            lciTitle.Control = teTitle;
            lciTitle.Location = new System.Drawing.Point(0, 0);
            lciTitle.Name = "lciTitle";
            lciTitle.Size = new System.Drawing.Size(780, 34);
            resources.ApplyResources(lciTitle, "lciTitle");
            lciTitle.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciIcon
            // 
            lciIcon.Control = iseIcon;
            lciIcon.Location = new System.Drawing.Point(780, 0);
            lciIcon.MaxSize = new System.Drawing.Size(40, 34);
            lciIcon.MinSize = new System.Drawing.Size(40, 34);
            lciIcon.Name = "lciIcon";
            lciIcon.Size = new System.Drawing.Size(40, 34);
            lciIcon.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(lciIcon, "lciIcon");
            lciIcon.TextVisible = false;
            // 
            // lciName
            // 
            lciName.Control = teName;
            lciName.Location = new System.Drawing.Point(0, 34);
            lciName.Name = "lciName";
            lciName.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciName, "lciName");
            lciName.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciDescription
            // 
            lciDescription.Control = meDescription;
            lciDescription.Location = new System.Drawing.Point(0, 68);
            lciDescription.MaxSize = new System.Drawing.Size(0, 60);
            lciDescription.MinSize = new System.Drawing.Size(250, 60);
            lciDescription.Name = "lciDescription";
            lciDescription.Size = new System.Drawing.Size(820, 60);
            lciDescription.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            resources.ApplyResources(lciDescription, "lciDescription");
            lciDescription.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciSource
            // 
            lciSource.Control = lueSource;
            lciSource.Location = new System.Drawing.Point(0, 128);
            lciSource.Name = "lciSource";
            lciSource.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciSource, "lciSource");
            lciSource.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciAggregationAutomation
            // 
            lciAggregationAutomation.Control = lueAggregationAutomation;
            lciAggregationAutomation.Location = new System.Drawing.Point(0, 162);
            lciAggregationAutomation.Name = "lciAggregationAutomation";
            lciAggregationAutomation.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciAggregationAutomation, "lciAggregationAutomation");
            lciAggregationAutomation.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciDatasetSampleFilename
            // 
            lciDatasetSampleFilename.Control = beDatasetSampleFilename;
            lciDatasetSampleFilename.Location = new System.Drawing.Point(0, 196);
            lciDatasetSampleFilename.Name = "lciDatasetSampleFilename";
            lciDatasetSampleFilename.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciDatasetSampleFilename, "lciDatasetSampleFilename");
            lciDatasetSampleFilename.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciDatasetTable
            // 
            lciDatasetTable.Control = lueDatasetTable;
            lciDatasetTable.Location = new System.Drawing.Point(0, 230);
            lciDatasetTable.Name = "lciDatasetTable";
            lciDatasetTable.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciDatasetTable, "lciDatasetTable");
            lciDatasetTable.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciPlacement
            // 
            lciPlacement.Control = ecbPlacement;
            lciPlacement.Location = new System.Drawing.Point(0, 264);
            lciPlacement.Name = "lciPlacement";
            lciPlacement.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciPlacement, "lciPlacement");
            lciPlacement.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciIndex
            // 
            lciIndex.Control = seIndex;
            lciIndex.Location = new System.Drawing.Point(0, 298);
            lciIndex.Name = "lciIndex";
            lciIndex.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciIndex, "lciIndex");
            lciIndex.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciIndexOrder
            // 
            lciIndexOrder.Control = lblIndexOrder;
            lciIndexOrder.Location = new System.Drawing.Point(0, 332);
            lciIndexOrder.Name = "lciIndexOrder";
            lciIndexOrder.Size = new System.Drawing.Size(820, 19);
            resources.ApplyResources(lciIndexOrder, "lciIndexOrder");
            lciIndexOrder.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciEvent
            // 
            lciEvent.Control = ecbEvent;
            lciEvent.Location = new System.Drawing.Point(0, 351);
            lciEvent.Name = "lciEvent";
            lciEvent.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciEvent, "lciEvent");
            lciEvent.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciEventParameter
            // 
            lciEventParameter.Control = ccbEventParameter;
            lciEventParameter.Location = new System.Drawing.Point(0, 385);
            lciEventParameter.Name = "lciEventParameter";
            lciEventParameter.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciEventParameter, "lciEventParameter");
            lciEventParameter.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciEventParameterVariable
            // 
            lciEventParameterVariable.Control = lueEventParameterVariable;
            lciEventParameterVariable.Location = new System.Drawing.Point(0, 419);
            lciEventParameterVariable.Name = "lciEventParameterVariable";
            lciEventParameterVariable.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciEventParameterVariable, "lciEventParameterVariable");
            lciEventParameterVariable.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciGridConfiguration
            // 
            lciGridConfiguration.Control = lueGridConfiguration;
            lciGridConfiguration.Location = new System.Drawing.Point(0, 453);
            lciGridConfiguration.Name = "lciGridConfiguration";
            lciGridConfiguration.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciGridConfiguration, "lciGridConfiguration");
            lciGridConfiguration.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciVisibility
            // 
            lciVisibility.Control = eeVisibility;
            lciVisibility.Location = new System.Drawing.Point(0, 487);
            lciVisibility.Name = "lciVisibility";
            lciVisibility.Size = new System.Drawing.Size(820, 34);
            resources.ApplyResources(lciVisibility, "lciVisibility");
            lciVisibility.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lciAggregation
            // 
            lciAggregation.Control = automationAggregation;
            lciAggregation.Location = new System.Drawing.Point(0, 521);
            lciAggregation.Name = "lciAggregation";
            lciAggregation.Size = new System.Drawing.Size(820, 116);
            resources.ApplyResources(lciAggregation, "lciAggregation");
            lciAggregation.TextSize = new System.Drawing.Size(89, 13);
            // 
            // lcgExecution
            // 
            lcgExecution.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciEnabled, lciSaveResults, lciEnableUI, lciCommitBeforeExecution, lciContinueToNextSourceOnFailure });
            lcgExecution.Location = new System.Drawing.Point(0, 637);
            lcgExecution.Name = "lcgExecution";
            lcgExecution.Size = new System.Drawing.Size(820, 199);
            resources.ApplyResources(lcgExecution, "lcgExecution");
            // 
            // lciEnabled
            // 
            lciEnabled.Control = ceEnabled;
            lciEnabled.Location = new System.Drawing.Point(0, 0);
            lciEnabled.Name = "lciEnabled";
            lciEnabled.Size = new System.Drawing.Size(788, 28);
            resources.ApplyResources(lciEnabled, "lciEnabled");
            lciEnabled.TextVisible = false;
            // 
            // lciSaveResults
            // 
            lciSaveResults.Control = ceSaveResults;
            lciSaveResults.Location = new System.Drawing.Point(0, 28);
            lciSaveResults.Name = "lciSaveResults";
            lciSaveResults.Size = new System.Drawing.Size(788, 28);
            resources.ApplyResources(lciSaveResults, "lciSaveResults");
            lciSaveResults.TextVisible = false;
            // 
            // lciEnableUI
            // 
            lciEnableUI.Control = ceEnableUI;
            lciEnableUI.Location = new System.Drawing.Point(0, 56);
            lciEnableUI.Name = "lciEnableUI";
            lciEnableUI.Size = new System.Drawing.Size(788, 28);
            resources.ApplyResources(lciEnableUI, "lciEnableUI");
            lciEnableUI.TextVisible = false;
            // 
            // lciCommitBeforeExecution
            // 
            lciCommitBeforeExecution.Control = ceCommitBeforeExecution;
            lciCommitBeforeExecution.Location = new System.Drawing.Point(0, 84);
            lciCommitBeforeExecution.Name = "lciCommitBeforeExecution";
            lciCommitBeforeExecution.Size = new System.Drawing.Size(788, 28);
            resources.ApplyResources(lciCommitBeforeExecution, "lciCommitBeforeExecution");
            lciCommitBeforeExecution.TextVisible = false;
            // 
            // lciContinueToNextSourceOnFailure
            // 
            lciContinueToNextSourceOnFailure.Control = ceContinueToNextSourceOnFailure;
            lciContinueToNextSourceOnFailure.Location = new System.Drawing.Point(0, 112);
            lciContinueToNextSourceOnFailure.Name = "lciContinueToNextSourceOnFailure";
            lciContinueToNextSourceOnFailure.Size = new System.Drawing.Size(788, 28);
            resources.ApplyResources(lciContinueToNextSourceOnFailure, "lciContinueToNextSourceOnFailure");
            lciContinueToNextSourceOnFailure.TextVisible = false;
            // 
            // dxErrorProvider
            // 
            dxErrorProvider.ContainerControl = this;
            // 
            // tlcolFile
            // 
            resources.ApplyResources(tlcolFile, "tlcolFile");
            tlcolFile.FieldName = "Filename";
            tlcolFile.Name = "tlcolFile";
            // 
            // gridView2
            // 
            gridView2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView2.Name = "gridView2";
            gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Name = "xucAutomation";
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ceContinueToNextSourceOnFailure.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueEventParameterVariable.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ceCommitBeforeExecution.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)seIndex.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)beDatasetSampleFilename.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueDatasetTable.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueAggregationAutomation.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueAggregationAutomationView).EndInit();
            ((System.ComponentModel.ISupportInitialize)ceEnableUI.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ceEnabled.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ceSaveResults.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)iseIcon.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ecbPlacement.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)eeVisibility.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueSource.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)teName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lueGridConfiguration.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)ecbEvent.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)ccbEventParameter.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teTitle.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)meDescription.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgGeneral).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup2).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgScriptActionPackage).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup3).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciTitle).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciIcon).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDescription).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAggregationAutomation).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDatasetSampleFilename).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDatasetTable).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciPlacement).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciIndex).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciIndexOrder).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEvent).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEventParameter).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEventParameterVariable).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciGridConfiguration).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciVisibility).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciAggregation).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcgExecution).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEnabled).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSaveResults).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciEnableUI).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciCommitBeforeExecution).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciContinueToNextSourceOnFailure).EndInit();
            ((System.ComponentModel.ISupportInitialize)dxErrorProvider).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView2).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Container for the non-visual components; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teName;
        private DevExpress.XtraLayout.LayoutControlItem lciDescription;
        private DevExpress.XtraEditors.SearchLookUpEdit lueSource;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private Framework.Win.Controls.Editor.ExpressionEditor.ExpressionEdit eeVisibility;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbPlacement;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcolFile;
        /// <summary>
        /// Never shown, because the constructor hides its layout item.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit lueGridConfiguration;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private Framework.Win.Controls.Editor.SvgImageSelectEdit iseIcon;
        private DevExpress.XtraLayout.LayoutControlGroup lcgGeneral;
        private DevExpress.XtraEditors.CheckEdit ceSaveResults;
        /// <summary>
        /// Holds one error text per editor. HasErrors after ValidateAutomation decides whether
        /// AcceptAutomation saves.
        /// </summary>
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
        private DevExpress.XtraEditors.CheckEdit ceEnabled;
        private DevExpress.XtraEditors.CheckEdit ceEnableUI;
        private DevExpress.XtraGrid.Columns.GridColumn colGridConfigurationDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colGridConfigurationSubFolderFileFullName;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecbEvent;
        private DevExpress.XtraEditors.CheckedComboBoxEdit ccbEventParameter;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraEditors.GridLookUpEdit lueDatasetTable;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraEditors.ButtonEdit beDatasetSampleFilename;
        private DevExpress.XtraLayout.LayoutControlGroup lcgScriptActionPackage;
        /// <summary>
        /// Bound to Index. Its changes reach UpdateIndexOrder through Item_PropertyChanged.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit seIndex;
        private DevExpress.XtraEditors.CheckEdit ceCommitBeforeExecution;
        private DevExpress.XtraEditors.LookUpEdit lueEventParameterVariable;
        private DevExpress.XtraEditors.TextEdit teTitle;
        private DevExpress.XtraEditors.MemoEdit meDescription;
        /// <summary>
        /// Receives the edited automation as AutomationUpperBase whenever the source type,
        /// placement or aggregation automation changes.
        /// </summary>
        private AutomationAggregation automationAggregation;
        private DevExpress.XtraLayout.LayoutControlGroup lcgProperties;
        private DevExpress.XtraLayout.LayoutControlItem lciIcon;
        private DevExpress.XtraLayout.LayoutControlItem lciEnabled;
        private DevExpress.XtraLayout.LayoutControlItem lciSaveResults;
        private DevExpress.XtraLayout.LayoutControlItem lciEnableUI;
        private DevExpress.XtraLayout.LayoutControlItem lciIndex;
        /// <summary>
        /// Renders the HTML order list built by UpdateIndexOrder.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl lblIndexOrder;
        private DevExpress.XtraLayout.LayoutControlItem lciIndexOrder;
        private DevExpress.XtraLayout.LayoutControlItem lciName;
        private DevExpress.XtraLayout.LayoutControlItem lciTitle;
        private DevExpress.XtraLayout.LayoutControlItem lciSource;
        private DevExpress.XtraLayout.LayoutControlItem lciDatasetSampleFilename;
        private DevExpress.XtraLayout.LayoutControlItem lciDatasetTable;
        private DevExpress.XtraLayout.LayoutControlItem lciPlacement;
        private DevExpress.XtraLayout.LayoutControlItem lciAggregation;
        private DevExpress.XtraLayout.LayoutControlItem lciEvent;
        private DevExpress.XtraLayout.LayoutControlItem lciEventParameter;
        private DevExpress.XtraLayout.LayoutControlItem lciEventParameterVariable;
        private DevExpress.XtraLayout.LayoutControlItem lciVisibility;
        private DevExpress.XtraLayout.LayoutControlItem lciCommitBeforeExecution;
        private DevExpress.XtraLayout.LayoutControlItem lciGridConfiguration;
        private DevExpress.XtraLayout.LayoutControlGroup lcgExecution;
        private DevExpress.XtraEditors.CheckEdit ceContinueToNextSourceOnFailure;
        private DevExpress.XtraLayout.LayoutControlItem lciContinueToNextSourceOnFailure;
        /// <summary>
        /// Its list holds store files, showing FileName and storing SubFolderFileFullName in
        /// AggregationAutomation.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit lueAggregationAutomation;
        private DevExpress.XtraGrid.Views.Grid.GridView lueAggregationAutomationView;
        private DevExpress.XtraLayout.LayoutControlItem lciAggregationAutomation;
    }
}
