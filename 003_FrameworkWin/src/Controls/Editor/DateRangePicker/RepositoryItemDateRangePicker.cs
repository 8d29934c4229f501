/*
 * Defines the repository-item settings for a date range editor: a popup container edit that, once
 * loaded at run time, gains an operator glyph button and a date template glyph button next to its
 * drop-down button. The operator button opens a freshly built menu of seven comparison operators,
 * and picking one copies that item's image and Tag text onto the button. The template button opens
 * one cached menu, filled on its first click, whose check-style items each compute a start and end
 * date through DateFunctions, set the operator button to match, and write a DateRange or a null
 * value into the owning editor. Both menus hang on BarManagers bound to the owner editor's parent
 * control, and the operator button's Caption is where the chosen operator text is kept. Calendar
 * settings live in a nested RepositoryItemDateEdit whose changes are forwarded as changes of this
 * item.
 */
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using Framework.Functions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor.DateRangePicker {
    /// <summary>
    /// The DevExpress registrator is pointed at a static member named Register for this repository
    /// item; EditorName below is the editor name string kept next to it.
    /// </summary>
    [UserRepositoryItem("Register")]
    public class RepositoryItemDateRangePicker : RepositoryItemPopupContainerEdit {
        /// <summary>
        /// Cached menu for the date template button only. It is created when that button is built
        /// and gets its items on the button's first click, so check marks set by a template click
        /// persist across later openings. The operator button builds its own menus and does not use
        /// this field.
        /// </summary>
        private PopupMenu _popupMenu;
        /// <summary>
        /// Glyph button whose Caption holds the chosen operator text and whose SvgImage shows it.
        /// Both the operator menu handler and the template handler write to it, so it must exist,
        /// which means OnLoaded has run outside design mode, before either menu item is clicked.
        /// </summary>
        private EditorButton _operatorsButton;
        /// <summary>
        /// Glyph button that opens the date template menu; kept in a field so Dispose can release
        /// it.
        /// </summary>
        private EditorButton _dateTimeTemplatesButton;
        internal const string EditorName = "DateRangePicker";
        /// <summary>
        /// Holds the one click delegate shared by all operator menu items; each call of
        /// CreateOperatorsButtonItems replaces it with a new lambda.
        /// </summary>
        private event ItemClickEventHandler ItemClickHandler;

        /// <summary>
        /// Operator text the operator button starts with. It is read once, when OnLoaded builds the
        /// button, so setting it after load does not change an existing button. A value other than
        /// the seven texts known to GetOperatorImage leaves the button without an image.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string DefaultOperatorCaption { get; set; } = "=";

        /// <summary>
        /// Builds the nested calendar settings through the virtual factory and relays their change
        /// notifications. Because the factory is virtual and called from the constructor, an
        /// override in a derived class runs before that class's own constructor body and must not
        /// rely on its fields.
        /// </summary>
        public RepositoryItemDateRangePicker() {
            CalendarProperties = CreateCalendarProperties();
            CalendarProperties.PropertiesChanged += OnCalendarPropertiesChanged;
        }

        /// <summary>
        /// Releases the cached template menu and the two glyph buttons, null-checked since they
        /// exist only after a run-time OnLoaded, then lets the base class dispose and finally
        /// detaches from the calendar settings.
        /// </summary>
        protected override void Dispose(bool disposing) {
            _popupMenu?.Dispose();
            _operatorsButton?.Dispose();
            _dateTimeTemplatesButton?.Dispose();
            base.Dispose(disposing);
            CalendarProperties.PropertiesChanged -= OnCalendarPropertiesChanged;
        }

        /// <summary>
        /// Calendar options for the editor's date picking, serialized by the designer as nested
        /// content rather than as one value. The setter is private, so the instance made in the
        /// constructor is the only one and the event subscription made there stays attached to it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemDateEdit CalendarProperties { get; private set; }

        protected virtual RepositoryItemDateEdit CreateCalendarProperties() {
            return new RepositoryItemDateEdit();
        }

        /// <summary>
        /// Any change in the nested calendar settings is reported as a change of this item, so
        /// editors using these properties react to it as to their own settings.
        /// </summary>
        protected virtual void OnCalendarPropertiesChanged(object sender, EventArgs e) {
            OnPropertiesChanged();
        }

        /// <summary>
        /// Text entry is handled by DateRangeMaskManager instead of the default mask manager of a
        /// popup container edit.
        /// </summary>
        protected override Type GetDefaultMaskManagerType() {
            return typeof(DateRangeMaskManager);
        }

        /// <summary>
        /// Returning true asks the base class to create mask settings each time the mask is loaded
        /// or updated.
        /// </summary>
        protected override bool ShouldCreateMaskSettingsWhenMaskLoadedOrUpdated {
            get {
                return true;
            }
        }

        /// <summary>
        /// The same "d" short date pattern is returned for every culture; the culture argument is
        /// not consulted here.
        /// </summary>
        protected override string GetDefaultEditMask(CultureInfo culture) {
            return "d";
        }

        /// <summary>
        /// Editors created from this item are DateRangePicker controls; the template click handler
        /// casts OwnerEdit to that type and relies on this pairing.
        /// </summary>
        public override BaseEdit CreateEditor() {
            return new DateRangePicker();
        }

        /// <summary>
        /// Buttons are added only at run time: in design mode the method returns right after the
        /// base call, so the Buttons collection seen by the designer keeps only what was configured
        /// there.
        /// </summary>
        protected override void OnLoaded() {
            base.OnLoaded();
            if (IsDesignMode) {
                return;
            }
            // Both glyph buttons are created before any is added; building the template button
            // also creates its cached popup menu.
            _operatorsButton = CreateFilterOperatorButton();
            _dateTimeTemplatesButton = CreateDateTimeTemplatesButton();
            // Looks for an existing drop-down button so the popup can still be opened. If the
            // configured Buttons hold none, one is appended first, which places it before the two
            // glyph buttons; when one already exists it keeps its position and the glyph buttons
            // go to the end of the collection.
            EditorButton dropDownButton = Buttons.FirstOrDefault(btn => btn.Kind.Equals(ButtonPredefines.DropDown));
            if (dropDownButton == null) {
                dropDownButton = new EditorButton {
                    Kind = ButtonPredefines.DropDown,
                };
                Buttons.Add(dropDownButton);
            }
            // The operator button is inserted before the template button, so it shows first of the
            // two.
            Buttons.AddRange(new EditorButton[] { _operatorsButton, _dateTimeTemplatesButton });
        }

        /// <summary>
        /// Builds the template glyph button. The menu is created now but stays empty until the
        /// first click, where the template items are generated and added; later clicks find
        /// ItemLinks non-empty and reuse the same items, keeping their Down state. The menu opens
        /// at the current mouse position.
        /// </summary>
        private EditorButton CreateDateTimeTemplatesButton() {
            EditorButton editorButton = new EditorButton();

            if (_popupMenu == null) {
                _popupMenu = CreatePopupMenu();
            }
            editorButton.Click += (sender, e) => {
                if (_popupMenu != null && _popupMenu.ItemLinks.Count == 0) {
                    List<BarButtonItem> barButtons = CreateDateTimeTemplatesPopupMenu();
                    _popupMenu.AddItems(barButtons.ToArray());
                }
                _popupMenu.ShowPopup(Control.MousePosition);
            };
            editorButton.Visible = true;
            editorButton.Kind = ButtonPredefines.Glyph;
            // The glyph is a DevExpress SVG looked up by its resource path and drawn at 16 by 16
            // pixels.
            editorButton.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("svgimages/spreadsheet/date&time.svg");
            editorButton.ImageOptions.SvgImageSize = new Size(16, 16);
            return editorButton;
        }

        /// <summary>
        /// Builds the seven operator items anew on each call. Each item's Tag holds its operator
        /// text, its image comes from GetOperatorImage with an entry of
        /// Constants.PARAMETER_OPERATORS, and glyph skinning is off so icons keep their own
        /// colours. The order of adding below (&gt;, =, &lt;, &gt;=, &lt;=, &lt;&gt;, between) is
        /// the menu order.
        /// </summary>
        private List<BarButtonItem> CreateOperatorsButtonItems() {
            List<BarButtonItem> barButtons = new List<BarButtonItem>();
            BarButtonItem btnGreaterThanSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "GreaterThanSymbol", Id = 1, Tag = ">", Caption = Framework.Localization.Generic.GreaterThan, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[1]), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            BarButtonItem btnEqualSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "EqualSymbol", Id = 2, Tag = "=", Caption = Framework.Localization.Generic.EqualsTo, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[0]), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            BarButtonItem btnLessThanSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "LessThanSymbol", Id = 3, Tag = "<", Caption = Framework.Localization.Generic.LessThan, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[3]), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            BarButtonItem btnGreaterAndEqualThanSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "GreaterThanOrEqualSymbol", Id = 4, Tag = ">=", Caption = Framework.Localization.Generic.GreaterThanOrEqual, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            BarButtonItem btnLessAndEqualThanSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "LessThanOrEqualSymbol", Id = 5, Tag = "<=", Caption = Framework.Localization.Generic.LessThanOrEqual, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[4]), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            BarButtonItem btnDiffSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "DiffSymbol", Id = 6, Tag = "<>", Caption = Framework.Localization.Generic.NotEqualTo, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[5]), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            BarButtonItem btnBetweenSign = new BarButtonItem { ImageToTextAlignment = BarItemImageToTextAlignment.Right, Name = "BetweenEqualSymbol", Id = 7, Tag = "=><=", Caption = Framework.Localization.Generic.Between, ImageOptions = { SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]), SvgImageSize = new Size(0, 0), AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False } };

            // Copies the clicked item's image and Tag onto the operator button. Tag is used
            // because Caption on these items is localized display text while Tag holds the
            // operator text; picking the between item, for example, sets the button Caption to
            // "=><=".
            ItemClickHandler = (sender, e) => {
                _operatorsButton.ImageOptions.SvgImage = e.Item.ImageOptions.SvgImage;
                _operatorsButton.Caption = e.Item.Tag?.ToString();
            };

            btnGreaterThanSign.ItemClick -= ItemClickHandler;
            btnEqualSign.ItemClick -= ItemClickHandler;
            btnLessThanSign.ItemClick -= ItemClickHandler;
            btnGreaterAndEqualThanSign.ItemClick -= ItemClickHandler;
            btnLessAndEqualThanSign.ItemClick -= ItemClickHandler;
            btnDiffSign.ItemClick -= ItemClickHandler;
            btnBetweenSign.ItemClick -= ItemClickHandler;

            // Every operator item is wired to the same delegate created just above.
            btnGreaterThanSign.ItemClick += ItemClickHandler;
            btnEqualSign.ItemClick += ItemClickHandler;
            btnLessThanSign.ItemClick += ItemClickHandler;
            btnGreaterAndEqualThanSign.ItemClick += ItemClickHandler;
            btnLessAndEqualThanSign.ItemClick += ItemClickHandler;
            btnDiffSign.ItemClick += ItemClickHandler;
            btnBetweenSign.ItemClick += ItemClickHandler;

            barButtons.Add(btnGreaterThanSign);
            barButtons.Add(btnEqualSign);
            barButtons.Add(btnLessThanSign);
            barButtons.Add(btnGreaterAndEqualThanSign);
            barButtons.Add(btnLessAndEqualThanSign);
            barButtons.Add(btnDiffSign);
            barButtons.Add(btnBetweenSign);
            return barButtons;
        }

        /// <summary>
        /// Maps an operator text to the DevExpress SVG image of the same meaning. Only the seven
        /// texts in the cases get an image; any other text, null included, matches no case and
        /// returns null, which leaves a button without a glyph. "=&gt;&lt;=" is the text used for
        /// the between operator.
        /// </summary>
        internal SvgImage GetOperatorImage(string operatorCaption) {
            SvgImage svgImage = null;
            switch (operatorCaption) {
                case "=":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("Equal");
                    break;

                case ">":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("GreaterThan");
                    break;

                case "<":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("LessThan");
                    break;

                case ">=":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("GreaterThanOrEqual");
                    break;

                case "<=":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("LessThanOrEqual");
                    break;

                case "<>":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("NotEqual");
                    break;

                case "=><=":
                    svgImage = ImageFunctions.GetDevExpressSVGImage("BetweenEqual");
                    break;
            }
            return svgImage;
        }

        /// <summary>
        /// Creates the operator glyph button on DefaultOperatorCaption with its matching image and
        /// glyph skinning off. Tag "Operator" marks the button, and the template handler writes the
        /// same value back. Each click builds a new BarManager, popup menu and set of seven items
        /// rather than reusing earlier ones, then shows the menu at the mouse position.
        /// </summary>
        private EditorButton CreateFilterOperatorButton() {
            EditorButton editorButton = new EditorButton(ButtonPredefines.Glyph) { Tag = "Operator", Caption = DefaultOperatorCaption };
            editorButton.ImageOptions.SvgImage = GetOperatorImage(editorButton.Caption);
            editorButton.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            editorButton.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;

            editorButton.Click += (s, e) => {
                PopupMenu popupMenu = CreatePopupMenu();
                List<BarButtonItem> barButtons = CreateOperatorsButtonItems();
                popupMenu.AddItems(barButtons.ToArray());
                popupMenu.ShowPopup(Control.MousePosition);
            };
            return editorButton;
        }

        /// <summary>
        /// Each menu gets its own BarManager, bound to the owner editor's parent control, or to no
        /// form when the item has no owner yet. ForceInitialize completes the manager's setup
        /// before the menu is attached to it.
        /// </summary>
        private PopupMenu CreatePopupMenu() {
            BarManager bm = new BarManager {
                Form = OwnerEdit?.Parent
            };
            bm.ForceInitialize();

            PopupMenu popupMenu = new PopupMenu {
                Manager = bm
            };
            return popupMenu;
        }

        /// <summary>
        /// Builds the 22 check-style template items. Each Tag holds a DateTimeCustomTemplates value
        /// that DateTimeBarButtons_ItemClick casts back, so a Tag of another type would fail that
        /// cast. Captions are fixed literals rather than localized resources, and the click handler
        /// also matches on them to decide which item to check, so two items with equal captions
        /// would be checked together.
        /// </summary>
        private List<BarButtonItem> CreateDateTimeTemplatesPopupMenu() {
            List<BarButtonItem> barButtons = new List<BarButtonItem>();
            BarButtonItem btnToday = new BarButtonItem { Caption = "Σήμερα", Tag = DateTimeCustomTemplates.Today, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnYesterday = new BarButtonItem { Caption = "Χθες", Tag = DateTimeCustomTemplates.Yesterday, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnTomorrow = new BarButtonItem { Caption = "Αύριο", Tag = DateTimeCustomTemplates.Tomorrow, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnCurrentWeek = new BarButtonItem { Caption = "Τρέχουσα εβδομάδα", Tag = DateTimeCustomTemplates.CurrentWeek, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnLastWeek = new BarButtonItem { Caption = "Προηγούμενη εβδομάδα", Tag = DateTimeCustomTemplates.LastWeek, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnNextWeek = new BarButtonItem { Caption = "Επόμενη εβδομάδα", Tag = DateTimeCustomTemplates.NextWeek, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnCurrentMonth = new BarButtonItem { Caption = "Τρέχων μήνας", Tag = DateTimeCustomTemplates.CurrentMonth, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnLastMonth = new BarButtonItem { Caption = "Προηγούμενος μήνας", Tag = DateTimeCustomTemplates.LastMonth, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnNextMonth = new BarButtonItem { Caption = "Επόμενος μήνας", Tag = DateTimeCustomTemplates.NextMonth, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnCurrentCalendarYear = new BarButtonItem { Caption = "Τρέχον ημερολογιακό έτος", Tag = DateTimeCustomTemplates.CurrentCalendarYear, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnLastCalendarYear = new BarButtonItem { Caption = "Προηγούμενο ημερολογιακό έτος", Tag = DateTimeCustomTemplates.LastCalendarYear, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnNextCalendarYear = new BarButtonItem { Caption = "Επόμενο ημερολογιακό έτος", Tag = DateTimeCustomTemplates.NextCalendarYear, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromToday = new BarButtonItem { Caption = "Από σήμερα", Tag = DateTimeCustomTemplates.FromToday, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromYesterday = new BarButtonItem { Caption = "Από χθες", Tag = DateTimeCustomTemplates.FromYesterday, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromTomorrow = new BarButtonItem { Caption = "Από αύριο", Tag = DateTimeCustomTemplates.FromTomorrow, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromCurrentWeekStart = new BarButtonItem { Caption = "Από αρχή εβδομάδας", Tag = DateTimeCustomTemplates.FromCurrentWeekStart, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromLastWeekStart = new BarButtonItem { Caption = "Από προηγούμενη εβδομάδα", Tag = DateTimeCustomTemplates.FromLastWeekStart, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromNextWeekStart = new BarButtonItem { Caption = "Από επόμενη εβδομάδα", Tag = DateTimeCustomTemplates.FromNextWeekStart, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromCurrentMonthStart = new BarButtonItem { Caption = "Από αρχή μήνα", Tag = DateTimeCustomTemplates.FromCurrentMonthStart, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromLastMonthStart = new BarButtonItem { Caption = "Από προηγούμενο μήνα", Tag = DateTimeCustomTemplates.FromLastMonthStart, ButtonStyle = BarButtonStyle.Check };
            BarButtonItem btnFromNextMonthStart = new BarButtonItem { Caption = "Από επόμενο μήνα", Tag = DateTimeCustomTemplates.FromNextMonthStart, ButtonStyle = BarButtonStyle.Check };
            // The last item carries NullValue: it clears the editor value instead of setting a
            // range.
            BarButtonItem btnClearFilter = new BarButtonItem { Caption = "Χωρίς φίλτρο", Tag = DateTimeCustomTemplates.NullValue, ButtonStyle = BarButtonStyle.Check };

            btnToday.ItemClick -= DateTimeBarButtons_ItemClick;
            btnYesterday.ItemClick -= DateTimeBarButtons_ItemClick;
            btnTomorrow.ItemClick -= DateTimeBarButtons_ItemClick;
            btnCurrentWeek.ItemClick -= DateTimeBarButtons_ItemClick;
            btnLastWeek.ItemClick -= DateTimeBarButtons_ItemClick;
            btnNextWeek.ItemClick -= DateTimeBarButtons_ItemClick;
            btnCurrentMonth.ItemClick -= DateTimeBarButtons_ItemClick;
            btnLastMonth.ItemClick -= DateTimeBarButtons_ItemClick;
            btnNextMonth.ItemClick -= DateTimeBarButtons_ItemClick;
            btnCurrentCalendarYear.ItemClick -= DateTimeBarButtons_ItemClick;
            btnLastCalendarYear.ItemClick -= DateTimeBarButtons_ItemClick;
            btnNextCalendarYear.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromToday.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromYesterday.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromTomorrow.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromCurrentWeekStart.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromLastWeekStart.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromNextWeekStart.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromCurrentMonthStart.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromLastMonthStart.ItemClick -= DateTimeBarButtons_ItemClick;
            btnFromNextMonthStart.ItemClick -= DateTimeBarButtons_ItemClick;
            btnClearFilter.ItemClick -= DateTimeBarButtons_ItemClick;

            // All template items share one handler, which works out the range from the item's Tag.
            btnToday.ItemClick += DateTimeBarButtons_ItemClick;
            btnYesterday.ItemClick += DateTimeBarButtons_ItemClick;
            btnTomorrow.ItemClick += DateTimeBarButtons_ItemClick;
            btnCurrentWeek.ItemClick += DateTimeBarButtons_ItemClick;
            btnLastWeek.ItemClick += DateTimeBarButtons_ItemClick;
            btnNextWeek.ItemClick += DateTimeBarButtons_ItemClick;
            btnCurrentMonth.ItemClick += DateTimeBarButtons_ItemClick;
            btnLastMonth.ItemClick += DateTimeBarButtons_ItemClick;
            btnNextMonth.ItemClick += DateTimeBarButtons_ItemClick;
            btnCurrentCalendarYear.ItemClick += DateTimeBarButtons_ItemClick;
            btnLastCalendarYear.ItemClick += DateTimeBarButtons_ItemClick;
            btnNextCalendarYear.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromToday.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromYesterday.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromTomorrow.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromCurrentWeekStart.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromLastWeekStart.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromNextWeekStart.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromCurrentMonthStart.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromLastMonthStart.ItemClick += DateTimeBarButtons_ItemClick;
            btnFromNextMonthStart.ItemClick += DateTimeBarButtons_ItemClick;
            btnClearFilter.ItemClick += DateTimeBarButtons_ItemClick;

            // Insertion order is menu order: single days, whole weeks, months and calendar years,
            // then the open-ended "from" templates, and the clearing item last.
            barButtons.Add(btnToday);
            barButtons.Add(btnYesterday);
            barButtons.Add(btnTomorrow);
            barButtons.Add(btnCurrentWeek);
            barButtons.Add(btnLastWeek);
            barButtons.Add(btnNextWeek);
            barButtons.Add(btnCurrentMonth);
            barButtons.Add(btnLastMonth);
            barButtons.Add(btnNextMonth);
            barButtons.Add(btnCurrentCalendarYear);
            barButtons.Add(btnLastCalendarYear);
            barButtons.Add(btnNextCalendarYear);
            barButtons.Add(btnFromToday);
            barButtons.Add(btnFromYesterday);
            barButtons.Add(btnFromTomorrow);
            barButtons.Add(btnFromCurrentWeekStart);
            barButtons.Add(btnFromLastWeekStart);
            barButtons.Add(btnFromNextWeekStart);
            barButtons.Add(btnFromCurrentMonthStart);
            barButtons.Add(btnFromLastMonthStart);
            barButtons.Add(btnFromNextMonthStart);
            barButtons.Add(btnClearFilter);
            return barButtons;
        }

        /// <summary>
        /// Turns a template choice into a date range. It computes start and end through
        /// DateFunctions, sets the operator button to the operator that fits the template, checks
        /// only the clicked item in the cached menu, and writes the result into the owner editor.
        /// Items without a Tag are ignored.
        /// </summary>
        private void DateTimeBarButtons_ItemClick(object sender, ItemClickEventArgs e) {
            if (e.Item?.Tag == null) {
                return;
            }
            DateTimeCustomTemplates selectedValue = (DateTimeCustomTemplates)e.Item.Tag;
            // Both ends start as the current time, so an enum value with no case below keeps that
            // time for start and end and leaves the operator button as it was.
            DateTime? startDate = DateTime.Now, endDate = DateTime.Now;
            switch (selectedValue) {
                // Single-day templates give equal start and end and use index 0 of
                // Constants.PARAMETER_OPERATORS, the index whose image the operator menu shows on
                // its equal item. Caption and image always come from the same index, so they
                // match.
                case DateTimeCustomTemplates.Today:
                    startDate = DateFunctions.GetToday();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[0];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[0]);
                    break;

                case DateTimeCustomTemplates.Yesterday:
                    startDate = DateFunctions.GetYesterday();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[0];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[0]);
                    break;

                case DateTimeCustomTemplates.Tomorrow:
                    startDate = DateFunctions.GetTomorrow();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[0];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[0]);
                    break;

                // Period templates use index 6, the index whose image the operator menu shows on
                // its between item, with the start and end values that DateFunctions returns for
                // the period; CurrentMonth, for example, runs from GetCurrentMonthStart to
                // GetCurrentMonthEnd.
                case DateTimeCustomTemplates.CurrentWeek:
                    startDate = DateFunctions.GetCurrentWeekStart();
                    endDate = DateFunctions.GetCurrentWeekEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.LastWeek:
                    startDate = DateFunctions.GetLastWeekStart();
                    endDate = DateFunctions.GetLastWeekEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.NextWeek:
                    startDate = DateFunctions.GetNextWeekStart();
                    endDate = DateFunctions.GetNextWeekEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.CurrentMonth:
                    startDate = DateFunctions.GetCurrentMonthStart();
                    endDate = DateFunctions.GetCurrentMonthEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.LastMonth:
                    startDate = DateFunctions.GetLastMonthStart();
                    endDate = DateFunctions.GetLastMonthEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.NextMonth:
                    startDate = DateFunctions.GetNextMonthStart();
                    endDate = DateFunctions.GetNextMonthEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.CurrentCalendarYear:
                    startDate = DateFunctions.GetCurrentCalendarYearStart();
                    endDate = DateFunctions.GetCurrentCalendarYearEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.LastCalendarYear:
                    startDate = DateFunctions.GetLastCalendarYearStart();
                    endDate = DateFunctions.GetLastCalendarYearEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                case DateTimeCustomTemplates.NextCalendarYear:
                    startDate = DateFunctions.GetNextCalendarYearStart();
                    endDate = DateFunctions.GetNextCalendarYearEnd();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[6];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[6]);
                    break;

                // "From" templates use index 2, the index whose image the operator menu shows on
                // its greater-than-or-equal item, and set end equal to start, so the range is one
                // date and the operator supplies the open end.
                case DateTimeCustomTemplates.FromToday:
                    startDate = DateFunctions.GetToday();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromYesterday:
                    startDate = DateFunctions.GetYesterday();
                    endDate = DateFunctions.GetYesterday();
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromTomorrow:
                    startDate = DateFunctions.GetTomorrow();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromCurrentWeekStart:
                    startDate = DateFunctions.GetCurrentWeekStart();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromLastWeekStart:
                    startDate = DateFunctions.GetLastWeekStart();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromNextWeekStart:
                    startDate = DateFunctions.GetNextWeekStart();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromCurrentMonthStart:
                    startDate = DateFunctions.GetCurrentMonthStart();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromLastMonthStart:
                    startDate = DateFunctions.GetLastMonthStart();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                case DateTimeCustomTemplates.FromNextMonthStart:
                    startDate = DateFunctions.GetNextMonthStart();
                    endDate = startDate;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[2];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[2]);
                    break;

                // Clearing sets both ends to null and resets the operator to index 0, the same one
                // used for the single-day templates.
                case DateTimeCustomTemplates.NullValue:
                    startDate = null;
                    endDate = null;
                    _operatorsButton.Caption = Constants.PARAMETER_OPERATORS[0];
                    _operatorsButton.ImageOptions.SvgImage = GetOperatorImage(Constants.PARAMETER_OPERATORS[0]);
                    break;
            }
            // Tag is set back to "Operator" after the caption and image change.
            _operatorsButton.Tag = "Operator";
            // Marks the clicked template Down and every other item in the cached template menu not
            // Down, matching by caption, so one template appears checked at a time. This reads
            // _popupMenu, so the handler relies on the menu built by the template button.
            foreach (BarItemLink item in _popupMenu.ItemLinks) {
                if (item.Item.Caption == e.Item.Caption) {
                    (item.Item as DevExpress.XtraBars.BarButtonItem).Down = true;
                } else {
                    (item.Item as DevExpress.XtraBars.BarButtonItem).Down = false;
                }
            }

            // Without an owner editor the click only updates the buttons. Both ends null means the
            // clearing item, which goes to the editor's SetNullValue; otherwise a DateRange is
            // built from the two ends. For Today both ends are the value of GetToday, so the range
            // starts and ends on the same date.
            if (OwnerEdit != null) {
                if (!startDate.HasValue && !endDate.HasValue) {
                    (OwnerEdit as DateRangePicker).SetNullValue();
                } else {
                    (OwnerEdit as BaseEdit).EditValue = new DateRange(Convert.ToDateTime(startDate), Convert.ToDateTime(endDate));
                }
            }
        }
    }
}
