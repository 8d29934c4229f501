/*
 * Builds a ribbon-driven list screen for the object type in LoadedObjectType. Initialize builds
 * the ribbon, main control, status-bar progress items, dock manager and a docked accordion of
 * filters in that order, then calls LoadData. Default filters come from static GridFilters
 * properties found by reflection along the XPO class chain, and user filters come from
 * UserFilterItem records. Clicking a filter element ends in the core ApplyFilter, which selects
 * the element and passes a layout and criteria to the virtual MainControlLayout and
 * MainControlFilterCriteria setters for subclasses to apply. The ribbon's period menu and the
 * custom-date dialog change Period, PeriodFrom and PeriodTo and then reload data.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.Xpo.Metadata;
using Framework.Entities.Filters;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.Functions;
using Framework.Win.Controls.Base;
using Framework.Win.Extensions;
using Framework.XPO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using F = Framework;
using Session = DevExpress.Xpo.Session;

namespace Framework.Win.Controls.Grid
{
    public class xucBase : BaseUserControl
    {
        protected const string DEFAULT_FILTERS_ELEMENT_NAME = "aceFiltersDefault";
        protected const string USER_FILTERS_ELEMENT_NAME = "aceFiltersUser";

        /// <summary>
        /// The accordion element that holds the default filters or the user's own.
        /// </summary>
        protected string GetFiltersElementName(bool usesDefaultFilters, bool isGlobal) => usesDefaultFilters ? DEFAULT_FILTERS_ELEMENT_NAME : USER_FILTERS_ELEMENT_NAME;
        /// <summary>
        /// Parent element for the default filters; ShowFilter and SelectDefaultFilter look under
        /// it, and ShowFilter does nothing while it is null, that is, before InitializeFilters has
        /// run.
        /// </summary>
        protected AccordionControlElement _aceFiltersDefault;
        /// <summary>
        /// Cache behind Filters, filled on first read and kept for the control's lifetime.
        /// </summary>
        private List<BaseFilterItem> _filters;
        /// <summary>
        /// The period drop-down, kept so ShowFilter can update its checks and caption; it stays
        /// null when the loaded type has no period property, and ShowFilter then ignores a
        /// requested period.
        /// </summary>
        private BarSubItem _bsiPeriodSelect;
        private System.ComponentModel.IContainer components;

        public virtual RibbonControl Ribbon { get; }
        public virtual RibbonStatusBar RibbonStatusBar { get; }
        /// <summary>
        /// Both captions default to the plural caption of the loaded type; subclasses can override
        /// either one.
        /// </summary>
        protected virtual string MainRibbonPageCaption => LoadedObjectType.GetCaption(CaptionType.Plural);
        protected virtual string ExtraRibbonPageCaption => LoadedObjectType.GetCaption(CaptionType.Plural);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AccordionControl Accordion { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DockManager DockManager { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BarEditItem ProgressBar { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BarButtonItem StatusBarCancel { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Threading.CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// Write-only shortcut to the progress bar's text; ProgressBar is null until
        /// InitializeProgressBar has run, so setting this earlier throws.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ProgressDisplayText { set { ProgressBar.EditValue = value; } }

        public virtual string MainControlDefaultLayout { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string MainControlLayout { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CriteriaOperator MainControlFilterCriteria { get; set; }

        /// <summary>
        /// Lazily built from GetFilterItems on first access; later changes to LoadedObjectType are
        /// not picked up because the list is cached.
        /// </summary>
        public List<BaseFilterItem> Filters
        {
            get
            {
                _filters ??= GetFilterItems();
                return _filters;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserFilterItem> UserFilters { get; set; }

        /// <summary>
        /// The selected accordion element's Tag when it implements IFilterItem; null when there is
        /// no accordion, no selection, or a separator or group is selected.
        /// </summary>
        public IFilterItem ActiveFilter => Accordion?.SelectedElement?.Tag as IFilterItem;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Period Period { get; set; }

        /// <summary>
        /// Fixed ID of the docked filter panel, so InitializeFilters finds a panel restored from a
        /// saved dock layout instead of adding a second one.
        /// </summary>
        protected Guid panelFilterGuid = Guid.Parse("08BD8463-4E0D-427B-B004-6FEB1B9B534E");

        /// <summary>
        /// PeriodFrom and PeriodTo start at today's date and are only shown and edited when Period
        /// is Custom.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PeriodFrom { get; set; } = DateTime.Today;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PeriodTo { get; set; } = DateTime.Today;

        public xucBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: InitializeProgressBar needs RibbonStatusBar, and InitializeFilters
        /// returns early unless InitializeDockManager has created DockManager. StartEndLoading
        /// needs ProgressBar, StatusBarCancel and DockManager, so filters applied with control
        /// toggling must come after these steps. Data is loaded last, once the filter UI exists.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            InitializeRibbon();
            InitializeMainControl();
            InitializeProgressBar();
            InitializeDockManager();
            InitializeFilters();
            LoadData();
        }

        /// <summary>
        /// Rebuilds both ribbon pages from scratch, because items and pages are cleared first, so
        /// running it again does not duplicate them. Each created item takes a fresh Id from
        /// Ribbon.Manager. The main page gets Edit, Actions and Print/Export groups, plus an extra
        /// group when GetExtraRibbonMenus returns non-null. The View Settings page holds layout
        /// restore and customization items.
        /// </summary>
        protected virtual void InitializeRibbon()
        {
            Ribbon.Items.Clear();
            Ribbon.Pages.Clear();

            // Fetched before the groups are built; the default returns an empty list, which still
            // adds the extra group, while an override returning null leaves it out.
            var extraRibbonMenus = GetExtraRibbonMenus();
            var bbiLayoutRestore = Ribbon.Items.CreateButton(Win.Localization.Generic.LayoutRestore);
            bbiLayoutRestore.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/GridResetColumnWidths.svg");
            bbiLayoutRestore.Id = Ribbon.Manager.GetNewItemId();
            bbiLayoutRestore.ItemClick += (s, e) =>
            {
                ResetMainControlLayout();
            };

            var page = new RibbonPage(MainRibbonPageCaption);

            var rpgEdit = new RibbonPageGroup(F::Localization.Generic.Edit)
            {
                Name = "rpgEdit",
            };
            rpgEdit.ItemLinks.AddRange(GetRibbonActionItems());
            page.Groups.Add(rpgEdit);

            var bbiRefresh = Ribbon.Items.CreateButton(F::Localization.Generic.Refresh);
            bbiRefresh.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Refresh.svg");
            bbiRefresh.Id = Ribbon.Manager.GetNewItemId();
            // Refresh needs a parent form for the wait form and does nothing when the control is
            // not hosted in one.
            bbiRefresh.ItemClick += (s, e) =>
            {
                var parentForm = FindForm();
                if (parentForm == null)
                {
                    return;
                }

                Functions.ShowWaitForm(parentForm, Win.Localization.Generic.LoadingData);
                LoadData();
                Functions.CloseWaitForm();
            };

            // The period menu is only built when the loaded type exposes a period property in this
            // session.
            var period = LoadedObjectType.GetPeriodProperty(Session);
            BarSubItem bsiPeriodSelect = null;

            if (period != null)
            {
                bsiPeriodSelect = Ribbon.Items.CreateMenu(Win.Localization.Generic.PeriodSelect);
                _bsiPeriodSelect = bsiPeriodSelect;

                bbiRefresh.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Refresh.svg");
                bsiPeriodSelect.Id = Ribbon.Manager.GetNewItemId();

                // One check item per Period name, each tagged with its enum value so
                // Period_ItemClick and UpdatePeriodDropDown can identify it; the current Period
                // starts checked.
                Enum.GetNames<Period>().ForEach(item =>
                {
                    var enumItem = Enum.Parse<Period>(item);

                    var bbiPeriod = Ribbon.Items.CreateCheckItem(enumItem.GetEnumItemCaption(), Period == enumItem);
                    bbiPeriod.Id = Ribbon.Manager.GetNewItemId();
                    bbiPeriod.Tag = enumItem;
                    bbiPeriod.ItemClick += (s, e) => Period_ItemClick(s, e);
                    bsiPeriodSelect.AddItem(bbiPeriod);
                });

                UpdatePeriodDropDown(bsiPeriodSelect);
            }

            var rpgActions = new RibbonPageGroup(Win.Localization.Generic.Actions)
            {
                Name = "rpgActions",
            };
            rpgActions.ItemLinks.Add(bbiRefresh);
            if (bsiPeriodSelect != null)
            {
                rpgActions.ItemLinks.Add(bsiPeriodSelect);
            }
            page.Groups.Add(rpgActions);

            var bbiPrint = Ribbon.Items.CreateButton(Win.Localization.Generic.Print);
            bbiPrint.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Print/Print.svg");
            bbiPrint.Id = Ribbon.Manager.GetNewItemId();
            bbiPrint.ItemClick += (s, e) =>
            {
                PrintMainControl();
            };

            var bsiExport = Ribbon.Items.CreateMenu(Win.Localization.Generic.Export);
            bsiExport.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/DiagramIcons/ExportAs.svg");
            bsiExport.Id = Ribbon.Manager.GetNewItemId();

            // One export button per ExportFileType value; each closure captures its own fileType
            // from the foreach, so every button exports in its own format.
            var enumValues = (ExportFileType[])Enum.GetValues(typeof(ExportFileType));
            foreach (var fileType in enumValues)
            {
                var bbiFile = Ribbon.Items.CreateButton(fileType.GetEnumItemCaption());
                bbiFile.ImageOptions.SvgImage = fileType.GetSVGImage();
                bbiFile.Id = Ribbon.Manager.GetNewItemId();
                bbiFile.ItemClick += (s, e) =>
                {
                    ExportMainControl(fileType);
                };
                bsiExport.AddItem(bbiFile);
            }

            var rpgPrintAndExport = new RibbonPageGroup(Win.Localization.Generic.PrintAndExport)
            {
                Name = "rpgPrintAndExport",
            };
            rpgPrintAndExport.ItemLinks.Add(bbiPrint);
            rpgPrintAndExport.ItemLinks.Add(bsiExport);
            page.Groups.Add(rpgPrintAndExport);

            if (extraRibbonMenus != null)
            {
                var rpgExtra = new RibbonPageGroup(Win.Localization.Generic.Actions + " " + ExtraRibbonPageCaption)
                {
                    Name = "rpgExtra",
                };
                rpgExtra.ItemLinks.AddRange(extraRibbonMenus);
                page.Groups.Add(rpgExtra);
            }

            Ribbon.Pages.Add(page);

            var pageView = new RibbonPage(Win.Localization.Generic.ViewSettings);

            var rpgOptions = new RibbonPageGroup(Win.Localization.Generic.Options);
            rpgOptions.ItemLinks.Add(bbiLayoutRestore);

            var customizationItems = GetRibbonCustomizationItems();

            // Customization items styled SmallWithoutText are moved into an Appearance sub-menu;
            // all others go straight into the Options group, and the sub-menu is only created when
            // at least one such item exists.
            var secondLevelSubItems = customizationItems.Where(item => item.RibbonStyle == RibbonItemStyles.SmallWithoutText).ToList();
            rpgOptions.ItemLinks.AddRange(customizationItems.Except(secondLevelSubItems).ToList());

            if (secondLevelSubItems.Count > 0)
            {
                var bsiAppearance = Ribbon.Items.CreateMenu(Win.Localization.Generic.Appearance);
                bsiAppearance.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Dashboards/BandedRows.svg");
                bsiAppearance.Id = Ribbon.Manager.GetNewItemId();

                secondLevelSubItems.ForEach(item => bsiAppearance.AddItem(item));
                rpgOptions.ItemLinks.Add(bsiAppearance);
            }

            pageView.Groups.Add(rpgOptions);

            Ribbon.Pages.Add(pageView);
        }

        /// <summary>
        /// Shows a default filter requested from outside, switching the period first if it differs.
        /// A period change always forces a reload even when reload is false, and the reload happens
        /// before the filter is applied. The current MainControlLayout is kept instead of switching
        /// to the default layout.
        /// </summary>
        public void ShowFilter(BaseFilterItem filter, Period? period = null, bool reload = false)
        {
            if (filter == null || Accordion == null || _aceFiltersDefault == null)
            {
                return;
            }

            // A requested period equal to the current one, or any period when there is no period
            // menu, changes nothing and triggers no reload.
            if (period != null && period != Period && _bsiPeriodSelect != null)
            {
                Period = period.Value;
                UpdatePeriodDropDown(_bsiPeriodSelect);
                reload = true;
            }

            if (reload)
            {
                LoadData();
            }

            // Matching is by caption under the default filters; a match gets the passed filter
            // object as its Tag so the Tag.Equals lookup in ApplyFilter selects it, otherwise a
            // new element is added.
            var element = FindFilterElement(_aceFiltersDefault, filter.Caption);
            if (element == null)
            {
                element = AddFilterToAccordion(filter, _aceFiltersDefault);
            }
            else
            {
                element.Tag = filter;
            }

            ApplyFilter(filter.Criteria, MainControlLayout, filter);
        }

        /// <summary>
        /// Depth-first, pre-order search of parent's descendants; with duplicate captions the first
        /// one met in that order wins, and null is returned when nothing matches.
        /// </summary>
        static AccordionControlElement FindFilterElement(AccordionControlElement parent, string caption)
        {
            foreach (AccordionControlElement el in parent.Elements)
            {
                if (el.Tag is BaseFilterItem filterItem && filterItem.Caption == caption)
                {
                    return el;
                }

                AccordionControlElement found = FindFilterElement(el, caption);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles a click on a period check item. If Custom is chosen and the date dialog is
        /// cancelled, the drop-down is re-synced so the old period stays checked, and no reload
        /// happens. Otherwise the new period is stored, the menu caption is updated and data is
        /// reloaded.
        /// </summary>
        private void Period_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item.Tag is not Period selectedPeriod)
            {
                return;
            }

            if (selectedPeriod == Period.Custom)
            {
                if (!AskCustomPeriod())
                {
                    var bsi = e.Link.OwnerItem as BarSubItem;
                    UpdatePeriodDropDown(bsi);
                    return;
                }
            }

            Period = selectedPeriod;
            UpdatePeriodDropDown(e.Link.OwnerItem as BarSubItem);
            LoadData();
        }

        /// <summary>
        /// Checks exactly the item whose Tag equals Period and writes the period into the menu
        /// caption; for Custom the caption shows PeriodFrom and PeriodTo in short date format,
        /// otherwise the enum item caption.
        /// </summary>
        private void UpdatePeriodDropDown(BarSubItem bsi)
        {
            if (bsi == null)
                return;

            bsi.ItemLinks.ForEach(itemLink =>
            {
                var barCheckItem = itemLink.Item as BarCheckItem;

                barCheckItem.Checked = itemLink.Item.Tag is Period period && period == Period;
            });

            var periodCaption = Period == Period.Custom ? $"{PeriodFrom:d} - {PeriodTo:d}" : Period.GetEnumItemCaption();

            bsi.Caption = Win.Localization.Generic.PeriodSelect + ": " + periodCaption;
        }

        /// <summary>
        /// Shows a From/To date dialog until the user cancels or enters a valid range. The dialog
        /// is rebuilt on each pass and refilled with the last entered values, so invalid input is
        /// shown again after the warning. A range is valid when both editors hold dates and From is
        /// not after To, so a single-day range passes. For example, a From two days after To shows
        /// the warning and reopens the dialog.
        /// </summary>
        private bool AskCustomPeriod()
        {
            var tempFrom = (object)PeriodFrom;
            var tempTo = (object)PeriodTo;

            while (true)
            {
                var fromEdit = new DateEdit { EditValue = tempFrom, Width = 200 };
                var toEdit = new DateEdit { EditValue = tempTo, Width = 200 };

                var root = new TableLayoutPanel
                {
                    ColumnCount = 2,
                    AutoSize = true,
                    Padding = new Padding(8),
                };

                root.Controls.Add(new LabelControl { Text = Win.Localization.Generic.PeriodFrom + ":", Padding = new Padding(0, 4, 8, 0) });
                root.Controls.Add(fromEdit);
                root.Controls.Add(new LabelControl { Text = Win.Localization.Generic.PeriodTo + ":", Padding = new Padding(0, 4, 8, 0) });
                root.Controls.Add(toEdit);

                root.Size = root.PreferredSize;

                var result = XtraDialog.Show(FindForm(), root, Win.Localization.Generic.PeriodSelect,
                    MessageBoxButtons.OKCancel);

                // The editor values are read before the panel is disposed, because disposing the
                // panel disposes the editors too.
                tempFrom = fromEdit.EditValue;
                tempTo = toEdit.EditValue;

                if (!root.IsDisposed) root.Dispose();

                if (result != DialogResult.OK)
                    return false;

                // A cleared editor does not hold a DateTime, so it fails here and leads to the
                // warning instead of an exception.
                if (tempFrom is DateTime dtFrom && tempTo is DateTime dtTo && dtFrom.Date <= dtTo.Date)
                    break;

                DevExpress.XtraEditors.XtraMessageBox.Show(Win.Localization.Generic.PeriodDatesInvalid, Win.Localization.Generic.PeriodSelect,
                                                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Only the date part is stored; the range was checked on the date part as well.
            PeriodFrom = ((DateTime)tempFrom).Date;
            PeriodTo = ((DateTime)tempTo).Date;
            return true;
        }

        /// <summary>
        /// The layout-reset, print and export hooks do nothing here and are meant to be overridden
        /// for the concrete main control.
        /// </summary>
        protected virtual void ResetMainControlLayout() { }

        protected virtual void PrintMainControl() { }

        protected virtual void ExportMainControl(ExportFileType exportFileType) { }

        /// <summary>
        /// Items returned here fill the Edit group of the main ribbon page.
        /// </summary>
        protected virtual List<BarItem> GetRibbonActionItems()
        {
            return new List<BarItem>();
        }
        /// <summary>
        /// Items styled SmallWithoutText end up in the Appearance sub-menu; the rest go directly
        /// into Options.
        /// </summary>
        protected virtual List<BarButtonItem> GetRibbonCustomizationItems()
        {
            return new List<BarButtonItem>();
        }

        protected virtual List<BarItem> GetExtraRibbonMenus(Type type = null)
        {
            return new List<BarItem>();
        }

        protected virtual void InitializeMainControl() { }

        /// <summary>
        /// Sets up the docked filter panel: it finds the panel by panelFilterGuid or adds it docked
        /// on the left, then fills it with a new accordion and a Create Filter button. The
        /// accordion holds a hidden root with the default filters, a separator, the user filters
        /// element and a second separator. Default filters come from Filters and user filters from
        /// LoadUserFilters, which needs the user element to exist already.
        /// </summary>
        public virtual void InitializeFilters()
        {
            if (DesignMode || DockManager == null)
            {
                return;
            }

            // A panel restored by InitializeDockManager from the saved layout is reused here, so
            // only its contents and appearance are set again.
            var panelFilter = DockManager.Panels.FirstOrDefault(p => p.ID.Equals(panelFilterGuid));
            if (panelFilter == null)
            {
                panelFilter = DockManager.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
                panelFilter.ID = panelFilterGuid;
                // Docking the new panel as a tab onto itself.
                panelFilter.DockAsTab(panelFilter);
                panelFilter.Size = new Size(300, 400);
                (panelFilter.Controls[0] as ControlContainer).Size = new Size(300, 400);
            }
            panelFilter.Visibility = DockVisibility.Visible;
            panelFilter.Text = Win.Localization.Generic.Filters;
            panelFilter.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Filter/Filter.svg");
            panelFilter.ImageOptions.SvgImageSize = new Size(16, 16);

            panelFilter.VerticalScroll.Visible = false;
            (panelFilter.Controls[0] as ControlContainer).VerticalScroll.Visible = false;

            Accordion = new AccordionControl();
            Accordion.RootDisplayMode = AccordionControlRootDisplayMode.AlwaysHidden;
            Accordion.Footer.Visible = false;
            Accordion.Dock = DockStyle.Fill;
            Accordion.ScrollBarMode = ScrollBarMode.SmoothScrolling;

            var aceFiltersRoot = new AccordionControlElement();
            aceFiltersRoot.Text = Win.Localization.Generic.Filters;
            aceFiltersRoot.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Filter/Filter.svg");
            aceFiltersRoot.ImageOptions.SvgImageSize = new Size(16, 16);

            // The Name lets SelectDefaultFilter find this element by name; the field reference
            // serves ShowFilter.
            _aceFiltersDefault = new AccordionControlElement() { Name = DEFAULT_FILTERS_ELEMENT_NAME };
            _aceFiltersDefault.Text = Win.Localization.Generic.DefaultFilters;
            _aceFiltersDefault.Appearance.Normal.Font = Accordion.Appearance.Item.Normal.Font;
            Filters.ForEach(filter =>
            {
                AddFilterToAccordion(filter, _aceFiltersDefault);
            });
            aceFiltersRoot.Elements.Add(_aceFiltersDefault);
            aceFiltersRoot.Elements.Add(new AccordionControlSeparator());

            var aceFiltersUser = new AccordionControlElement();
            aceFiltersUser.Name = USER_FILTERS_ELEMENT_NAME;
            aceFiltersUser.Text = Win.Localization.Generic.CustomFilters;
            aceFiltersRoot.Elements.Add(aceFiltersUser);
            aceFiltersRoot.Elements.Add(new AccordionControlSeparator());

            Accordion.Elements.Clear();
            Accordion.Elements.Add(aceFiltersRoot);
            Accordion.ExpandAll();
            Accordion.AllowItemSelection = true;

            LoadUserFilters();

            // Handles the Edit and Delete context buttons matched by their string Tags. Only
            // elements tagged with a UserFilterItem are handled. The item is reloaded by RecordId
            // in a new session so edits and deletes work on a current copy, and nothing happens if
            // the record no longer exists. A delete is committed before the element is removed
            // from its parent in the accordion.
            Accordion.ContextButtonClick += (s, e) =>
            {
                if (e.Item.Tag is not string itemTag || string.IsNullOrEmpty(itemTag))
                {
                    return;
                }

                if (e.DataItem is not AccordionControlElement element)
                {
                    return;
                }

                if (element.Tag is not UserFilterItem filterItem)
                {
                    return;
                }

                var session = F::XPO.XPOHelper.CreateSession();
                filterItem = session.GetObjectByKey(typeof(UserFilterItem), filterItem.RecordId) as UserFilterItem;
                if (filterItem == null)
                {
                    return;
                }

                switch (itemTag)
                {
                    case "Edit":
                        {
                            DoOnEditFilter(filterItem, element);
                            break;
                        }                    
                    case "Delete":
                        {
                            var result = XtraMessageBox.Show(
                                string.Format(Win.Localization.Generic.DeleteFilterQuestion, element.Text),
                                Win.Localization.Generic.DeleteFilter,
                                MessageBoxButtons.YesNo);
                            if (result == DialogResult.Yes)
                            {
                                filterItem.Delete();
                                session.CommitChanges();

                                element.OwnerElement.Elements.Remove(element);
                            }
                            break;
                        }
                    default:
                        break;
                }
            };

            // Tags are tested in this order: default filters are applied with
            // MainControlDefaultLayout, and user filters with their own saved LayoutXml.
            Accordion.ElementClick += (s, e) =>
            {
                if (e.Element.Tag is BaseFilterItem baseFilterItem)
                {
                    ApplyFilter(baseFilterItem);
                }
                else if (e.Element.Tag is UserFilterItem userFilterItem)
                {
                    ApplyFilter(userFilterItem);
                }
            };

            LayoutControl layoutControl = new()
            {
                Dock = DockStyle.Fill,
            };

            LayoutControlItem layoutControlItem = new()
            {
                Control = Accordion,
            };

            LayoutControlItem layoutControlItem2 = new()
            {
                ContentHorzAlignment = DevExpress.Utils.HorzAlignment.Center,
            };

            var createButton = new SimpleButton()
            {
                Text = Win.Localization.Generic.CreateFilter,
                AutoWidthInLayoutControl = true,
                Padding = new Padding(30, 0, 30, 0),
            };
            createButton.Click += (s, e) =>
            {
                DoOnNewFilter();
            };
            layoutControlItem2.Control = createButton;

            // A new LayoutControl has its root group as the first item; the accordion is placed
            // above the centred Create Filter button inside it.
            if (layoutControl.Items[0] is LayoutControlGroup layoutControlGroup)
            {
                layoutControlGroup.Items.AddRange(new[]
                {
                    layoutControlItem,
                    layoutControlItem2,
                });
            }
            // The panel's first child is its ControlContainer, which hosts the layout control.
            panelFilter.Controls[0].Controls.Add(layoutControl);
        }

        /// <summary>
        /// DoOnNewFilter and DoOnEditFilter are empty here; subclasses supply the create and edit
        /// dialogs.
        /// </summary>
        protected virtual void DoOnNewFilter() { }

        protected virtual void DoOnEditFilter(UserFilterItem filterItem, AccordionControlElement element) { }

        /// <summary>
        /// Builds an element for a filter and, recursively, for all its nested FilterItems. An
        /// element with children gets Group style and a leaf gets Item style. The filter is stored
        /// as Tag so clicks and lookups can find it. The element is attached to parent and
        /// returned.
        /// </summary>
        private AccordionControlElement AddFilterToAccordion(BaseFilterItem filter, AccordionControlElement parent)
        {
            var rtn = new AccordionControlElement();
            rtn.Text = filter.Caption;
            rtn.Style = filter.FilterItems.Any() ? ElementStyle.Group : ElementStyle.Item;
            rtn.Tag = filter;

            filter.FilterItems.Cast<BaseFilterItem>().ToList().ForEach(subFilter =>
            {
                AddFilterToAccordion(subFilter, rtn);
            });

            parent.Elements.Add(rtn);
            return rtn;
        }

        /// <summary>
        /// Reads the stored filters for the current user, which can be null when no user is set,
        /// this control's concrete type and the loaded type. It appends one element per filter
        /// under the user filters element. Without a loaded type or a user element it does nothing;
        /// with no loaded type UserFilters also stays unchanged.
        /// </summary>
        public virtual void LoadUserFilters()
        {
            if (LoadedObjectType == null)
            {
                return;
            }

            UserFilters = UserFilterItem.GetUserFilters(Session, GlobalVariables.CustomerUser?.UserRowId, GetType(), LoadedObjectType);

            var aceFiltersUser = Accordion.GetElements().FirstOrDefault(el => el.Name.Equals(USER_FILTERS_ELEMENT_NAME));
            if (aceFiltersUser == null)
            {
                return;
            }

            UserFilters.ForEach(filter => aceFiltersUser.Elements.Add(NewAccordionFilter(filter)));
        }

        protected virtual AccordionControlElement NewFilterElement(string caption)
        {
            return new AccordionControlElement();
        }

        /// <summary>
        /// Element for a saved user filter, carrying Delete and Edit context buttons whose string
        /// Tags match the cases in the ContextButtonClick switch.
        /// </summary>
        protected AccordionControlElement NewAccordionFilter(UserFilterItem filterItem)
        {
            var rtn = new AccordionControlElement()
            {
                Style = ElementStyle.Item,
                Text = filterItem.Caption,
                Tag = filterItem,
            };
            var acbDelete = new AccordionContextButton
            {
                Caption = "",
                Tag = "Delete",
            };
            acbDelete.ImageOptionsCollection.ItemNormal.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Delete.svg");
            acbDelete.ImageOptionsCollection.ItemNormal.SvgImageSize = new Size(16, 16);
            rtn.ContextButtons.Add(acbDelete);
            var acbEdit = new AccordionContextButton
            {
                Caption = "",
                Tag = "Edit"
            };
            acbEdit.ImageOptionsCollection.ItemNormal.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Edit.svg");
            acbEdit.ImageOptionsCollection.ItemNormal.SvgImageSize = new Size(16, 16);
            rtn.ContextButtons.Add(acbEdit);
            return rtn;
        }

        /// <summary>
        /// Same shape as the UserFilterItem overload but with a different delete icon;
        /// ContextButtonClick acts on these buttons only when the Tag is a UserFilterItem.
        /// </summary>
        protected AccordionControlElement NewAccordionFilter(BaseFilterItem filterItem)
        {
            var rtn = new AccordionControlElement()
            {
                Style = ElementStyle.Item,
                Text = filterItem.Caption,
                Tag = filterItem,
            };
            var acbDelete = new AccordionContextButton
            {
                Caption = "",
                Tag = "Delete",
            };
            acbDelete.ImageOptionsCollection.ItemNormal.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_RemoveCircled.svg");
            acbDelete.ImageOptionsCollection.ItemNormal.SvgImageSize = new Size(16, 16);
            rtn.ContextButtons.Add(acbDelete);
            var acbEdit = new AccordionContextButton
            {
                Caption = "",
                Tag = "Edit"
            };
            acbEdit.ImageOptionsCollection.ItemNormal.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Edit.svg");
            acbEdit.ImageOptionsCollection.ItemNormal.SvgImageSize = new Size(16, 16);
            rtn.ContextButtons.Add(acbEdit);
            return rtn;
        }

        /// <summary>
        /// A user filter brings its own saved layout along with its criteria.
        /// </summary>
        protected virtual void ApplyFilter(UserFilterItem filterItem, bool enableDisableControls = true)
        {
            if (filterItem == null)
            {
                return;
            }

            ApplyFilter(filterItem.Criteria, filterItem.LayoutXml, filterItem, enableDisableControls);
        }

        /// <summary>
        /// A default filter always resets the main control to MainControlDefaultLayout.
        /// </summary>
        protected void ApplyFilter(BaseFilterItem filterItem, bool enableDisableControls = true)
        {
            if (filterItem == null)
            {
                return;
            }

            ApplyFilter(filterItem.Criteria, MainControlDefaultLayout, filterItem, enableDisableControls);
        }

        /// <summary>
        /// Selects the first child under the default filters element when nothing is selected yet.
        /// Only the criteria are set here; the layout is left unchanged and loading controls are
        /// not toggled. It returns quietly if there are no default filters.
        /// </summary>
        protected void SelectDefaultFilter()
        {
            if (ActiveFilter != null)
            {
                return;
            }

            var defaultFiltersElement = Accordion.GetElements().FirstOrDefault(e => e.Name == DEFAULT_FILTERS_ELEMENT_NAME);
            var selectedItem = defaultFiltersElement?.Elements.FirstOrDefault();

            if (selectedItem == null)
            {
                return;
            }

            Accordion.SelectElement(selectedItem);

            if (selectedItem.Tag is BaseFilterItem filterItem)
            {
                MainControlFilterCriteria = filterItem.Criteria;
            }
        }

        /// <summary>
        /// Disables the UI, selects the element whose Tag equals elementTag, then passes the layout
        /// and criteria to the virtual properties that subclasses apply, and re-enables the UI. If
        /// no element matches, the selection is cleared. The caller must have run
        /// InitializeFilters, because Accordion is used without a null check. Passing false for
        /// enableDisableControls skips the StartEndLoading calls.
        /// </summary>
        protected void ApplyFilter(CriteriaOperator criteria, string layoutXml, object elementTag, bool enableDisableControls = true)
        {
            if (enableDisableControls)
            {
                StartEndLoading(false);
            }

            var filterElement = Accordion.GetElements().FirstOrDefault(e => e.Tag != null && e.Tag.Equals(elementTag));

            Accordion.SelectedElement = filterElement;
            MainControlLayout = layoutXml;
            MainControlFilterCriteria = criteria;

            if (enableDisableControls)
            {
                StartEndLoading(true);
            }
        }

        /// <summary>
        /// Creates the dock manager with close buttons hidden. When PersistLayout is set, it
        /// restores the current user's saved "DockManager" layout for the loaded type, which may
        /// already contain the filter panel. Missing or empty saved XML leaves the default docking.
        /// </summary>
        private void InitializeDockManager()
        {
            DockManager = new DockManager(this);
            DockManager.DockingOptions.ShowCloseButton = false;
            if (PersistLayout)
            {
                var layout = UserLayout.GetControlLayout(GlobalVariables.CustomerUser.UserRowId, LoadedObjectType, "DockManager");
                if (string.IsNullOrEmpty(layout?.LayoutXml))
                {
                    return;
                }
                DockManager.RestoreLayoutFromXmlString(layout.LayoutXml);
            }
        }

        /// <summary>
        /// Adds a hidden marquee progress bar and a hidden cancel button to the status bar;
        /// StartEndLoading shows and hides them together. ShowTitle lets ProgressDisplayText appear
        /// on the bar.
        /// </summary>
        private void InitializeProgressBar()
        {
            var barProgressBar = new DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar();
            barProgressBar.ShowTitle = true;
            barProgressBar.MarqueeAnimationSpeed = 50;

            var barEditItem = new BarEditItem();
            barEditItem.Edit = barProgressBar;
            barEditItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barEditItem.Visibility = BarItemVisibility.Never;

            RibbonStatusBar.ItemLinks.Add(barEditItem).Width = 200;
            ProgressBar = barEditItem;

            var butCancel = new DevExpress.XtraBars.BarButtonItem();
            butCancel.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_RemoveCircled.svg");
            butCancel.PaintStyle = BarItemPaintStyle.Standard;
            butCancel.Visibility = BarItemVisibility.Never;
            // Cancel only signals the token source, which may be null, and re-enables the UI at
            // once without waiting for the cancelled work to stop.
            butCancel.ItemClick += (s, e) =>
            {
                CancellationTokenSource?.CancelAsync();
                StartEndLoading(true);
            };
            RibbonStatusBar.ItemLinks.Add(butCancel);
            StatusBarCancel = butCancel;
        }
        /// <summary>
        /// Collects default filters along the XPO class chain, with base-class filters first and
        /// then those of type itself. Each level reads the public static GridFilters and
        /// IncludeBaseGridFilters properties through Type.GetProperty, which does not return
        /// base-class statics, so each level contributes only what it declares. For example, for A
        /// deriving from B, B's filters come first if A allows base filters, then A's own. The walk
        /// stops at a type whose full name starts with "DevExpress".
        /// </summary>
        private List<BaseFilterItem> GetFilterItems(Type type = null)
        {
            var rtn = new List<BaseFilterItem>();

            type ??= LoadedObjectType;
            if (type == null)
            {
                return rtn;
            }

            if (type.FullName.StartsWith("DevExpress"))
            {
                return rtn;
            }

            // The global default from BaseDBItem applies unless the type declares its own static
            // IncludeBaseGridFilters; a null value falls back to the default.
            var includeBaseGridFilters = BaseDBItem.IncludeBaseGridFilters;
            var includeBaseGridFiltersProp = type.GetProperty("IncludeBaseGridFilters");
            if (includeBaseGridFiltersProp != null)
            {
                includeBaseGridFilters = (includeBaseGridFiltersProp.GetValue(null) as bool?) ?? includeBaseGridFilters;
            }

            var baseClassType = Session.GetClassInfo(type).BaseClass?.ClassType;

            if (baseClassType != null && includeBaseGridFilters)
            {
                rtn.AddRange(GetFilterItems(baseClassType));
            }

            var filterItemsProp = type.GetProperty("GridFilters");
            if (filterItemsProp != null)
            {
                rtn.AddRange((filterItemsProp.GetValue(null) as IEnumerable)?.Cast<BaseFilterItem>().ToList());
            }
            return rtn;
        }

        /// <summary>
        /// Passing false puts the screen into loading mode: ribbon and every dock panel disabled,
        /// progress bar and cancel shown. Passing true reverses it. In both cases the progress text
        /// is cleared.
        /// </summary>
        public virtual void StartEndLoading(bool enable = true)
        {
            Ribbon.Enabled = enable;
            DockManager.Panels.ToList().ForEach(panel => panel.Enabled = enable);
            if (enable)
            {
                ProgressBar.Visibility = BarItemVisibility.Never;
                StatusBarCancel.Visibility = BarItemVisibility.Never;
            }
            else
            {
                ProgressBar.Visibility = BarItemVisibility.Always;
                StatusBarCancel.Visibility = BarItemVisibility.Always;
            }
            ProgressBar.EditValue = "";
        }

        /// <summary>
        /// Empty here; subclasses load their data. It is called by Initialize, Refresh, a period
        /// change and a forced ShowFilter.
        /// </summary>
        public virtual void LoadData() { }

        /// <summary>
        /// Disposes the designer container before base disposal; the ribbon items, dock manager and
        /// accordion created in code are not added to components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion Component Designer generated code
    }
}
