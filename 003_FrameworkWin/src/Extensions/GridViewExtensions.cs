/*
 * Builds DevExpress grid views from persistent object types and keeps editing of references
 * working in the view's edit form. Setup reads the type's grid properties and their
 * PropertySettingsAttribute. It creates one column per property through CreateColumn, adds an
 * editor suited to the value type, and turns collection properties into nested detail levels. It
 * then stores the default layout XML in the view's Tag. PrepareEditForm runs after Setup with an
 * XPO Session and decides which columns are editable and shown in the edit form. It swaps
 * reference columns for hidden lookup columns whose values ReferenceEditValue reads and writes,
 * caching those lookups per view.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;

#endregion

namespace Framework.Win.Extensions
{
    public static class GridViewExtensions
    {
        /// <summary>
        /// Per-view cache of lookup editors for reference columns, keyed by the referenced type and
        /// valid only for the Session stored alongside it.
        /// </summary>
        private sealed class ReferenceLookups
        {
            public Session Session;
            public readonly Dictionary<Type, RepositoryItemSearchLookUpEdit> ByType = new();
        }

        /// <summary>
        /// Weak table, so a view's cached lookups can be collected together with the view without
        /// any explicit cleanup.
        /// </summary>
        private static readonly ConditionalWeakTable<GridView, ReferenceLookups> _referenceLookups = new();
        /// <summary>
        /// Appended to a reference property name to form the field name of its unbound edit-form
        /// column, for example "Customer" becomes "Customer_PopupEdit".
        /// </summary>
        private const string ReferenceEditSuffix = "_PopupEdit";
        public static void Setup(this GridView gridView, Type objectType, IDBItemSession session, bool restoreLayout = true, bool createColumns = true)
        {
            // A null type leaves the view untouched; the nested collection case relies on this
            // when a collection has no generic argument.
            if (objectType == null)
                return;

            gridView.BeginInit();

            gridView.OptionsBehavior.Editable = true;
            gridView.OptionsBehavior.ReadOnly = false;
            gridView.OptionsFind.SearchInPreview = true;
            gridView.OptionsPrint.EnableAppearanceOddRow = false;
            gridView.OptionsPrint.EnableAppearanceOddRow = false;
            gridView.OptionsPrint.ExpandAllDetails = true;
            gridView.OptionsPrint.ExpandAllGroups = true;
            gridView.OptionsPrint.PrintDetails = true;
            gridView.OptionsPrint.PrintFilterInfo = true;
            gridView.OptionsPrint.SplitCellPreviewAcrossPages = false;
            gridView.OptionsView.ShowIndicator = false;
            // Print jobs from this view are switched to landscape A4 each time printing is
            // initialized.
            gridView.PrintInitialize += (s, e) =>
            {
                PrintingSystemBase printingSystem = e.PrintingSystem as PrintingSystemBase;

                if (printingSystem == null)
                    return;

                printingSystem.PageSettings.Landscape = true;
                printingSystem.PageSettings.PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
            };

            gridView.OptionsDetail.EnableMasterViewMode = false;
            gridView.ViewCaption = objectType.GetCaption(CaptionType.Plural);

            // Only types with a public bool IsInactive property get the greyed-out row style; the
            // property is looked up once and reused for every row.
            var isInactiveProperty = objectType.GetProperty("IsInactive", typeof(bool));
            if (isInactiveProperty != null)
            {
                gridView.RowStyle += (s, e) =>
                {
                    // Group rows and selected rows are skipped so that the selection highlight is
                    // not overridden by the disabled text colour.
                    if (!gridView.IsDataRow(e.RowHandle) || gridView.IsRowSelected(e.RowHandle))
                        return;

                    var row = gridView.GetRow(e.RowHandle);

                    var inactive = row is not null ? isInactiveProperty.GetValue(row) : null;
                    if (inactive is bool isInactive && isInactive)
                        e.Appearance.ForeColor = DXSkinColors.ForeColors.DisabledText;
                };
            }

            if (createColumns)
            {
                gridView.Columns.Clear();

                var props = objectType.GetGridProperties(session);

                // Maps each grid property name to its settings; if a name appears more than once,
                // the first occurrence wins.
                var settingsOf = props
                    .GroupBy(p => p.Name)
                    .ToDictionary(
                        g => g.Key,
                        g => g.First().FindAttributeInfo(typeof(PropertySettingsAttribute)) as PropertySettingsAttribute);

                // Decides whether a hidden column may still be offered in the customization form.
                // A column is hidden from it when it backs a reference that also has grid
                // settings, or when its NameFieldName points to a different property that is
                // visible in the grid. Example: a hidden "CustomerId" whose NameFieldName is a
                // visible "CustomerName" is not offered.
                bool ShowColumnInCustomizationForm(XPMemberInfo prop, PropertySettingsAttribute settings)
                {
                    if (settings.GridVisible)
                        return true;

                    var referenceOf = objectType.GetReferenceOf(prop.Name);
                    if (referenceOf != null && settingsOf.ContainsKey(referenceOf.Name))
                        return false;

                    return string.IsNullOrEmpty(settings.NameFieldName)
                        || settings.NameFieldName == prop.Name
                        || !settingsOf.TryGetValue(settings.NameFieldName, out var nameSettings)
                        || nameSettings?.GridVisible != true;
                }

                props.ForEach(prop =>
                {
                    // Properties without PropertySettingsAttribute get no column and no detail
                    // level.
                    if (prop.FindAttributeInfo(typeof(PropertySettingsAttribute)) is not PropertySettingsAttribute settings)
                        return;

                    // Collection properties become detail levels rather than columns; the sub view
                    // is set up recursively with the collection's element type and bound through
                    // the relation named after the property.
                    if (prop.MemberType.IsSubclassOf(typeof(XPBaseCollection)))
                    {
                        gridView.GridControl.ShowOnlyPredefinedDetails = true;
                        gridView.OptionsDetail.EnableMasterViewMode = true;
                        gridView.OptionsDetail.AllowExpandEmptyDetails = true;
                        gridView.OptionsDetail.SmartDetailExpandButtonMode = DetailExpandButtonMode.AlwaysEnabled;
                        // Tabs are shown only once a level already exists: the first collection
                        // sees zero nodes and gets no tabs, the second sees one and turns them on.
                        gridView.OptionsDetail.ShowDetailTabs = gridView.GridControl.LevelTree.Nodes.Count > 0;
                        GridView subGridView = new GridView(gridView.GridControl);
                        subGridView.Name = "gridView" + prop.Name;
                        subGridView.Setup(prop.MemberType.GetGenericArguments().FirstOrDefault(), session);
                        GridLevelNode nodeLevel1 = new GridLevelNode();
                        nodeLevel1.LevelTemplate = subGridView;
                        nodeLevel1.RelationName = prop.Name;
                        gridView.GridControl.LevelTree.Nodes.Add(nodeLevel1);
                    }
                    else
                    {
                        var caption = objectType.GetPropertyCaption(prop);
                        // When a NameFieldName is set, the column binds to that field instead of
                        // the property, while still taking the caption from the property.
                        GridColumn col = gridView.CreateColumn("col" + prop.Name, settings?.NameFieldName ?? prop.Name, caption, prop.MemberType, settings);

                        // Editors are chosen by the underlying type from GetActualType. Strings,
                        // enums and database item references get no extra editor here, so an enum
                        // keeps the image combo box assigned in CreateColumn.
                        var actProp = prop.MemberType.GetActualType();
                        if (actProp == typeof(string))
                        {

                        }
                        else if (actProp == typeof(Type))
                        {
                            // Lets a Type value be chosen from the persistent types, shown by
                            // DisplayName and stored as the Type itself.
                            var rip = new RepositoryItemSearchLookUpEdit();
                            rip.View.Columns.AddVisible("DisplayName");
                            rip.DataSource = XPOHelper.GetPersistentTypes();
                            rip.DisplayMember = "DisplayName";
                            rip.ValueMember = "Type";
                            rip.View.OptionsView.ShowColumnHeaders = false;
                            rip.NullText = "";
                            gridView.GridControl.RepositoryItems.Add(rip);
                            col.ColumnEdit = rip;
                        }
                        else if (actProp.IsEnum)
                        {

                        }
                        else if (actProp == typeof(bool))
                        {
                            var ripch = new RepositoryItemCheckEdit();
                            gridView.GridControl.RepositoryItems.Add(ripch);
                            col.ColumnEdit = ripch;
                        }
                        else if (actProp == typeof(int))
                        {
                            var ripin = new RepositoryItemSpinEdit { IsFloatValue = false };
                            gridView.GridControl.RepositoryItems.Add(ripin);
                            col.ColumnEdit = ripin;
                        }
                        else if (actProp == typeof(decimal))
                        {
                            // The format shows two to four decimals, so 1234.5 reads "1,234.50"
                            // and 1.23456 reads "1.2346". The sum footer is added only when the
                            // column has no summary yet, and it rounds to two decimals.
                            var rti = new RepositoryItemSpinEdit { IsFloatValue = true };
                            rti.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                            rti.DisplayFormat.FormatString = "#,##0.00##";
                            gridView.GridControl.RepositoryItems.Add(rti);
                            col.ColumnEdit = rti;

                            col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                            col.DisplayFormat.FormatString = "#,##0.00##";

                            if (col.Summary.Count == 0)
                            {
                                col.Summary.Add(DevExpress.Data.SummaryItemType.Sum, col.FieldName, "{0:#,##0.00}");
                            }
                        }
                        else if (actProp == typeof(DateTime))
                        {
                            var ripdt = new RepositoryItemDateEdit();
                            gridView.GridControl.RepositoryItems.Add(ripdt);
                            col.ColumnEdit = ripdt;
                        }
                        else if (actProp.IsSubclassOf(typeof(BaseDBItem)))
                        {

                        }
                        else if (actProp == typeof(CriteriaOperator))
                        {
                            var rib = new RepositoryItemButtonEdit();
                            // The expression editor is found by type name among the local
                            // assemblies. If several assemblies define it, the one enumerated last
                            // is used. Nothing happens when the type or its ShowExpressionEditor
                            // method cannot be found.
                            rib.ButtonClick += (s, e) =>
                            {
                                Type classType = null;
                                ReflectionFunctions.GetLocalAssemblies().ForEach(assembly =>
                                {
                                    Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == "CustomExpressionEditorHandler");
                                    if (type != null)
                                        classType = type;
                                });
                                if (classType == null)
                                    return;

                                MethodInfo method = classType.GetMethod("ShowExpressionEditor");
                                if (method == null)
                                    return;

                                var focusedRowCellValue = gridView.GetFocusedRowCellValue(col);
                                // ShowExpressionEditor is called statically with the owning form,
                                // the object type and the current criteria, and must return the
                                // criteria text, which is parsed back into the cell.
                                string returnValue = (string)method.Invoke(null, new object[] { gridView.GridControl.FindForm(), objectType, focusedRowCellValue });
                                gridView.SetFocusedRowCellValue(col, CriteriaOperator.Parse(returnValue));
                            };
                            gridView.GridControl.RepositoryItems.Add(rib);
                            col.ColumnEdit = rib;
                        }
                        else
                        {
                            // For a type none of the branches above handle, execution pauses when
                            // a debugger is attached; otherwise the column keeps the editor from
                            // CreateColumn.
                            if (System.Diagnostics.Debugger.IsAttached)
                                System.Diagnostics.Debugger.Break();
                        }

                        col.Visible = settings.GridVisible;
                        col.OptionsColumn.ShowInCustomizationForm = ShowColumnInCustomizationForm(prop, settings);

                        gridView.Columns.Add(col);

                        // A Color property drives row colouring rather than showing as a column,
                        // but it stays available in the edit form.
                        if (prop.Name == nameof(BaseColorableObject.Color))
                        {
                            col.Visible = false;
                            col.OptionsEditForm.Visible = DefaultBoolean.True;
                            gridView.RowStyle += (sender, args) =>
                            {
                                var c = gridView.GetRowCellValue(args.RowHandle, prop.Name) as Color?;
                                if (c == null)
                                    return;

                                // HighPriority lets this row colour take precedence over other
                                // appearance settings; the fore colour is picked by ContrastColor
                                // from the background so text stays readable.
                                args.HighPriority = true;
                                args.Appearance.BackColor = c.Value;
                                args.Appearance.ForeColor = c.Value.ContrastColor();
                            };
                            gridView.CustomDrawRowPreview += (sender, args) =>
                            {
                                var c = gridView.GetRowCellValue(args.RowHandle, prop.Name) as Color?;
                                if (c == null)
                                    return;

                                args.Appearance.BackColor = c.Value;
                                args.Appearance.ForeColor = c.Value.ContrastColor();
                            };
                        }
                    }
                });

                // Types that are not BaseDBItem subclasses get extra columns from their plain
                // reflected properties.
                if (!objectType.IsSubclassOf(typeof(BaseDBItem)))
                {
                    AddPlainColumns(gridView, objectType);
                }
            }

            gridView.OptionsView.ColumnAutoWidth = true;

            // The freshly built layout is kept in Tag before EndInit so it can be used later as
            // the default layout.
            gridView.Tag = gridView.SaveLayoutToXmlString();

            gridView.EndInit();
        }

        /// <summary>
        /// Writes the view's layout into a memory stream, rewinds it to the start and reads it back
        /// as a string; disposing the reader also closes the stream.
        /// </summary>
        public static string SaveLayoutToXmlString(this GridView gridView)
        {
            var layoutXml = "";
            var memoryStream = new MemoryStream();
            gridView.SaveLayoutToStream(memoryStream);
            memoryStream.Seek(0, SeekOrigin.Begin);
            using (var reader = new StreamReader(memoryStream))
            {
                layoutXml = reader.ReadToEnd();
            }

            return layoutXml;
        }

        public static void RestoreLayoutFromXmlString(this GridView gridView, string layoutXml)
        {
            // A null or empty string leaves the current layout unchanged.
            if (string.IsNullOrEmpty(layoutXml))
                return;

            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(layoutXml)))
            {
                gridView.RestoreLayoutFromStream(memoryStream);
            }
        }

        /// <summary>
        /// Adds a column for each public property carrying PropertySettingsAttribute, in
        /// VisibleIndex order. Only bool, int and Type values get their own editor here.
        /// </summary>
        private static void AddPlainColumns(GridView gridView, Type objectType)
        {
            var propertiesWithSettings = objectType.GetProperties()
                .Select(p => (Property: p, Settings: p.GetCustomAttributes<PropertySettingsAttribute>(true).FirstOrDefault()))
                .Where(p => p.Settings is not null)
                .OrderBy(p => p.Settings.VisibleIndex)
                .ToList();

            foreach (var (property, settings) in propertiesWithSettings)
            {
                GridColumn col = gridView.CreateColumn("col" + property.Name, property.Name, property.GetCaption(), property.PropertyType, settings);

                Type actualType = property.PropertyType.GetActualType();
                RepositoryItem item = null;
                if (actualType == typeof(bool))
                {
                    item = new RepositoryItemCheckEdit();
                }
                else if (actualType == typeof(int))
                {
                    item = new RepositoryItemSpinEdit { IsFloatValue = false };
                }
                else if (actualType == typeof(Type))
                {
                    var riim = new RepositoryItemSearchLookUpEdit();
                    riim.DataSource = XPOHelper.GetPersistentTypes();
                    riim.DisplayMember = "DisplayName";
                    riim.ValueMember = "Type";
                    riim.NullText = "";
                    riim.View.Columns.AddVisible("DisplayName");
                    riim.View.OptionsView.ShowColumnHeaders = false;
                    item = riim;
                }

                if (item is not null)
                {
                    gridView.GridControl.RepositoryItems.Add(item);
                    col.ColumnEdit = item;
                }

                col.Visible = settings.GridVisible;

                gridView.Columns.Add(col);
            }
        }

        /// <summary>
        /// Builds a column that is read-only by default; PrepareEditForm later decides which
        /// columns become editable. Without settings, the column is visible and placed after the
        /// existing columns.
        /// </summary>
        public static GridColumn CreateColumn(this GridView gridView, string name, string fieldName, string caption, Type propertyType, PropertySettingsAttribute gridProperties)
        {
            var colm = new GridColumn()
            {
                Name = name,
                FieldName = fieldName,
                Caption = caption,
                VisibleIndex = gridProperties?.VisibleIndex ?? gridView.Columns.Count,
                Visible = gridProperties?.GridVisible ?? true
            };

            colm.OptionsColumn.AllowEdit = false;
            colm.OptionsColumn.ReadOnly = true;

            if (propertyType.IsEnum)
            {
                // Enum values get an image combo box. Each value's SVG is stored under the string
                // form of its hash code, and the image index is that key's position in the
                // collection.
                var rip = new RepositoryItemImageComboBox { Name = "riicb" + propertyType.Name };
                var svgCollection = new SvgImageCollection();
                rip.SmallImages = svgCollection;
                rip.LargeImages = svgCollection;
                foreach (Enum item in Enum.GetValues(propertyType))
                {
                    EnumPropertiesAttribute enumAttr = item.GetAttribute<EnumPropertiesAttribute>();
                    var caption1 = item.GetEnumItemCaption();
                    svgCollection.Add(item.GetHashCode().ToString(), enumAttr?.SvgImage.GetDevExpressSVGImage());
                    rip.Items.Add(caption1, item, svgCollection.Keys.ToList().IndexOf(item.GetHashCode().ToString()));
                }

                colm.ColumnEdit = rip;
            }

            // Sorting is applied only when the settings give a SortOrder above zero.
            if (gridProperties is { SortOrder: > 0 })
            {
                colm.SortOrder = gridProperties.SortOrder;
                colm.SortIndex = gridProperties.SortIndex;
            }

            if (gridProperties?.ShowTime == true && propertyType == typeof(DateTime))
            {
                colm.DisplayFormat.FormatType = FormatType.DateTime;
                // "G" shows the date together with the time in the current culture's general
                // format.
                colm.DisplayFormat.FormatString = "G";
            }

            if (gridProperties?.IsHtml == true)
            {
                // An HTML column replaces any enum editor set above with a hypertext label and
                // wraps its text.
                var ht = new RepositoryItemHypertextLabel();
                colm.ColumnEdit = ht;
                colm.AppearanceCell.TextOptions.WordWrap = WordWrap.Wrap;
            }

            if (gridProperties?.IsPreview == true)
            {
                // A preview column is hidden and its field becomes the view's preview text. The
                // view has a single PreviewFieldName, so the last preview column processed wins.
                gridView.OptionsView.ShowPreview = true;
                gridView.PreviewFieldName = colm.FieldName;
                gridView.OptionsView.AutoCalcPreviewLineCount = true;
                colm.Visible = false;
            }

            return colm;
        }

        /// <summary>
        /// Must be called after the columns exist. It can be called again, for example with a new
        /// session, because lookup columns and cached editors are reused or rebuilt rather than
        /// duplicated. Null arguments make it return without changes.
        /// </summary>
        public static void PrepareEditForm(this GridView gridView, Type objectType, Session session)
        {
            if (gridView == null || objectType == null || session == null)
                return;

            // The first call for a view creates its cache and attaches the unbound-data handler
            // exactly once; later calls reuse both.
            var lookups = _referenceLookups.GetValue(gridView, view =>
            {
                view.CustomUnboundColumnData += (_, e) => ReferenceEditValue(view, e);
                return new ReferenceLookups();
            });
            // Lookups bound to a previous session are removed from the grid's repository and
            // dropped, so their data is reloaded from the new session.
            if (ReferenceEquals(lookups.Session, session) == false)
            {
                foreach (RepositoryItemSearchLookUpEdit lookup in lookups.ByType.Values)
                {
                    gridView.GridControl.RepositoryItems.Remove(lookup);
                }

                lookups.ByType.Clear();
                lookups.Session = session;
            }

            var inForm = new List<GridColumn>();
            var addedReferences = new HashSet<string>();
            // Visible columns come first in VisibleIndex order, then hidden ones in their original
            // collection order. The index is captured before sorting for that reason, and existing
            // lookup columns are skipped because they are regenerated below.
            foreach (var column in gridView.Columns
                         .Where(c => IsReferenceEditColumn(c) == false)
                         .Select((column, index) => (column, index))
                         .OrderBy(c => c.column.Visible ? 0 : 1)
                         .ThenBy(c => c.column.Visible ? c.column.VisibleIndex : c.index)
                         .Select(c => c.column)
                         .ToList())
            {
                var property = PropertyOf(objectType, column.FieldName);
                // A column counts as a reference either when GetReferenceOf maps its field to a
                // reference property, such as a key column, or when the column's own property is a
                // BaseDBItem.
                var referenceOf = objectType.GetReferenceOf(column.FieldName)
                                  ?? (property is not null && property.PropertyType.GetActualType().IsSubclassOf(typeof(BaseDBItem)) ? property : null);
                var settings = SettingsOf(referenceOf ?? property);

                if (settings is { EditFormVisible: false })
                    column.OptionsEditForm.Visible = DefaultBoolean.False;

                // An editable reference is edited through a lookup column instead of the raw
                // column, which is hidden from the form and made read-only. The lookup is added at
                // most once per reference, even when several columns map to it.
                if (referenceOf is not null && CanEdit(referenceOf, settings))
                {
                    column.OptionsEditForm.Visible = DefaultBoolean.False;
                    SetEditable(column, editable: false);
                    if (column.Visible || settings?.GridVisible == true)
                    {
                        if ((settings?.EditFormVisible ?? true) && addedReferences.Add(referenceOf.Name))
                        {
                            inForm.Add(ReferenceEditColumn(gridView, lookups, referenceOf, column.Caption, session));
                        }
                    }
                }
                else
                {
                    // Columns without a matching property are editable unless they map to a
                    // reference. References that cannot be edited, and properties that fail
                    // CanEdit, stay read-only.
                    SetEditable(column, property is null ? referenceOf is null : referenceOf is null && CanEdit(property, settings));
                    if (column.OptionsEditForm.Visible == DefaultBoolean.True || (column.OptionsEditForm.Visible == DefaultBoolean.Default && column.Visible))
                        inForm.Add(column);
                }
            }

            // Lookup columns left over from an earlier call whose reference no longer qualifies
            // are taken out of the edit form.
            foreach (var column in gridView.Columns
                         .Where(c => IsReferenceEditColumn(c) && inForm.Contains(c) == false))
            {
                column.OptionsEditForm.Visible = DefaultBoolean.False;
            }

            // Edit form positions are numbered from 1 in the order collected above.
            for (var index = 0; index < inForm.Count; index++)
            {
                inForm[index].OptionsEditForm.VisibleIndex = index + 1;
            }
        }

        private static bool IsReferenceEditColumn(GridColumn column)
        {
            // Both the PropertyInfo tag and the suffix are required, so an ordinary column whose
            // name happens to end in the suffix is not treated as a lookup column.
            return column.Tag is PropertyInfo && column.FieldName?.EndsWith(ReferenceEditSuffix) == true;
        }

        /// <summary>
        /// Finds or creates the unbound lookup column for a reference. Its properties are reset on
        /// every call so a reused column picks up the current caption and the current session's
        /// lookup. It stays out of the grid and its customization form and appears only in the edit
        /// form.
        /// </summary>
        private static GridColumn ReferenceEditColumn(GridView gridView, ReferenceLookups lookups, PropertyInfo reference, string caption, Session session)
        {
            var fieldName = reference.Name + ReferenceEditSuffix;
            var column = gridView.Columns.ColumnByFieldName(fieldName);
            if (column is null)
            {
                column = new GridColumn()
                {
                    Name = "col" + fieldName,
                    FieldName = fieldName,
                    UnboundDataType = typeof(object),
                    Visible = false
                };
                gridView.Columns.Add(column);
            }

            column.Tag = reference;
            column.UnboundDataType = typeof(object);
            column.Caption = caption;
            column.Visible = false;
            column.OptionsColumn.ShowInCustomizationForm = false;
            column.OptionsEditForm.Visible = DefaultBoolean.True;
            column.ColumnEdit = ReferenceLookup(gridView, lookups, reference.PropertyType.GetActualType(), session);
            SetEditable(column, editable: true);

            return column;
        }

        private static RepositoryItemSearchLookUpEdit ReferenceLookup(GridView gridView, ReferenceLookups lookups, Type type, Session session)
        {
            // A cached lookup for the type is reused and its collection reloaded when it is an
            // XPBaseCollection, so records added since the last call become selectable.
            if (lookups.ByType.TryGetValue(type, out var lookup))
            {
                (lookup.DataSource as XPBaseCollection)?.Reload();
                return lookup;
            }

            // FillFromDBItem binds the new lookup to the session's objects of the type; the lookup
            // is registered with the grid and cached for later calls.
            lookup = new RepositoryItemSearchLookUpEdit();
            lookup.FillFromDBItem(type, session);
            lookup.ShowAddNewButton = false;
            lookup.NullText = string.Empty;
            gridView.GridControl.RepositoryItems.Add(lookup);
            lookups.ByType[type] = lookup;

            return lookup;
        }

        /// <summary>
        /// Supplies and stores values for the lookup columns. When the view has no row object in
        /// the event, it finds the row through the list source index. Rows that are not BaseDBItem
        /// are ignored.
        /// </summary>
        private static void ReferenceEditValue(GridView gridView, CustomColumnDataEventArgs e)
        {
            if (e.Column is null || IsReferenceEditColumn(e.Column) == false || e.Column.Tag is not PropertyInfo reference)
                return;

            var obj = (e.Row ?? gridView.GetRow(gridView.GetRowHandle(e.ListSourceRowIndex))) as BaseDBItem;
            if (obj is null)
                return;

            if (e.IsGetData)
            {
                // The lookup works with RecordId values: a referenced object is shown by its key,
                // and an empty reference yields null.
                e.Value = (reference.GetValue(obj) as BaseDBItem)?.RecordId;
                return;
            }

            if (e.IsSetData)
            {
                // DBNull or null clears the reference. Any other key is resolved to an object in
                // the row object's own session and assigned to the property.
                var recordId = e.Value is DBNull ? null : e.Value;
                var type = reference.PropertyType.GetActualType();
                reference.SetValue(obj, recordId is null ? null : obj.Session.GetObjectByKey(type, recordId));
            }
        }

        private static PropertyInfo PropertyOf(Type type, string name)
        {
            // Matches public instance properties by exact name; a null or empty name yields null.
            return string.IsNullOrEmpty(name)
                ? null
                : type.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == name);
        }

        private static PropertySettingsAttribute SettingsOf(PropertyInfo property)
        {
            return property?.GetCustomAttribute<PropertySettingsAttribute>(true);
        }

        private static bool CanEdit(PropertyInfo property, PropertySettingsAttribute settings)
        {
            // A property is editable only when it has a public setter, its settings are not
            // ReadOnly, and it is not declared on StampedDBItem itself.
            return property.CanWrite
                && property.GetSetMethod() is not null
                && settings?.ReadOnly != true
                && property.DeclaringType != typeof(StampedDBItem);
        }

        private static void SetEditable(GridColumn column, bool editable)
        {
            // AllowEdit stays on in both cases and only ReadOnly changes, so read-only columns can
            // still be focused in the editor without accepting changes.
            column.OptionsColumn.AllowEdit = true;
            column.OptionsColumn.ReadOnly = !editable;
        }

        /// <summary>
        /// Resolves the row at the handle, or the focused row when the handle is -1, back to an
        /// object in the given session. A BaseDBItem row supplies its RecordId. A DataRowView row
        /// uses its first field, which must hold an int. Any other row type looks up key -1.
        /// </summary>
        public static BaseDBItem GetDBItem(this GridView gridView, Type objectType, IDBItemSession session, int rowHandle = -1)
        {
            var recordId = -1;
            if (rowHandle == -1)
                rowHandle = gridView.FocusedRowHandle;

            if (gridView.GetRow(rowHandle) is not BaseDBItem obj)
            {
                if (gridView.GetRow(rowHandle) is DataRowView crv)
                    recordId = (int)crv[0];

            }
            else
            {
                recordId = obj.RecordId;
            }

            return session.GetObjectByKey(objectType, recordId) as BaseDBItem;
        }
    }
}
