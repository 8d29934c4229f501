/*
 * Shows the records of one persistent entity type in a DevExpress grid, with its own ribbon and
 * status bar, on top of the xucBase control. The type-taking constructor stores the type, runs the
 * base initialization and saves the dock layout when the handle is destroyed. LoadData builds a
 * DBItemCollection limited by the selected period, preloads references and prefetches collections
 * through optional static hooks on the entity type, then binds the collection to the grid while
 * the grid is disabled. Ribbon buttons and keyboard shortcuts go through NewRecord,
 * EditFocusedRecord and DeleteFocusedRecord, and edit forms get LoadData as their refresh
 * callback. Extra ribbon and row menus come from methods on GlobalVariablesWin.GridMenusType,
 * found by reflection and named after the entity type and its base types.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Framework.Attributes;
using Framework.Enums;
using Framework.Entities.Filters;
using Framework.Entities.Users;
using Framework.Functions;
using Framework.Win.Controls.Edit;
using Framework.Win.Controls.Edit.Automations;

using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.Win.Localization;
using Framework.Win.Objects;
using Framework.XPO;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Framework.Win.Controls.Grid
{
    public class xucGrid : xucBase
    {
        /// <summary>
        /// Popup of creatable kinds, built on the first NewRecord call for a type that declares
        /// NewRecordTypes and reused on later calls, so its items reflect the kinds read at that
        /// first call.
        /// </summary>
        private PopupMenu _newKindsMenu;

        /// <summary>
        /// Session used by the last default reference load; with _referencesLoadedFor it lets
        /// PreLoadReferences skip reloading when neither has changed.
        /// </summary>
        private Session _referencesLoadedIn;

        /// <summary>
        /// Criteria of the last default reference load, compared with CriterionEquals rather than
        /// by reference.
        /// </summary>
        private CriteriaOperator _referencesLoadedFor;
        /// <summary>
        /// Created once in InitializeRibbon through ??=, so later calls reuse the same runner and
        /// only load it into the ribbon again.
        /// </summary>
        private GridAutomationRunner _automationRunner;

        private System.ComponentModel.IContainer components = null;
        private RibbonControl ribbonControl;
        private GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private RibbonStatusBar ribbonStatusBar;
        /// <summary>
        /// Status bar item that hosts the marquee progress bar; the designer sets it to never
        /// visible.
        /// </summary>
        private BarEditItem beiProgress;
        private RepositoryItemMarqueeProgressBar repositoryItemMarqueeProgressBar1;

        /// <summary>
        /// Kept out of designer serialization so the view exposed here is not written into a host's
        /// designer code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridView GridView
        {
            get { return this.gridView; }
        }

        /// <summary>
        /// Hands the base class this control's own ribbon, which the ribbon item builders below use
        /// to create items and obtain item ids.
        /// </summary>
        public override RibbonControl Ribbon
        {
            get { return this.ribbonControl; }
        }

        public override RibbonStatusBar RibbonStatusBar
        {
            get { return this.ribbonStatusBar; }
        }

        /// <summary>
        /// Beak flyout opened by a click on a hyperlink cell; MouseDown hides it and sets it back
        /// to null on any click outside such a cell.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlyoutPanel FlyoutPanel { get; set; }

        /// <summary>
        /// Whatever string is stored in the view's Tag; null when Tag holds nothing or a value that
        /// is not a string.
        /// </summary>
        public override string MainControlDefaultLayout
        {
            get
            {
                return this.gridView.Tag as string;
            }
        }

        public override string MainControlLayout
        {
            get
            {
                // Clears the find panel first so its search text is not saved as part of the
                // layout.
                this.gridView.ClearFindFilter();
                return this.gridView.SaveLayoutToXmlString();
            }
            set
            {
                this.gridView.RestoreLayoutFromXmlString(value);
            }
        }

        /// <summary>
        /// Reads and writes the grid view's active filter directly, so the base class sees the same
        /// filter the user sees.
        /// </summary>
        public override CriteriaOperator MainControlFilterCriteria
        {
            get
            {
                return this.gridView.ActiveFilterCriteria;
            }
            set
            {
                this.gridView.ActiveFilterCriteria = value;
            }
        }

        /// <summary>
        /// Builds only the designer controls; with no type loaded LoadedObjectType stays null, and
        /// the null checks in the handlers make them return early.
        /// </summary>
        public xucGrid()
        {
            this.InitializeComponent();
        }

        public xucGrid(Type dbItemType)
            : this()
        {
            // Set before Initialize so the type is already available to the initialization that
            // follows.
            LoadedObjectType = dbItemType;
            Initialize();

            // Save layout on form closing.
            HandleDestroyed += delegate
            {
                // Stop if empty grid.
                if (LoadedObjectType == null) return;

                // Clear the Find Filter, just in case.
                gridView.ClearFindFilter();

                // The dock layout is saved only when a DockManager exists and PersistLayout is on,
                // keyed by the current user's row id, the loaded type and the fixed name
                // "DockManager".
                if (DockManager != null && PersistLayout)
                {
                    // Save sheet layout
                    UserLayout.SaveControlLayout(GlobalVariables.CustomerUser.UserRowId, LoadedObjectType, "DockManager", DockManager.SaveLayoutToXmlString());
                }
            };
        }

        /// <summary>
        /// Asks for a filter name; a cancelled or empty answer does nothing, otherwise
        /// NewFilterElement saves the current grid filter to the database before the element is
        /// added.
        /// </summary>
        protected override void DoOnNewFilter()
        {
            string filterName = XtraInputBox.Show(Generic.FilterName, Generic.NewFilter, Generic.NewFilter);
            if (!string.IsNullOrEmpty(filterName))
            {
                // New element.
                AccordionControlElement filterElement = NewFilterElement(filterName);

                // Add new accordion item.
                AccordionControlElement userFilterItem = (from AccordionControlElement el in Accordion.GetElements()
                                                          where el.Name.Equals(USER_FILTERS_ELEMENT_NAME)
                                                          select el).FirstOrDefault();
                // If no accordion element has the user-filters name, the filter has still been
                // saved by NewFilterElement but no element is added for it.
                userFilterItem?.Elements.Add(filterElement);
            }
        }

        protected override void DoOnEditFilter(UserFilterItem filterItem, AccordionControlElement element)
        {
            BaseDBItem newFilterItem;
            // The out parameter receives the instance the edit form works on; the filter editor is
            // also given this grid view.
            frmEdit frm = Functions.OpenEditForm(filterItem.ClassInfo, filterItem, out newFilterItem, gridView);
            (frm.Control as Controls.Edit.xucUserFilterItem).GridView = gridView;
            frm.FormClosing += delegate
            {
                // Only a saved close replaces the accordion element's Tag, so a cancelled edit
                // leaves the element pointing at the previous filter item.
                if (frm.ObjectSaved)
                {
                    element.Tag = newFilterItem;
                }
            };
        }

        #region Ribbon events

        /// <summary>
        /// Builds the Create, Edit and Delete buttons; each takes a fresh id from the ribbon
        /// manager so it does not collide with the designer ids 0 and 1.
        /// </summary>
        protected override List<BarItem> GetRibbonActionItems()
        {
            List<BarItem> items = new List<BarItem>();

            // New button
            BarButtonItem newButton = Ribbon.Items.CreateButton(Generic.Create);
            newButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_AddCircled.svg");
            newButton.Id = Ribbon.Manager.GetNewItemId();
            newButton.ItemClick += delegate
            {
                NewRecord();
            };
            items.Add(newButton);

            // Edit button
            BarButtonItem editButton = Ribbon.Items.CreateButton(Framework.Localization.Generic.Edit);
            editButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Edit.svg");
            editButton.Id = Ribbon.Manager.GetNewItemId();
            editButton.ItemClick += delegate
            {
                EditFocusedRecord();
            };
            items.Add(editButton);

            // Delete button
            BarButtonItem deleteButton = Ribbon.Items.CreateButton(Framework.Localization.Generic.Delete);
            deleteButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Trash.svg");
            deleteButton.Id = Ribbon.Manager.GetNewItemId();
            deleteButton.ItemClick += delegate
            {
                DeleteFocusedRecord();
            };
            items.Add(deleteButton);

            return items;
        }

        /// <summary>
        /// Creates a new item in the grid showing the new form.
        /// </summary>
        private void NewRecord()
        {
            // Needs a hosting form and a loaded type; without either the call does nothing.
            if (FindForm() == null || LoadedObjectType == null) return;
            // Check for NewRecordTypes — show sub-menu if entity kinds are registered.
            PropertyInfo newRecordTypesProp = LoadedObjectType.GetProperty("NewRecordTypes", BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
            // NewRecordTypes must be a public static property declared on the type itself, because
            // DeclaredOnly ignores one inherited from a base class; a missing property or a
            // non-Type[] value gives null and the single-type path below.
            Type[] newRecordTypes = newRecordTypesProp?.GetValue(null) as Type[];
            if (newRecordTypes != null && newRecordTypes.Length > 0)
            {
                // Menu items are created only once per control; later calls just show the existing
                // popup.
                if (_newKindsMenu == null)
                {
                    _newKindsMenu = new PopupMenu { Manager = Ribbon.Manager };
                    foreach (Type kind in newRecordTypes)
                    {
                        // Capture kind for the closure below.
                        Type capturedKind = kind;
                        // Each item is captioned with the kind's singular caption and gets an icon
                        // only when its ClassSettingsAttribute names an SVG image.
                        BarButtonItem kindItem = new BarButtonItem(Ribbon.Manager, capturedKind.GetCaption(CaptionType.Singular));
                        string svgImage = capturedKind.GetCustomAttribute<ClassSettingsAttribute>()?.SvgImage;
                        if (!string.IsNullOrEmpty(svgImage))
                            kindItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage);
                        // Opens an empty edit form for that kind; LoadData is passed so the grid
                        // refreshes through the edit form.
                        kindItem.ItemClick += delegate (object? s, ItemClickEventArgs e)
                        {
                            Functions.OpenEditForm(Session.GetClassInfo(capturedKind), null, out var newItem, gridView,
                                loadData: LoadData);
                        };
                        _newKindsMenu.AddItem(kindItem);
                    }
                }
                // The popup opens at the current mouse position, including when Ctrl+N triggered
                // the call.
                _newKindsMenu.ShowPopup(MousePosition);
                return;
            }

            // Without registered kinds, a new record of the loaded type itself is created.
            Functions.OpenEditForm(Session.GetClassInfo(LoadedObjectType), null, out var newItem2, gridView,
                loadData: LoadData);
        }

        /// <summary>
        /// Edits the focused record showing the edit form.
        /// </summary>
        private void EditFocusedRecord()
        {
            // Check that the selected row is a data row.
            if (!gridView.IsDataRow(gridView.FocusedRowHandle)) return;

            // Get item to edit.
            BaseDBItem itemToEdit = gridView.GetDBItem(LoadedObjectType, Session);
            // GetDBItem can return null even for a data row; in that case no form is opened.
            if (itemToEdit == null) return;
            // Open edit form.
            Functions.OpenEditForm(itemToEdit.ClassInfo, itemToEdit, out var _, gridView, loadData: LoadData);
        }

        /// <summary>
        /// Deletes the focused record, showing a confirmation dialog.
        /// </summary>
        private void DeleteFocusedRecord()
        {
            // Do nothing with empty grids.
            if (LoadedObjectType == null || !gridView.IsDataRow(gridView.FocusedRowHandle)) return;

            // Check permissions.
            UserRolePermission permissions = GlobalVariables.CustomerUser.UserRoleId.Permissions.FirstOrDefault(p => p.Type == LoadedObjectType);
            // A missing permission entry allows deletion; only an entry with CanDelete false
            // throws AccessDeniedException, before any confirmation is shown.
            if (permissions != null && permissions.CanDelete == false)
            {
                throw new AccessDeniedException(LoadedObjectType, Generic.DeleteGenitive);
            }

            // Check that the selected row is a data row.
            BaseDBItem itemToDelete = gridView.GetDBItem(LoadedObjectType, Session);
            // The No button is the default, so pressing Enter on the confirmation keeps the
            // record.
            if (itemToDelete == null) return;

            // Confirm the removal.
            if (XtraMessageBox.Show(string.Format(Generic.DeleteRecordQuestion, itemToDelete.Header), Generic.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

            // Delete the item.
            try
            {
                // DeleteFromList and CommitChanges run together; if either fails, DropChanges
                // discards the pending deletion so a later commit of the shared Session does not
                // repeat it.
                itemToDelete.DeleteFromList();
                Session.CommitChanges();
            }
            catch (Exception ex)
            {
                Session.DropChanges();
                // The error is logged and shown as a friendly XPO message instead of being thrown;
                // LoadData below runs in both cases.
                ex.SaveAppLog();
                XtraMessageBox.Show(Generic.DeleteFailed + Environment.NewLine + XPOHelper.GetXpoErrorFriendlyMessage(ex), Framework.Localization.Generic.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Refresh data.
            LoadData();
        }

        /// <summary>
        /// Each check button's Down state is bound to one grid view option, and each click flips
        /// that option, so the pressed look follows the option.
        /// </summary>
        protected override List<BarButtonItem> GetRibbonCustomizationItems()
        {
            List<BarButtonItem> items = new List<BarButtonItem>();

            // AutoColumnWidth button
            BarButtonItem autoColumnWithButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.AutoColumnWidth);
            autoColumnWithButton.ButtonStyle = BarButtonStyle.Check;
            autoColumnWithButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/GridColumnWidth.svg");
            autoColumnWithButton.Id = Ribbon.Manager.GetNewItemId();
            autoColumnWithButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ColumnAutoWidth", true, DataSourceUpdateMode.OnPropertyChanged));
            autoColumnWithButton.ItemClick += delegate
            {
                // Example: with ColumnAutoWidth true, a click sets it to false and the binding
                // shows the button as not pressed.
                gridView.OptionsView.ColumnAutoWidth = !gridView.OptionsView.ColumnAutoWidth;
            };
            items.Add(autoColumnWithButton);

            // EnableAppearanceEvenRow button
            BarButtonItem enableAppearanceEvenRowButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.EnableAppearanceEvenRow);
            enableAppearanceEvenRowButton.ButtonStyle = BarButtonStyle.Check;
            enableAppearanceEvenRowButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            enableAppearanceEvenRowButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/BandedRows.svg");
            enableAppearanceEvenRowButton.Id = Ribbon.Manager.GetNewItemId();
            enableAppearanceEvenRowButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.EnableAppearanceEvenRow", true, DataSourceUpdateMode.OnPropertyChanged));
            enableAppearanceEvenRowButton.ItemClick += delegate
            {
                gridView.OptionsView.EnableAppearanceEvenRow = !gridView.OptionsView.EnableAppearanceEvenRow;
            };
            items.Add(enableAppearanceEvenRowButton);

            // EnableAppearanceOddRow button
            BarButtonItem enableAppearanceOdRowButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.EnableAppearanceOddRow);
            enableAppearanceOdRowButton.ButtonStyle = BarButtonStyle.Check;
            enableAppearanceOdRowButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            enableAppearanceOdRowButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/BandedRows.svg");
            enableAppearanceOdRowButton.Id = Ribbon.Manager.GetNewItemId();
            enableAppearanceOdRowButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.EnableAppearanceOddRow", true, DataSourceUpdateMode.OnPropertyChanged));
            enableAppearanceOdRowButton.ItemClick += delegate
            {
                gridView.OptionsView.EnableAppearanceOddRow = !gridView.OptionsView.EnableAppearanceOddRow;
            };
            items.Add(enableAppearanceOdRowButton);

            // ShowAutoFilterRow button
            BarButtonItem showAutoFilterRowButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowAutoFilterRow);
            showAutoFilterRowButton.ButtonStyle = BarButtonStyle.Check;
            showAutoFilterRowButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Filter/Filter.svg");
            showAutoFilterRowButton.Id = Ribbon.Manager.GetNewItemId();
            showAutoFilterRowButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ShowAutoFilterRow", true, DataSourceUpdateMode.OnPropertyChanged));
            showAutoFilterRowButton.ItemClick += delegate
            {
                gridView.OptionsView.ShowAutoFilterRow = !gridView.OptionsView.ShowAutoFilterRow;
            };
            items.Add(showAutoFilterRowButton);

            // ShowFooter button
            BarButtonItem showFooterButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowFooter);
            showFooterButton.ButtonStyle = BarButtonStyle.Check;
            showFooterButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            showFooterButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Reports/GroupFooter.svg");
            showFooterButton.Id = Ribbon.Manager.GetNewItemId();
            showFooterButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ShowFooter", true, DataSourceUpdateMode.OnPropertyChanged));
            showFooterButton.ItemClick += delegate
            {
                gridView.OptionsView.ShowFooter = !gridView.OptionsView.ShowFooter;
            };
            items.Add(showFooterButton);

            // ShowGroupPanel button
            BarButtonItem showGroupPanelButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowGroupPanel);
            showGroupPanelButton.ButtonStyle = BarButtonStyle.Check;
            showGroupPanelButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Snap/GroupHeader.svg");
            showGroupPanelButton.Id = Ribbon.Manager.GetNewItemId();
            showGroupPanelButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ShowGroupPanel", true, DataSourceUpdateMode.OnPropertyChanged));
            showGroupPanelButton.ItemClick += delegate
            {
                gridView.OptionsView.ShowGroupPanel = !gridView.OptionsView.ShowGroupPanel;
            };
            items.Add(showGroupPanelButton);

            // ShowHorizontalLines button
            BarButtonItem showHorizontalLinesButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowHorizontalLines);
            showHorizontalLinesButton.ButtonStyle = BarButtonStyle.Check;
            showHorizontalLinesButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            showHorizontalLinesButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/ChartGridlinesHorizontal_Major.svg");
            showHorizontalLinesButton.Id = Ribbon.Manager.GetNewItemId();
            showHorizontalLinesButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ShowHorizontalLines", true, DataSourceUpdateMode.OnPropertyChanged));
            showHorizontalLinesButton.ItemClick += delegate
            {
                // ShowHorizontalLines is a DefaultBoolean: True becomes False, and False or
                // Default becomes True, so a click on Default turns the lines on.
                gridView.OptionsView.ShowHorizontalLines = gridView.OptionsView.ShowHorizontalLines == DefaultBoolean.True ?
                                                                DefaultBoolean.False :
                                                                DefaultBoolean.True;
            };
            items.Add(showHorizontalLinesButton);

            // ShowVerticalLines button
            BarButtonItem showVerticalLinesButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowVerticalLines);
            showVerticalLinesButton.ButtonStyle = BarButtonStyle.Check;
            showVerticalLinesButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            showVerticalLinesButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/ChartGridlinesVertical_Major.svg");
            showVerticalLinesButton.Id = Ribbon.Manager.GetNewItemId();
            showVerticalLinesButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ShowVerticalLines", true, DataSourceUpdateMode.OnPropertyChanged));
            showVerticalLinesButton.ItemClick += delegate
            {
                // Same three-state toggle as the horizontal lines: only True turns into False.
                gridView.OptionsView.ShowVerticalLines = gridView.OptionsView.ShowVerticalLines == DefaultBoolean.True ?
                                                                DefaultBoolean.False :
                                                                DefaultBoolean.True;
            };
            items.Add(showVerticalLinesButton);

            // ShowIndicator button
            BarButtonItem showIndicatorButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowIndicator);
            showIndicatorButton.ButtonStyle = BarButtonStyle.Check;
            showIndicatorButton.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            showIndicatorButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/GreaterThan.svg");
            showIndicatorButton.Id = Ribbon.Manager.GetNewItemId();
            showIndicatorButton.DataBindings.Add(new Binding("Down", gridView, "OptionsView.ShowIndicator", true, DataSourceUpdateMode.OnPropertyChanged));
            showIndicatorButton.ItemClick += delegate
            {
                gridView.OptionsView.ShowIndicator = !gridView.OptionsView.ShowIndicator;
            };
            items.Add(showIndicatorButton);

            // ShowFindPanel button
            BarButtonItem showFindPanelButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ShowFindPanel);
            showFindPanelButton.ButtonStyle = BarButtonStyle.Check;
            showFindPanelButton.RibbonStyle = RibbonItemStyles.Large;
            showFindPanelButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/EnableSearch.svg");
            showFindPanelButton.Id = Ribbon.Manager.GetNewItemId();
            // This button tracks OptionsFind.AlwaysVisible, not an OptionsView flag, so it keeps
            // the find panel shown permanently.
            showFindPanelButton.DataBindings.Add(new Binding("Down", gridView, "OptionsFind.AlwaysVisible", true, DataSourceUpdateMode.OnPropertyChanged));
            showFindPanelButton.ItemClick += delegate
            {
                gridView.OptionsFind.AlwaysVisible = !gridView.OptionsFind.AlwaysVisible;
            };
            items.Add(showFindPanelButton);

            // ShowCustomization button
            BarButtonItem columnsButton = Ribbon.Items.CreateButton(Framework.Win.Localization.Controls.GridView.ColumnChooser);
            // A plain button, not a check button: it opens the column chooser and has no bound
            // state.
            columnsButton.RibbonStyle = RibbonItemStyles.Large;
            columnsButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/ColumnHeaders.svg");
            columnsButton.Id = Ribbon.Manager.GetNewItemId();
            columnsButton.ItemClick += delegate
            {
                gridView.ShowCustomization();
            };
            items.Add(columnsButton);

            return items;
        }

        #endregion

        #region Events

        /// <summary>
        /// Makes the same Setup call as InitializeMainControl, but with false as the third
        /// argument.
        /// </summary>
        protected override void ResetMainControlLayout()
        {
            gridView.Setup(LoadedObjectType, Session, false, true);
        }

        /// <summary>
        /// The view caption is switched on only for the print preview and switched off again
        /// afterwards.
        /// </summary>
        protected override void PrintMainControl()
        {
            gridView.OptionsView.ShowViewCaption = true;
            gridControl.ShowPrintPreview();
            gridView.OptionsView.ShowViewCaption = false;
        }

        /// <summary>
        /// The suggested file name is the view caption; a cancelled dialog or an empty name returns
        /// before the caption is touched.
        /// </summary>
        protected override void ExportMainControl(ExportFileType exportFileType)
        {
            XtraSaveFileDialog dialog = new XtraSaveFileDialog
            {
                FileName = gridView.ViewCaption
            };
            if (dialog.ShowDialog() != DialogResult.OK) return;
            if (string.IsNullOrEmpty(dialog.FileName)) return;

            // The caption is shown only while exporting and hidden again at the end; an export
            // type not in the switch exports nothing.
            gridView.OptionsView.ShowViewCaption = true;

            switch (exportFileType)
            {
                case ExportFileType.CSV:
                    // The extension is added only when the name does not already end with it, so
                    // "Report" becomes "Report.csv" and "Report.csv" stays unchanged.
                    gridControl.ExportToCsv(dialog.FileName.EndsWith(".csv") ? dialog.FileName : dialog.FileName + ".csv");
                    break;
                case ExportFileType.DOCX:
                    gridControl.ExportToDocx(dialog.FileName.EndsWith(".docx") ? dialog.FileName : dialog.FileName + ".docx");
                    break;
                case ExportFileType.HTML:
                    gridControl.ExportToHtml(dialog.FileName.EndsWith(".html") ? dialog.FileName : dialog.FileName + ".html");
                    break;
                case ExportFileType.MHT:
                    gridControl.ExportToMht(dialog.FileName.EndsWith(".mht") ? dialog.FileName : dialog.FileName + ".mht");
                    break;
                case ExportFileType.PDF:
                    gridControl.ExportToPdf(dialog.FileName.EndsWith(".pdf") ? dialog.FileName : dialog.FileName + ".pdf");
                    break;
                case ExportFileType.RTF:
                    gridControl.ExportToRtf(dialog.FileName.EndsWith(".rtf") ? dialog.FileName : dialog.FileName + ".rtf");
                    break;
                case ExportFileType.Text:
                    gridControl.ExportToText(dialog.FileName.EndsWith(".txt") ? dialog.FileName : dialog.FileName + ".txt");
                    break;
                case ExportFileType.XLS:
                    gridControl.ExportToXls(dialog.FileName.EndsWith(".xls") ? dialog.FileName : dialog.FileName + ".xls");
                    break;
                case ExportFileType.XLSX:
                    gridControl.ExportToXlsx(dialog.FileName.EndsWith(".xlsx") ? dialog.FileName : dialog.FileName + ".xlsx");
                    break;
            }

            gridView.OptionsView.ShowViewCaption = false;
        }

        /// <summary>
        /// Disables the grid, sets the progress text, creates a new cancellation source, applies
        /// the default filter, builds and loads the collection, binds it, then re-enables through
        /// StartEndLoading with its default true.
        /// </summary>
        public override async void LoadData()
        {
            // Start loading.

            StartEndLoading(false);
            ProgressBar.EditValue = Generic.LoadingData;

            // CancellationToken.
            CancellationTokenSource = new CancellationTokenSource();

            // SelectDefaultFilter is part of the initial setup: it is executed in the UI thread and it does not need any optimization.
            SelectDefaultFilter();

            // Load data.
            bool sortsByOwnColumns = SortsByOwnColumns();
            // When any member declares its own sort order and Session is an XPO Session, the
            // collection is created with an explicit empty sort list; otherwise the constructor
            // without sorting is used.
            Session xpoSession = Session as Session;
            var collection = sortsByOwnColumns && xpoSession != null
                ? new DBItemCollection(xpoSession, LoadedObjectType, GetObjectsToLoadCriteria(), Array.Empty<SortProperty>())
                : new DBItemCollection(Session, LoadedObjectType, GetObjectsToLoadCriteria());

            // Order matters: PreLoadReferences is what calls collection.Load, and
            // PreFetchCollections then works on the already loaded collection.
            PreLoadReferences(collection);
            PreFetchCollections(collection);

            // Attach data to grid.
            gridControl.DataSource = collection;

            // End loading.
            StartEndLoading();
        }

        /// <summary>
        /// Returns true if any member of the loaded entity has a PropertySettings SortOrder other than None.
        /// </summary>
        private bool SortsByOwnColumns()
        {
            // Checks the XPO metadata of the loaded type; one member with a
            // PropertySettingsAttribute whose SortOrder is not None makes the result true, and
            // members without the attribute count as unsorted.
            Session session = (Session)Session;
            return session.GetClassInfo(LoadedObjectType).Members.Cast<DevExpress.Xpo.Metadata.XPMemberInfo>().Any(m =>
            {
                PropertySettingsAttribute settings = m.FindAttributeInfo(typeof(PropertySettingsAttribute)) as PropertySettingsAttribute;
                return settings != null && settings.SortOrder != DevExpress.Data.ColumnSortOrder.None;
            });
        }

        /// <summary>
        /// Preloads referenced objects.
        /// If the entity type provides a static GridPreLoad method (accepting DevExpress.Xpo.Session, Type, CriteriaOperator)
        /// that method is invoked instead of XPOHelper.LoadReferences. References
        /// are only re-loaded when the collection's session or its criteria change.
        /// </summary>
        /// <param name="collection">Collection to load references of</param>
        private void PreLoadReferences(DBItemCollection collection)
        {
            // An entity GridPreLoad hook takes precedence and runs on every load; only the default
            // XPOHelper path is cached by session and criteria.
            MethodInfo preLoadMethod = GridPreLoadMethod();
            object loadedReferences = null;
            try
            {
                if (preLoadMethod != null)
                {
                    // Delegate to the entity's static GridPreLoad method.
                    loadedReferences = preLoadMethod.Invoke(null, new object[] { collection.Session, LoadedObjectType, collection.Criteria });
                }
                else if (!ReferenceEquals(_referencesLoadedIn, collection.Session) || !CriteriaOperator.CriterionEquals(_referencesLoadedFor, collection.Criteria))
                {
                    // Default reference loading.
                    loadedReferences = XPOHelper.LoadReferences(collection.Session, LoadedObjectType, collection.Criteria);
                    // These are recorded only after LoadReferences returns, so a failed load
                    // leaves the old values and the next load tries again.
                    _referencesLoadedIn = collection.Session;
                    _referencesLoadedFor = collection.Criteria;
                }
            }
            catch (Exception ex)
            {
                // Preload failures are reported and then swallowed, so the collection below still
                // loads without preloaded references.
                ErrorLog.Report(ex, nameof(xucGrid), nameof(PreLoadReferences));
            }

            collection.Load();
            // Keeps whatever the preload returned reachable until after collection.Load has run.
            GC.KeepAlive(loadedReferences);
        }

        /// <summary>
        /// Returns the entity's GridPreLoad(Session, Type, CriteriaOperator) static method, if defined.
        /// </summary>
        private MethodInfo GridPreLoadMethod()
        {
            // Matches only a public static method with exactly these three parameter types;
            // FlattenHierarchy also finds one declared on a base class, and the result is null
            // when no type is loaded.
            return LoadedObjectType?.GetMethod("GridPreLoad",
                BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy,
                null,
                new[] { typeof(Session), typeof(Type), typeof(CriteriaOperator) },
                null);
        }

        /// <summary>
        /// Prefetches the collections listed by the static GridPreFetch property, if defined.
        /// </summary>
        private void PreFetchCollections(DBItemCollection collection)
        {
            // GridPreFetch must be a public static string[] property, also found on base classes;
            // a missing, null or empty list prefetches nothing.
            string[] prefetchMembers = LoadedObjectType?.GetProperty("GridPreFetch",
                BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as string[];
            if (prefetchMembers == null || prefetchMembers.Length == 0) return;

            try
            {
                Session session = collection.Session;
                // With a GridPreLoad hook, prefetching goes through Session.PreFetch on the loaded
                // collection; otherwise XPOHelper.LoadCollections also receives the collection's
                // criteria.
                if (GridPreLoadMethod() != null)
                {
                    session.PreFetch(session.GetClassInfo(LoadedObjectType), collection, prefetchMembers);
                }
                else
                {
                    XPOHelper.LoadCollections(session, LoadedObjectType, collection.Criteria, collection, prefetchMembers);
                }
            }
            catch (Exception ex)
            {
                // Prefetch failures are reported and swallowed, leaving the collection bound
                // without prefetched members.
                ErrorLog.Report(ex, nameof(xucGrid), nameof(PreFetchCollections));
            }
        }

        /// <summary>
        /// Gets the criteria needed to select data according to the period selected.
        /// Records will be selected using the period property of the entity.
        /// </summary>
        /// <returns>A CriteriaOperator that selects only valid records according to the chosen period.</returns>
        private CriteriaOperator GetObjectsToLoadCriteria()
        {
            // Default Criteria.
            CriteriaOperator criteria = null;

            // Iterate Members to get Period property.
            XPMemberInfo propInfo = this.LoadedObjectType.GetPeriodProperty(Session);
            // A type without a period property returns null criteria, so every record of the type
            // is loaded.
            if (propInfo == null) return criteria;

            // Initial and end days.
            DateTime periodFrom = DateTime.MinValue;
            DateTime periodTo = DateTime.Today;

            // Set the required period.
            (DateTime, DateTime) current = (DateTime.Today, DateTime.Today);
            // Each named period asks DateFunctions for its range from today's date; any Period
            // value not listed keeps both bounds at today's date.
            switch (Period)
            {
                case Period.CurrentWeek:
                    current = DateFunctions.GetCurrentWeek(DateTime.Today);
                    break;
                case Period.LastWeek:
                    current = DateFunctions.GetLastWeek(DateTime.Today);
                    break;
                case Period.CurrentMonth:
                    current = DateFunctions.GetCurrentMonth(DateTime.Today);
                    break;
                case Period.LastMonth:
                    current = DateFunctions.GetLastMonth(DateTime.Today);
                    break;
                case Period.CurrentYear:
                    current = DateFunctions.GetCurrectYear(DateTime.Today);
                    break;
                case Period.LastYear:
                    current = DateFunctions.GetLastYear(DateTime.Today);
                    break;
                // Custom keeps whole days: the start is PeriodFrom at midnight and the end is the
                // last second of PeriodTo, so a PeriodTo of day D gives D at 23:59:59.
                case Period.Custom:
                    (DateTime from, DateTime to) = (PeriodFrom.Date, PeriodTo.Date.AddDays(1).AddSeconds(-1));
                    current = (from, to);
                    break;
            }
            (periodFrom, periodTo) = current;

            // Both bounds are inclusive; the property name is put into the criteria text and the
            // dates are bound to the two ? placeholders in order.
            criteria = CriteriaOperator.Parse($"{propInfo.Name} >= ? AND {propInfo.Name} <= ?", periodFrom, periodTo);
            return criteria;
        }

        /// <summary>
        /// Locks and unlocks the grid and ribbon
        /// </summary>
        /// <param name="enable"></param>
        public override void StartEndLoading(bool enable = true)
        {
            // The grid is disabled or enabled before the base class updates the rest; calling
            // without an argument re-enables both.
            gridControl.Enabled = enable;
            base.StartEndLoading(enable);
        }

        #endregion

        /// <summary>
        /// A separate session is used so that committing the new filter commits only the filter
        /// item, not pending changes in the grid's Session.
        /// </summary>
        protected override AccordionControlElement NewFilterElement(string caption)
        {
            // DBItemSession to be used.
            var session = XPOHelper.CreateSession();

            // Create filter item.
            var filterItem = new UserFilterItem(session)
            {
                UserRowId = GlobalVariables.CustomerUser.UserRowId,
                ControlType = this.GetType(),
                ItemType = LoadedObjectType,
                Caption = caption,
                Criteria = gridView.ActiveFilterCriteria,
            };

            // Save the filter into the database.
            filterItem.Save();
            // The filter is stored before the accordion element is created, so the element always
            // refers to a saved item holding the grid's active filter at that moment.
            session.CommitChanges();

            // Create accordion element.
            return NewAccordionFilter(filterItem);
        }

        /// <summary>
        /// Runs the grid Setup for the loaded type first, then wires keyboard, double click,
        /// context menu, hyperlink and edit-form handlers onto the view.
        /// </summary>
        protected override void InitializeMainControl()
        {
            base.InitializeMainControl();

            gridView.Setup(LoadedObjectType, Session, true, true);

            // On keys pressed.
            gridView.KeyDown += (sender, e) =>
            {
                // Do nothing while editing inline cells.
                if (gridView.IsEditing) return;

                // Enter edits unless Ctrl or Alt is held (Shift is allowed), Delete works only
                // without modifiers, Ctrl+N creates, and F5 reloads with any modifiers.
                if ((e.KeyCode == Keys.Enter) && (!e.Control) && (!e.Alt))
                {
                    EditFocusedRecord();
                }
                else if ((e.KeyCode == Keys.Delete) && (e.Modifiers == Keys.None))
                {
                    DeleteFocusedRecord();
                }
                else if (e.KeyCode == Keys.N && e.Control)
                {
                    NewRecord();
                }
                else if (e.KeyCode == Keys.F5)
                {
                    LoadData();
                }
                else
                {
                    // Other keys return before Handled is set, so the grid still processes them
                    // itself.
                    return;
                }
                // Marks only the four shortcuts as handled so the grid does not also react to
                // them.
                e.Handled = true;
            };

            // On double click.
            gridView.DoubleClick += (sender, e) =>
            {
                // Cast to DXMouseEventArgs.
                if (!(e is DXMouseEventArgs eventArgs)) return;

                // Do nothing with empty grids.
                if (gridView == null) return;

                // Calculate hit info.
                GridHitInfo hitInfo = gridView.CalcHitInfo(eventArgs.Location);

                // Stop if not in data area.
                if (!hitInfo.InDataRow) return;

                // Get item to edit.
                BaseDBItem itemToEdit = gridView.GetDBItem(LoadedObjectType, Session);
                // The hit test only checks that the click landed on a data row; the item opened is
                // taken from the focused row.
                if (itemToEdit == null) return;
                // Open edit form.
                Functions.OpenEditForm(itemToEdit.ClassInfo, itemToEdit, out var _, gridView, loadData: LoadData);
            };

            // PopupMenuShowing.
            gridView.PopupMenuShowing += (s, e) =>
            {
                // Add own menus and menu items.
                if (e.MenuType != GridMenuType.Row || e.Menu == null || !gridView.IsDataRow(e.HitInfo.RowHandle)) return;
                // Get row to be edited.
                BaseDBItem editableRow = gridView.GetDBItem(LoadedObjectType, Session, e.HitInfo.RowHandle);
                // Entity items are added only for data rows that resolve to an item; group rows
                // and empty areas keep the grid's standard row menu.
                if (editableRow == null) return;
                // Create a list of entity row menu items.
                List<DXMenuItem> entityMenuItems = GetRowMenuItems(editableRow);
                // Add the items to the row menu.
                for (int i = 0; i < entityMenuItems.Count; i++)
                {
                    // Entity items go to the top in order. Example: three entity items and five
                    // standard ones end at indexes 0 to 2 and 3 to 7.
                    e.Menu.Items.Insert(i, entityMenuItems[i]);
                }
                // Separate items by group.
                if (e.Menu.Items.Count > entityMenuItems.Count)
                {
                    // The first standard item, index 3 in that example, starts a new group; with
                    // no standard items no separator is added.
                    e.Menu.Items[entityMenuItems.Count].BeginGroup = true;
                }
            };

            // Clicks outside a hyperlink-edit cell in a data row hide any open flyout; clicks on
            // such a cell may open a flyout for the referenced item.
            gridView.MouseDown += (object sender, MouseEventArgs e) =>
            {
                Point mousePos = Control.MousePosition;
                GridHitInfo baseHI = gridView.CalcHitInfo(e.Location);
                if (!baseHI.InDataRow || baseHI.Column?.ColumnEdit is not RepositoryItemHyperLinkEdit)
                {
                    if (FlyoutPanel != null) FlyoutPanel.HideBeakForm();
                    FlyoutPanel = null;
                    return;
                }
                // An empty hyperlink cell opens no flyout.
                if (gridView.GetRowCellValue(baseHI.RowHandle, baseHI.Column) is null) return;

                // Get info of the column that displays the DBItem value.
                PropertyInfo dbItemPropertyInfo = LoadedObjectType.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<PropertySettingsAttribute>() != null && p.GetCustomAttribute<PropertySettingsAttribute>()?.NameFieldName == baseHI.Column.FieldName);
                // The column must be the NameFieldName of some property carrying
                // PropertySettingsAttribute; that property holds the referenced item shown in the
                // flyout.
                if (dbItemPropertyInfo == null) return;
                // Get DBItem.
                if (gridView.GetRow(baseHI.RowHandle) is not BaseDBItem selectedRowDBItem) return;

                // Stop if tooltip not required.
                if (dbItemPropertyInfo.GetValue(selectedRowDBItem) is not BaseDBItem dBItemValue) return;

                // The flyout comes from the referenced item, is owned by the grid control and
                // opens at the cursor position taken when the button went down.
                FlyoutPanel = dBItemValue.GetFlyoutPanel();
                FlyoutPanel.OwnerControl = gridView.GridControl;
                FlyoutPanel.ShowBeakForm(mousePos);
            };

            // On closing record,verify that if it is forced,it discards
            gridView.EditFormHidden += (object? sender, EditFormHiddenEventArgs e) =>
            {
                // Only a cancelled inline edit form drops changes; any other result leaves the
                // values in the Session for the next commit.
                if (e.Result == EditFormResult.Cancel)
                {
                    // Discard SETTED values on session, otherwise will be stored when session save changes.
                    Session.DropChanges();
                }
            };
        }

        /// <summary>
        /// The selected data rows, or the focused row when none is selected.
        /// </summary>
        private IEnumerable<int> SelectedOrFocusedRowHandles()
        {
            // Example: selected rows 3 and 7 give [3, 7]; with nothing selected and focused row 5
            // a data row the result is [5]; with a group row focused it is empty.
            int[] selected = gridView.GetSelectedRows().Where(gridView.IsDataRow).ToArray();
            return selected.Length > 0 || !gridView.IsDataRow(gridView.FocusedRowHandle) ? selected : [gridView.FocusedRowHandle];
        }

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // The lambdas are evaluated when an automation runs, so they see the selection and
            // type current at that moment; LoadData is passed for refreshing.
            _automationRunner ??= new GridAutomationRunner(this,
                () => SelectedOrFocusedRowHandles().Select(rowHandle => (object)gridView.GetDBItem(LoadedObjectType, Session, rowHandle)).ToList(),
                () => LoadedObjectType,
                null,
                LoadData);
            // Loaded after the base ribbon setup, so automation items are added to the ribbon it
            // built.
            _automationRunner.LoadToRibbon(Ribbon);
        }

        /// <summary>
        /// Recursion walks up the persistent base classes first, so for type B with persistent base
        /// A the GetMenu_A items come before the GetMenu_B items.
        /// </summary>
        protected override List<BarItem> GetExtraRibbonMenus(Type type = null)
        {
            List<BarItem> items = new List<BarItem>();

            // If no type, it is the main values.
            if (type == null) type = LoadedObjectType;

            // Session
            Session session = (Session)Session;

            // Get the first persistent parent.
            Type baseType = session.GetClassInfo(type).PersistentBaseClass?.ClassType;

            // Add the menus of the first persistent parent.
            if (baseType != null) items.AddRange(GetExtraRibbonMenus(baseType));

            // Find the GetMenu_{Type.Name} method.
            MethodInfo menuMethod = GlobalVariablesWin.GridMenusType?.GetMethods().FirstOrDefault(m => m.Name == "GetMenu_" + type.Name);
            // The first method named GetMenu_ plus the type name is invoked with no arguments; a
            // result that is not a List<BarItem> counts as an empty list.
            if (menuMethod != null)
            {
                List<BarItem> newMenus = menuMethod.Invoke(this, null) as List<BarItem> ?? new List<BarItem>();
                // Set IDs of new items and add them to the list.
                newMenus.ForEach(menu => menu.Id = Ribbon.Manager.GetNewItemId());
                items.AddRange(newMenus);
            }
            return items;
        }

        /// <summary>
        /// Gets all the entity menu items for the grid of a row.
        /// </summary>
        /// <param name="row">A row.</param>
        /// <returns>A list of menu items as a flat list.</returns>
        private List<DXMenuItem> GetRowMenuItems(BaseDBItem row)
        {
            // Menu items.
            List<DXMenuItem> items = new List<DXMenuItem>();

            // Add the default Edit action.
            DXMenuItem editMenuItem = new DXMenuItem(Framework.Localization.Generic.Edit, delegate
            {
                // Open edit form.
                Functions.OpenEditForm(row.ClassInfo, row, out var _, gridView, loadData: LoadData);
            });
            // The default Edit item is always first, before any entity-specific items.
            editMenuItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Edit.svg");
            items.Add(editMenuItem);
            // Walks CLR base types from the loaded type down to object, so for B deriving from A
            // the items come in the order Edit, GetRowMenu_B, GetRowMenu_A.
            for (Type t = LoadedObjectType; t != null && t != typeof(object); t = t.BaseType)
            {
                // Add GetRowMenu_{Type.Name} menu items.
                MethodInfo rowMenuMethod = GlobalVariablesWin.GridMenusType?.GetMethod("GetRowMenu_" + t.Name, BindingFlags.Static | BindingFlags.Public);
                // Only public static methods are used; each gets this control and the row, and a
                // result that is not a List<DXMenuItem> adds nothing.
                if (rowMenuMethod?.Invoke(null, new object[] { this, row }) is List<DXMenuItem> list)
                    items.AddRange(list);
            }
            return items;
        }

        /// <summary>
        /// Handles the grid permissions.
        /// </summary>
        protected override void ValidatePermissions()
        {
            // Without a loaded type or a permission entry for it, viewing is allowed; only an
            // entry with CanView false throws.
            if (LoadedObjectType == null) return;

            UserRolePermission permissions = GlobalVariables.CustomerUser.UserRoleId.Permissions.FirstOrDefault(p => p.Type == LoadedObjectType);
            if (permissions == null) return;

            if (!permissions.CanView)
            {
                throw new AccessDeniedException(LoadedObjectType, Generic.ViewGenitive);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when present; the base class is disposed in every
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: the ribbon holds only the expand item with id 0 and the progress item
        /// with id 1 (MaxItemId 2), the grid fills the control with gridView as its main view and
        /// the ribbon as menu manager, and the status bar shows the hidden progress item.
        /// </summary>
        private void InitializeComponent()
        {
            this.ribbonControl = new RibbonControl();
            this.gridControl = new GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ribbonStatusBar = new RibbonStatusBar();
            this.beiProgress = new BarEditItem();
            this.repositoryItemMarqueeProgressBar1 = new RepositoryItemMarqueeProgressBar();
            ((ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((ISupportInitialize)(this.gridControl)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonControl
            // 
            this.ribbonControl.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(26);
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.beiProgress});
            this.ribbonControl.Location = new Point(0, 0);
            this.ribbonControl.MaxItemId = 2;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.OptionsMenuMinWidth = 283;
            this.ribbonControl.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemMarqueeProgressBar1});
            this.ribbonControl.RibbonStyle = RibbonControlStyle.Office2019;
            this.ribbonControl.Size = new Size(831, 26);
            this.ribbonControl.StatusBar = this.ribbonStatusBar;
            // 
            // gridControl
            // 
            this.gridControl.Dock = DockStyle.Fill;
            this.gridControl.Location = new Point(0, 26);
            this.gridControl.MainView = this.gridView;
            this.gridControl.MenuManager = this.ribbonControl;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new Size(831, 445);
            this.gridControl.TabIndex = 1;
            this.gridControl.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.beiProgress);
            this.ribbonStatusBar.Location = new Point(0, 451);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbonControl;
            this.ribbonStatusBar.Size = new Size(831, 20);
            // 
            // beiProgress
            // 
            this.beiProgress.Alignment = BarItemLinkAlignment.Right;
            this.beiProgress.Edit = this.repositoryItemMarqueeProgressBar1;
            this.beiProgress.EditWidth = 200;
            this.beiProgress.Id = 1;
            this.beiProgress.Name = "beiProgress";
            this.beiProgress.Visibility = BarItemVisibility.Never;
            // 
            // repositoryItemMarqueeProgressBar1
            // 
            this.repositoryItemMarqueeProgressBar1.Name = "repositoryItemMarqueeProgressBar1";
            // 
            // xucGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.ribbonControl);
            this.Name = "xucGrid";
            this.Size = new Size(831, 471);
            ((ISupportInitialize)(this.ribbonControl)).EndInit();
            ((ISupportInitialize)(this.gridControl)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            ((ISupportInitialize)(this.repositoryItemMarqueeProgressBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
