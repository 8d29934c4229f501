/*
 * Shows persistent objects of one type as a hierarchy in a DevExpress TreeList, inside the shared
 * frame that xucBase supplies (ribbon, status bar, filter accordion, layout and filter
 * persistence). The typed constructor sets LoadedObjectType and then runs initialization. The
 * overrides below fill in the tree-specific parts: building columns and parent/child keys, ribbon
 * actions and customization toggles, printing, exporting, saved filters, and permission checks.
 * LoadData runs a query built from the type and the selected period and binds the result as the
 * tree's DataSource. Create, edit and delete all go through the control's shared Session, and each
 * passes LoadData as a callback or calls it so the tree is refreshed afterwards.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Framework.Entities.Filters;
using Framework.Entities.Users;
using Framework.Enums;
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
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static Framework.Functions.ImageFunctions;
using ControlsGridView = Framework.Win.Localization.Controls.GridView;

namespace Framework.Win.Controls.Grid
{
    public partial class xucTree : xucBase
    {
        /// <summary>
        /// Created lazily in InitializeRibbon on its first call and reused afterwards, so later
        /// ribbon rebuilds only reload its items instead of building a new runner.
        /// </summary>
        GridAutomationRunner _automationRunner;

        /// <summary>
        /// Hidden from designer serialization so the designer never writes this runtime collection
        /// into InitializeComponent. It is only assigned by the typed constructor and stays null
        /// when the parameterless constructor is used.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DBItemCollection LoadedObjects { get; set; }

        /// <summary>
        /// Gives outside code direct access to the designer-created tree, for example to read the
        /// selection or change options.
        /// </summary>
        public TreeList TreeList { get { return treeList; } }

        /// <summary>
        /// Returns this control's own ribbon, so every button created in this file through
        /// Ribbon.Items and Ribbon.Manager belongs to it.
        /// </summary>
        public override RibbonControl Ribbon
        {
            get
            {
                return ribbonControl;
            }
        }

        public override RibbonStatusBar RibbonStatusBar
        {
            get
            {
                return this.ribbonStatusBar;
            }
        }

        /// <summary>
        /// The default layout is whatever string is held in treeList.Tag. It is null when Tag is
        /// unset or holds something other than a string.
        /// </summary>
        public override string MainControlDefaultLayout
        {
            get
            {
                return treeList.Tag as string;
            }
        }

        /// <summary>
        /// Reading this property clears the find-panel search first, so the layout is saved without
        /// an active search. As a side effect, any search the user has typed is lost.
        /// </summary>
        public override string MainControlLayout
        {
            get
            {
                treeList.ClearFindFilter();
                return treeList.SaveLayoutToXmlString();
            }
            set
            {
                treeList.RestoreLayoutFromXmlString(value);
            }
        }

        /// <summary>
        /// Saved filters are built from and applied to the tree's active filter, so a criteria
        /// saved here is the same one the tree's filter UI edits.
        /// </summary>
        public override DevExpress.Data.Filtering.CriteriaOperator MainControlFilterCriteria
        {
            get
            {
                return treeList.ActiveFilterCriteria;
            }
            set
            {
                treeList.ActiveFilterCriteria = value;
            }
        }

        /// <summary>
        /// Builds only the designer controls. No object type or collection is set, so this form
        /// suits the designer and not data loading.
        /// </summary>
        public xucTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The type must be assigned before the collection and Initialize, because both read
        /// LoadedObjectType and use the inherited Session.
        /// </summary>
        public xucTree(Type dbItemType) : this()
        {
            LoadedObjectType = dbItemType;
            LoadedObjects = new DBItemCollection(Session, LoadedObjectType, null);
            Initialize();

            // When the window handle goes away, the dock layout is saved for the current user
            // under the loaded type with the key "DockManager". This happens only if a DockManager
            // exists and PersistLayout is on. The find filter is cleared beforehand so no search
            // state is left on the tree.
            this.HandleDestroyed += (s, e) =>
            {
                if (LoadedObjectType == null)
                {
                    return;
                }

                treeList.ClearFindFilter();

                if (DockManager != null
                    && PersistLayout)
                {
                    UserLayout.SaveControlLayout(GlobalVariables.CustomerUser.UserRowId, LoadedObjectType, "DockManager", DockManager.SaveLayoutToXmlString());
                }
            };
        }

        /// <summary>
        /// Asks for a name, with the localized "new filter" text as the default. A cancel or an
        /// empty name does nothing. NewFilterElement saves the filter right away, and the element
        /// is then added to the personal (non-default, non-global) filters group, found by name. If
        /// that group is missing, the null-conditional skips the add, but the filter stays saved.
        /// </summary>
        protected override void DoOnNewFilter()
        {
            var name = XtraInputBox.Show(Generic.FilterName, Generic.NewFilter, Generic.NewFilter);
            if (!string.IsNullOrEmpty(name))
            {
                AccordionControlElement element = NewFilterElement(name);
                Accordion.GetElements().FirstOrDefault(el => el.Name.Equals(GetFiltersElementName(usesDefaultFilters: false, isGlobal: false)))?.Elements.Add(element);
            }
        }

        protected override void DoOnEditFilter(UserFilterItem filterItem, AccordionControlElement element)
        {
            // The tree is handed to both the edit form and the filter editor so the criteria can
            // be edited against this tree's columns. The accordion element's Tag is replaced with
            // the saved instance only when the form reports a save, so a cancelled edit leaves the
            // old filter object in place.
            frmEdit frm = Functions.OpenEditForm(filterItem.ClassInfo, filterItem, out BaseDBItem newFilterItem, treeList, null, null, null);
            (frm.Control as xucUserFilterItem).TreeList = treeList;
            frm.FormClosing += (s, e) =>
            {
                if (frm.ObjectSaved)
                {
                    element.Tag = newFilterItem;
                }
            };
        }

        /// <summary>
        /// Builds the three CRUD buttons: Create (with a drop-down offering "create root"), Edit
        /// and Delete. Each one takes a fresh id from Ribbon.Manager so ids never collide with
        /// other items on the ribbon.
        /// </summary>
        protected override List<BarItem> GetRibbonActionItems()
        {
            List<BarItem> actionItems = new List<BarItem>();

            // Calls CreateObject with no parent, so the new object is created at the top level of
            // the hierarchy.
            BarButtonItem rootItem = Ribbon.Items.CreateButton(Generic.CreateRoot);
            rootItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_AddCircled.svg");
            rootItem.Id = Ribbon.Manager.GetNewItemId();
            rootItem.ItemClick += (s, e) =>
            {
                CreateObject();
            };

            // The popup holds the root option and opens from the Create button's drop-down arrow,
            // while the main part of the button creates a child.
            PopupMenu popupMenu = new PopupMenu(Ribbon.Manager);
            popupMenu.ItemLinks.Add(rootItem);

            BarButtonItem createItem = Ribbon.Items.CreateButton(Generic.Create);
            createItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_AddCircled.svg");
            createItem.Id = Ribbon.Manager.GetNewItemId();
            createItem.ButtonStyle = BarButtonStyle.DropDown;
            createItem.DropDownControl = popupMenu;
            createItem.ItemClick += (s, e) =>
            {
                // Uses the object behind the focused node as the parent of the new object. If no
                // object can be resolved, CreateObject receives null and behaves like the root
                // option.
                CreateObject(treeList.GetDBItem(LoadedObjectType, Session));
            };
            actionItems.Add(createItem);


            BarButtonItem editItem = Ribbon.Items.CreateButton(Framework.Localization.Generic.Edit);
            editItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Edit.svg");
            editItem.Id = Ribbon.Manager.GetNewItemId();
            editItem.ItemClick += (s, e) =>
            {
                // Needs both a focused node and an object behind it. Passing LoadData as the
                // callback lets the edit form refresh the tree after a save.
                if (treeList.FocusedNode == null)
                {
                    return;
                }

                BaseDBItem dbItem = treeList.GetDBItem(LoadedObjectType, Session);
                if (dbItem == null)
                {
                    return;
                }

                Functions.OpenEditForm(dbItem.ClassInfo, dbItem, out BaseDBItem newDBItem, treeList, new Action(LoadData));
            };
            actionItems.Add(editItem);


            BarButtonItem deleteItem = Ribbon.Items.CreateButton(Framework.Localization.Generic.Delete);
            deleteItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Trash.svg");
            deleteItem.Id = Ribbon.Manager.GetNewItemId();
            deleteItem.ItemClick += (s, e) =>
            {
                // Deletion is refused only when the role has a permission entry for this type with
                // CanDelete false. With no entry, the delete is allowed. The exception is thrown
                // from inside the click handler.
                if (LoadedObjectType == null)
                {
                    return;
                }

                var permission = GlobalVariables.CustomerUser.UserRoleId.Permissions.FirstOrDefault(p => p.Type == LoadedObjectType);
                if (permission is not null)
                {
                    if (permission.CanDelete == false)
                    {
                        throw new AccessDeniedException(LoadedObjectType, Generic.PermissionDelete);
                    }
                }

                BaseDBItem dbItem = treeList.GetDBItem(LoadedObjectType, Session);
                if (dbItem == null)
                {
                    return;
                }

                // The prompt shows the item's Header. Any answer other than Yes, including closing
                // the dialog, cancels the delete.
                if (XtraMessageBox.Show(string.Format(Framework.Localization.Generic.DeleteQuestion, dbItem.Header), Generic.Question, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                // The delete is committed on the shared Session at once, and then the data is
                // reloaded so the removed node disappears from the tree.
                dbItem.Delete();
                Session.CommitChanges();
                LoadData();
            };
            actionItems.Add(deleteItem);

            return actionItems;
        }

        /// <summary>
        /// Does nothing until the control is hosted on a form. The parent, when one is given, is
        /// passed to OpenEditForm as a one-element extra-parameter array. For a root object the
        /// array stays null.
        /// </summary>
        void CreateObject(BaseDBItem parent = null)
        {
            if (this.FindForm() == null)
            {
                return;
            }

            XPClassInfo classInfo = Session.GetClassInfo(LoadedObjectType);
            object[] parameters = null;
            if (parent != null)
            {
                parameters = new object[] { parent };
            }

            Functions.OpenEditForm(classInfo, null, out BaseDBItem newDBItem, treeList, new Action(LoadData), null, parameters);
        }

        /// <summary>
        /// Each toggle is a check button whose Down state is bound to a TreeList option with
        /// OnPropertyChanged updates. Its click handler flips that option, and the binding keeps
        /// the button state matched to the tree.
        /// </summary>
        protected override List<BarButtonItem> GetRibbonCustomizationItems()
        {
            var customizationItems = new List<BarButtonItem>();

            #region Auto Column Width
            BarButtonItem autoColumnWidthItem = Ribbon.Items.CreateButton(ControlsGridView.AutoColumnWidth);
            autoColumnWidthItem.ButtonStyle = BarButtonStyle.Check;
            autoColumnWidthItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/GridColumnWidth.svg");
            autoColumnWidthItem.Id = Ribbon.Manager.GetNewItemId();
            // When auto width is switched on, BestFitColumns sizes the columns to fit their
            // content.
            autoColumnWidthItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.AutoWidth", true, DataSourceUpdateMode.OnPropertyChanged));
            autoColumnWidthItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.AutoWidth = !treeList.OptionsView.AutoWidth;
                if (treeList.OptionsView.AutoWidth)
                {
                    treeList.BestFitColumns();
                }
            };
            customizationItems.Add(autoColumnWidthItem);
            #endregion
            #region Even Row Appearance
            BarButtonItem evenRowItem = Ribbon.Items.CreateButton(ControlsGridView.EnableAppearanceEvenRow);
            evenRowItem.ButtonStyle = BarButtonStyle.Check;
            evenRowItem.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            evenRowItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/BandedRows.svg");
            evenRowItem.Id = Ribbon.Manager.GetNewItemId();
            evenRowItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.EnableAppearanceEvenRow", true, DataSourceUpdateMode.OnPropertyChanged));
            evenRowItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.EnableAppearanceEvenRow = !treeList.OptionsView.EnableAppearanceEvenRow;
            };
            customizationItems.Add(evenRowItem);
            #endregion
            #region Odd Row Appearance
            BarButtonItem oddRowItem = Ribbon.Items.CreateButton(ControlsGridView.EnableAppearanceOddRow);
            oddRowItem.ButtonStyle = BarButtonStyle.Check;
            oddRowItem.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            oddRowItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/BandedRows.svg");
            oddRowItem.Id = Ribbon.Manager.GetNewItemId();
            oddRowItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.EnableAppearanceOddRow", true, DataSourceUpdateMode.OnPropertyChanged));
            oddRowItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.EnableAppearanceOddRow = !treeList.OptionsView.EnableAppearanceOddRow;
            };
            customizationItems.Add(oddRowItem);
            #endregion
            #region Show Filter Row
            BarButtonItem filterRowItem = Ribbon.Items.CreateButton(ControlsGridView.ShowAutoFilterRow);
            filterRowItem.ButtonStyle = BarButtonStyle.Check;
            filterRowItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Filter/Filter.svg");
            filterRowItem.Id = Ribbon.Manager.GetNewItemId();
            filterRowItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.ShowAutoFilterRow", true, DataSourceUpdateMode.OnPropertyChanged));
            filterRowItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.ShowAutoFilterRow = !treeList.OptionsView.ShowAutoFilterRow;
            };
            customizationItems.Add(filterRowItem);
            #endregion
            #region Show Footer
            BarButtonItem footerItem = Ribbon.Items.CreateButton(ControlsGridView.ShowFooter);
            footerItem.ButtonStyle = BarButtonStyle.Check;
            footerItem.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            footerItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Reports/GroupFooter.svg");
            footerItem.Id = Ribbon.Manager.GetNewItemId();
            footerItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.ShowSummaryFooter", true, DataSourceUpdateMode.OnPropertyChanged));
            footerItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.ShowSummaryFooter = !treeList.OptionsView.ShowSummaryFooter;
            };
            customizationItems.Add(footerItem);
            #endregion
            #region Show Horizontal Lines
            BarButtonItem horizontalLinesItem = Ribbon.Items.CreateButton(ControlsGridView.ShowHorizontalLines);
            horizontalLinesItem.ButtonStyle = BarButtonStyle.Check;
            horizontalLinesItem.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            horizontalLinesItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/ChartGridlinesHorizontal_Major.svg");
            horizontalLinesItem.Id = Ribbon.Manager.GetNewItemId();
            horizontalLinesItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.ShowHorzLines", true, DataSourceUpdateMode.OnPropertyChanged));
            horizontalLinesItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.ShowHorzLines = !treeList.OptionsView.ShowHorzLines;
            };
            customizationItems.Add(horizontalLinesItem);
            #endregion
            #region Show Vertical Lines
            BarButtonItem verticalLinesItem = Ribbon.Items.CreateButton(ControlsGridView.ShowVerticalLines);
            verticalLinesItem.ButtonStyle = BarButtonStyle.Check;
            verticalLinesItem.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            verticalLinesItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/ChartGridlinesVertical_Major.svg");
            verticalLinesItem.Id = Ribbon.Manager.GetNewItemId();
            verticalLinesItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.ShowVertLines", true, DataSourceUpdateMode.OnPropertyChanged));
            verticalLinesItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.ShowVertLines = !treeList.OptionsView.ShowVertLines;
            };
            customizationItems.Add(verticalLinesItem);
            #endregion
            #region Show Indicator
            BarButtonItem indicatorItem = Ribbon.Items.CreateButton(ControlsGridView.ShowIndicator);
            indicatorItem.ButtonStyle = BarButtonStyle.Check;
            indicatorItem.RibbonStyle = RibbonItemStyles.SmallWithoutText;
            indicatorItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Spreadsheet/GreaterThan.svg");
            indicatorItem.Id = Ribbon.Manager.GetNewItemId();
            indicatorItem.DataBindings.Add(new Binding("Down", treeList, "OptionsView.ShowIndicator", true, DataSourceUpdateMode.OnPropertyChanged));
            indicatorItem.ItemClick += (s, e) =>
            {
                treeList.OptionsView.ShowIndicator = !treeList.OptionsView.ShowIndicator;
            };
            customizationItems.Add(indicatorItem);
            #endregion
            #region Find Panel
            // Bound to OptionsFind.AlwaysVisible, so the find panel stays open while the button is
            // down.
            BarButtonItem findPanelItem = Ribbon.Items.CreateButton(ControlsGridView.ShowFindPanel);
            findPanelItem.ButtonStyle = BarButtonStyle.Check;
            findPanelItem.RibbonStyle = RibbonItemStyles.Large;
            findPanelItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/EnableSearch.svg");
            findPanelItem.Id = Ribbon.Manager.GetNewItemId();
            findPanelItem.DataBindings.Add(new Binding("Down", treeList, "OptionsFind.AlwaysVisible", true, DataSourceUpdateMode.OnPropertyChanged));
            findPanelItem.ItemClick += (s, e) =>
            {
                treeList.OptionsFind.AlwaysVisible = !treeList.OptionsFind.AlwaysVisible;
            };
            customizationItems.Add(findPanelItem);
            #endregion

            #region Column Chooser
            // This one is a plain button with no binding. It opens the TreeList's column
            // customization window.
            BarButtonItem columnChooserItem = Ribbon.Items.CreateButton(ControlsGridView.ColumnChooser);
            columnChooserItem.RibbonStyle = RibbonItemStyles.Large;
            columnChooserItem.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/ColumnHeaders.svg");
            columnChooserItem.Id = Ribbon.Manager.GetNewItemId();
            columnChooserItem.ItemClick += (s, e) =>
            {
                treeList.ShowCustomization();
            };
            customizationItems.Add(columnChooserItem);
            #endregion


            return customizationItems;
        }

        /// <summary>
        /// Rebuilds the columns through the same Setup extension used in InitializeMainControl, but
        /// with the third argument false instead of true.
        /// </summary>
        protected override void ResetMainControlLayout()
        {
            this.treeList.Setup(LoadedObjectType, Session, false, true);
        }

        /// <summary>
        /// The caption is shown only during the print preview, so the printed output carries the
        /// tree's title, and it is hidden again afterwards.
        /// </summary>
        protected override void PrintMainControl()
        {
            treeList.OptionsView.ShowCaption = true;
            treeList.ShowPrintPreview();
            treeList.OptionsView.ShowCaption = false;
        }

        /// <summary>
        /// The tree caption is used as the default file name. A cancelled dialog or an empty name
        /// exports nothing.
        /// </summary>
        protected override void ExportMainControl(ExportFileType exportFileType)
        {
            XtraSaveFileDialog dialog = new XtraSaveFileDialog();
            dialog.FileName = treeList.Caption;
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            if (string.IsNullOrEmpty(dialog.FileName))
            {
                return;
            }

            // The caption is switched on so exports carry the title, and it is switched off again
            // after the switch statement.
            treeList.OptionsView.ShowCaption = true;
            switch (exportFileType)
            {
                case ExportFileType.CSV:
                    // An extension is appended only when the name does not already end with it.
                    // For example, "Report" becomes "Report.csv". The check is case-sensitive, so
                    // "Report.CSV" becomes "Report.CSV.csv".
                    this.treeList.ExportToCsv(dialog.FileName.EndsWith(".csv") ? dialog.FileName : dialog.FileName + ".csv");
                    break;
                case ExportFileType.DOCX:
                    this.treeList.ExportToDocx(dialog.FileName.EndsWith(".docx") ? dialog.FileName : dialog.FileName + ".docx");
                    break;
                case ExportFileType.HTML:
                    this.treeList.ExportToHtml(dialog.FileName.EndsWith(".html") ? dialog.FileName : dialog.FileName + ".html");
                    break;
                case ExportFileType.MHT:
                    // MHT is the only format exported with an explicit options object, and that
                    // object keeps its default settings.
                    MhtExportOptions mhtExportOptions = new MhtExportOptions();
                    this.treeList.ExportToMht(dialog.FileName.EndsWith(".mht") ? dialog.FileName : dialog.FileName + ".mht", mhtExportOptions);
                    break;
                case ExportFileType.PDF:
                    this.treeList.ExportToPdf(dialog.FileName.EndsWith(".pdf") ? dialog.FileName : dialog.FileName + ".pdf");
                    break;
                case ExportFileType.RTF:
                    this.treeList.ExportToRtf(dialog.FileName.EndsWith(".rtf") ? dialog.FileName : dialog.FileName + ".rtf");
                    break;
                case ExportFileType.Text:
                    this.treeList.ExportToText(dialog.FileName.EndsWith(".txt") ? dialog.FileName : dialog.FileName + ".txt");
                    break;
                case ExportFileType.XLS:
                    this.treeList.ExportToXls(dialog.FileName.EndsWith(".xls") ? dialog.FileName : dialog.FileName + ".xls");
                    break;
                case ExportFileType.XLSX:
                    this.treeList.ExportToXlsx(dialog.FileName.EndsWith(".xlsx") ? dialog.FileName : dialog.FileName + ".xlsx");
                    break;
            }
            treeList.OptionsView.ShowCaption = false;
        }

        /// <summary>
        /// The tree is disabled while loading, and a new CancellationTokenSource replaces the
        /// previous one on every call. The default filter is applied before the query is built.
        /// </summary>
        public async override void LoadData()
        {
            this.StartEndLoading(false);

            ProgressBar.EditValue = Generic.LoadingData;
            CancellationTokenSource = new System.Threading.CancellationTokenSource();

            SelectDefaultFilter();

            // The query depends on the type and the selected period range. An empty query
            // re-enables the tree and returns without touching DataSource, so the previously
            // loaded rows stay visible.
            var query = XPOHelper.GetQuery(LoadedObjectType, Period, (PeriodFrom, PeriodTo));
            if (string.IsNullOrEmpty(query))
            {
                this.StartEndLoading();
                return;
            }

            // Binding the result rebuilds the hierarchy using the ParentFieldName, RootValue and
            // KeyFieldName set in InitializeMainControl.
            this.treeList.DataSource = await XPOHelper.ExecuteQueryAsync(query);

            this.StartEndLoading();
        }

        /// <summary>
        /// Called with false before loading and with the default true afterwards, so the tree
        /// follows the same enabled state as the base loading UI.
        /// </summary>
        public override void StartEndLoading(bool enable = true)
        {
            this.treeList.Enabled = enable;
            base.StartEndLoading(enable);
        }

        /// <summary>
        /// Uses a separate session so that committing the new filter does not also commit pending
        /// changes in the control's shared Session. The filter records the user, this control's
        /// type, the loaded type, the caption and the tree's current criteria, and it is saved
        /// before the accordion element is created.
        /// </summary>
        protected override AccordionControlElement NewFilterElement(string caption)
        {
            DBItemSession session = XPOHelper.CreateSession();
            var filterItem = new UserFilterItem(session);
            filterItem.UserRowId = GlobalVariables.CustomerUser.UserRowId;
            filterItem.ControlType = this.GetType();
            filterItem.ItemType = LoadedObjectType;
            filterItem.Caption = caption;
            filterItem.Criteria = treeList.ActiveFilterCriteria;

            filterItem.Save();
            session.CommitChanges();
            return NewAccordionFilter(filterItem);
        }

        /// <summary>
        /// The base setup runs first, then Setup builds the tree columns. Rows whose ParentId is 0
        /// become roots. Any other row is placed under the row whose key property (the class's
        /// KeyProperty, read through the session's metadata) equals its ParentId.
        /// </summary>
        protected override void InitializeMainControl()
        {
            base.InitializeMainControl();
            treeList.Setup(LoadedObjectType, Session, true, true);

            treeList.ParentFieldName = "ParentId";
            treeList.RootValue = 0;

            XPClassInfo classInfo = Session.GetClassInfo(LoadedObjectType);
            treeList.KeyFieldName = classInfo.KeyProperty.Name;

            // Only a double-click on a row opens the edit form. Clicks on headers or empty space
            // are ignored by the hit test.
            treeList.DoubleClick += (s, e) =>
            {
                DXMouseEventArgs mouseArgs = e as DXMouseEventArgs;
                if (treeList == null || mouseArgs == null)
                {
                    return;
                }

                if (!treeList.CalcHitInfo(mouseArgs.Location).InRow)
                {
                    return;
                }

                BaseDBItem dbItem = treeList.GetDBItem(LoadedObjectType, Session);
                if (dbItem == null)
                {
                    return;
                }

                Functions.OpenEditForm(dbItem.ClassInfo, dbItem, out BaseDBItem newDBItem, treeList, new Action(LoadData));
            };

            // Cancelling the tree's built-in edit form drops all uncommitted changes in the shared
            // Session. Without this, abandoned edits could be saved by a later CommitChanges, such
            // as the one in the delete action.
            treeList.EditFormHidden += (s, e) =>
            {
                if (e.Result == EditFormResult.Cancel)
                {
                    Session.DropChanges();
                }
            };
        }

        /// <summary>
        /// The runner receives delegates that are evaluated when an automation runs. The first
        /// returns the selected nodes, or the focused node when nothing is selected, with nulls
        /// removed and each node mapped to its object. The others supply the loaded type and a
        /// reload callback.
        /// </summary>
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();

            if (_automationRunner == null)
            {
                _automationRunner = new GridAutomationRunner(this,
                    () => (treeList.Selection.Count <= 0
                        ? new[] { treeList.FocusedNode }
                        : treeList.Selection.Cast<TreeListNode>())
                            .Where(node => node != null)
                            .Select(node => treeList.GetDBItem(LoadedObjectType, Session, node))
                            .ToList<object>(),
                    () => LoadedObjectType,
                    null,
                    () => LoadData());
            }

            _automationRunner.LoadToRibbon(Ribbon);
        }

        /// <summary>
        /// Recurses up the persistent base-class chain first, so menus for a base type come before
        /// those of the derived type. For example, if B derives from A, the menus from GetMenu_A
        /// are listed before those from GetMenu_B.
        /// </summary>
        protected override List<BarItem> GetExtraRibbonMenus(Type type = null)
        {
            List<BarItem> menus = new List<BarItem>();

            if (type == null)
            {
                type = LoadedObjectType;
            }

            Type baseType = Session.GetClassInfo(type).PersistentBaseClass?.ClassType;
            if (baseType != null)
            {
                menus.AddRange(GetExtraRibbonMenus(baseType));
            }

            // Menus are found by reflection as a public method named "GetMenu_" plus the type name
            // on GridMenusType. The method is invoked with no arguments. A type without such a
            // method adds nothing at its level.
            MethodInfo method = GlobalVariablesWin.GridMenusType.GetMethod("GetMenu_" + type.Name);
            if (method != null)
            {
                List<BarItem> ownMenus = method.Invoke(this, null) as List<BarItem>;
                // Each returned item gets a fresh id from this ribbon's manager, so it does not
                // clash with ids already in use. A null or non-list result is treated as an empty
                // list.
                ownMenus?.ForEach(menu => menu.Id = Ribbon.Manager.GetNewItemId());
                menus.AddRange(ownMenus ?? new List<BarItem>());
            }

            return menus;
        }

        /// <summary>
        /// Viewing is allowed when no type is loaded or when the role has no permission entry for
        /// the type. It is refused with an exception only when an entry exists with CanView false.
        /// </summary>
        protected override void ValidatePermissions()
        {
            if (LoadedObjectType == null)
            {
                return;
            }

            var permission = GlobalVariables.CustomerUser.UserRoleId.Permissions.FirstOrDefault(p => p.Type == LoadedObjectType);
            if (permission == null)
            {
                return;
            }

            if (permission.CanView == false)
            {
                throw new AccessDeniedException(LoadedObjectType, Generic.PermissionView);
            }
        }
    }
}
