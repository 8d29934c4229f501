/*
 * Sets up tree lists for persistent object types and converts their layouts to and from strings.
 * Setup builds one column per grid-visible property through CreateColumn. For object types derived
 * from CustomBaseDBItem it then swaps in editors chosen by each property's type, best-fits the
 * columns and stores the resulting layout XML in the tree's Tag. CreateColumn applies per-column
 * settings from PropertySettingsAttribute. GetDBItem maps a tree node back to a persistent object
 * through its record id.
 */
using DevExpress.Data.Filtering;
using DevExpress.Utils.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Framework.Attributes;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using System.Diagnostics;
using System.Reflection;

namespace Framework.Win.Extensions;

public static class TreeListExtensions
{
    public static void Setup(this TreeList treeList, Type objectType, IDBItemSession session, bool restoreLayout = true, bool createColumns = true)
    {
        if (objectType == null)
        {
            return;
        }

        // BeginInit is paired with the EndInit at the end; the null check returns before it, so no
        // call is left unmatched.
        treeList.BeginInit();

        treeList.OptionsBehavior.Editable = true;
        treeList.OptionsBehavior.ReadOnly = false;

        treeList.OptionsView.ShowIndicator = false;
        treeList.Caption = objectType.GetCaption(CaptionType.Plural);

        if (createColumns)
        {
            // Existing columns are dropped so repeated calls do not stack duplicates; with
            // createColumns false the current columns stay and only the view settings and layout
            // capture run.
            treeList.Columns.Clear();
            objectType.GetGridProperties(session).ForEach(prop =>
            {
                var gridProperties = prop.FindAttributeInfo(typeof(PropertySettingsAttribute)) as PropertySettingsAttribute;
                // Properties without PropertySettingsAttribute, or with GridVisible false, get no
                // column.
                if (gridProperties == null)
                {
                    return;
                }
                if (!gridProperties.GridVisible)
                {
                    return;
                }

                // The column binds to NameFieldName when the attribute sets it, otherwise to the
                // property itself; its caption comes from the object type's property caption.
                var col = treeList.CreateColumn($"col{prop.Name}", gridProperties?.NameFieldName ?? prop.Name, objectType.GetPropertyCaption(prop), prop.MemberType, gridProperties);

                if (objectType.IsSubclassOf(typeof(CustomBaseDBItem)))
                {
                    // The branch is picked by the type GetActualType returns for the property;
                    // string and enum types keep whatever CreateColumn assigned.
                    var actualType = ReflectionFunctions.GetActualType(prop.MemberType);
                    if (actualType == typeof(string))
                    {
                    }
                    else if (actualType == typeof(Type))
                    {
                        // Properties holding a Type pick from the persistent types, showing
                        // DisplayName and storing the Type itself; an empty NullText shows a null
                        // as a blank cell.
                        var actualPropertyEdit = new RepositoryItemSearchLookUpEdit();
                        actualPropertyEdit.View.Columns.AddVisible("DisplayName");
                        actualPropertyEdit.DataSource = XPOHelper.GetPersistentTypes();
                        actualPropertyEdit.DisplayMember = "DisplayName";
                        actualPropertyEdit.ValueMember = "Type";
                        actualPropertyEdit.View.OptionsView.ShowColumnHeaders = false;
                        actualPropertyEdit.NullText = "";
                        treeList.RepositoryItems.Add(actualPropertyEdit);
                        col.ColumnEdit = actualPropertyEdit;
                    }
                    else if (actualType.IsEnum)
                    { }
                    else if (actualType == typeof(bool))
                    {
                        var actualPropertyEdit = new RepositoryItemToggleSwitch();
                        treeList.RepositoryItems.Add(actualPropertyEdit);
                        col.ColumnEdit = actualPropertyEdit;
                    }
                    else if (actualType == typeof(int))
                    {
                        var actualPropertyEdit = new RepositoryItemSpinEdit();
                        actualPropertyEdit.IsFloatValue = false;
                        treeList.RepositoryItems.Add(actualPropertyEdit);
                        col.ColumnEdit = actualPropertyEdit;
                    }
                    else if (actualType == typeof(DateTime))
                    {
                        var actualPropertyEdit = new RepositoryItemDateEdit();
                        treeList.RepositoryItems.Add(actualPropertyEdit);
                        col.ColumnEdit = actualPropertyEdit;
                    }
                    else if (actualType.IsSubclassOf(typeof(BaseDBItem)))
                    {
                        // Reference editors are cached by name in the tree's repository, one per
                        // referenced type, so every column pointing to the same type shares one
                        // editor and one loaded collection.
                        var repItemName = $"rislue{actualType.Name}";
                        var cachedPropertyEdit = treeList.RepositoryItems.OfExactType<RepositoryItemSearchLookUpEdit>().Where(ri => ri.Name == repItemName).FirstOrDefault();
                        if (cachedPropertyEdit == null)
                        {
                            // The lookup's objects are loaded in a new session from XPOHelper, not
                            // in the session passed to Setup.
                            var tempSession = XPOHelper.CreateSession();
                            cachedPropertyEdit = new RepositoryItemSearchLookUpEdit();
                            cachedPropertyEdit.Name = repItemName;
                            cachedPropertyEdit.View.Columns.AddVisible("Header");
                            var xpc = new DevExpress.Xpo.XPCollection(tempSession, actualType);
                            xpc.DisplayableProperties = "This;RecordId;Header";
                            cachedPropertyEdit.DataSource = xpc;
                            cachedPropertyEdit.DisplayMember = "Header";
                            cachedPropertyEdit.ValueMember = "RecordId";
                            cachedPropertyEdit.KeyMember = "RecordId";
                            cachedPropertyEdit.View.OptionsView.ShowColumnHeaders = false;
                            cachedPropertyEdit.NullText = "";

                            cachedPropertyEdit.EditValueChanged += delegate
                            {
                            };
                            treeList.RepositoryItems.Add(cachedPropertyEdit);
                        }

                        // The visible column is rebound to NameFieldName and shown in the edit
                        // form, while a second, hidden column bound to the property itself carries
                        // the lookup editor and is left out of the edit form.
                        col.FieldName = gridProperties.NameFieldName;
                        col.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;

                        var oidCol = new TreeListColumn()
                        {
                            Name = $"col{prop.Name}",
                            FieldName = prop.Name,
                            Caption = prop.DisplayName,
                            VisibleIndex = gridProperties?.VisibleIndex ?? treeList.Columns.Count,
                            Visible = gridProperties?.GridVisible ?? true,
                        };
                        oidCol.ColumnEdit = cachedPropertyEdit;
                        oidCol.Visible = false;
                        oidCol.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.False;
                        treeList.Columns.Add(oidCol);
                    }
                    else if (actualType == typeof(CriteriaOperator))
                    {
                        var butEdit = new RepositoryItemButtonEdit();
                        // On click, every local assembly is searched for a type named
                        // CustomExpressionEditorHandler, keeping the last match. Its static
                        // ShowExpressionEditor receives the form, the object type and the focused
                        // cell value, and the returned string is parsed into the criteria written
                        // back to the cell.
                        butEdit.ButtonClick += delegate
                        {
                            Type classType = null;
                            ReflectionFunctions.GetLocalAssemblies().ForEach(delegate (Assembly assembly)
                            {
                                Type type = assembly.GetTypes().FirstOrDefault((Type t) => t.Name == "CustomExpressionEditorHandler");
                                if (type != null)
                                {
                                    classType = type;
                                }
                            });
                            // With no such type or method, the click does nothing.
                            if (classType == null)
                            {
                                return;
                            }

                            var method = classType.GetMethod("ShowExpressionEditor");
                            if (method == null)
                            {
                                return;
                            }

                            object rowValue = treeList.GetFocusedRowCellValue(col);
                            string criterias = (string)method.Invoke(null, new object[] { treeList.FindForm(), objectType, rowValue });
                            treeList.SetFocusedRowCellValue(col, CriteriaOperator.Parse(criterias));
                        };
                        treeList.RepositoryItems.Add(butEdit);
                        col.ColumnEdit = butEdit;
                    }
                    else
                    {
                        // Other types get no editor; under a debugger execution stops here, and
                        // the column is still added.
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                    }
                }

                treeList.Columns.Add(col);
            });
        }

        treeList.OptionsView.AutoWidth = true;
        treeList.BestFitColumns();

        // Tag receives the layout as built here, captured before EndInit.
        treeList.Tag = treeList.SaveLayoutToXmlString();
        treeList.EndInit();
    }

    public static string SaveLayoutToXmlString(this TreeList treeList)
    {
        string result = "";
        var ms = new MemoryStream();
        treeList.SaveLayoutToStream(ms);
        ms.Seek(0, SeekOrigin.Begin);
        using (var reader = new StreamReader(ms))
        {
            result = reader.ReadToEnd();
        }
        return result;
    }

    public static void RestoreLayoutFromXmlString(this TreeList treeList, string layoutXml)
    {
        if (string.IsNullOrEmpty(layoutXml))
        {
            return;
        }

        using (var ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layoutXml)))
        {
            treeList.RestoreLayoutFromStream(ms);
        }
    }

    /// <summary>
    /// Builds a read-only column whose visible index and visibility come from the attribute;
    /// without one, it is appended at the end and visible. Later steps assign editors in order, so
    /// a later matching rule replaces an earlier editor. For example, an enum column's image combo
    /// box is replaced when IsHtml is set.
    /// </summary>
    public static TreeListColumn CreateColumn(this TreeList treeList, string name, string fieldName, string caption, Type propertyType, PropertySettingsAttribute gridProperties)
    {
        var col = new TreeListColumn()
        {
            Name = name,
            FieldName = fieldName,
            Caption = caption,
            VisibleIndex = gridProperties?.VisibleIndex ?? treeList.Columns.Count,
            Visible = gridProperties?.GridVisible ?? true,
        };
        col.OptionsColumn.AllowEdit = false;
        col.OptionsColumn.ReadOnly = true;

        if (propertyType.IsEnum)
        {
            var enumLayout = new RepositoryItemImageComboBox();
            enumLayout.Name = $"riicb{propertyType.Name}";
            var enumLayoutImages = new DevExpress.Utils.SvgImageCollection();
            enumLayout.SmallImages = enumLayoutImages;
            enumLayout.LargeImages = enumLayoutImages;

            // Each enum value adds an image keyed by its hash code text and a combo item holding
            // its Int32 value; the image index is that key's position among the collection's keys.
            // For an int-based enum a member equal to 3 gets key "3".
            var enumValues = System.Enum.GetValues(propertyType);
            foreach (Enum enumValue in enumValues)
            {
                var gridProps = enumValue.GetAttribute<EnumPropertiesAttribute>();
                var eiCaption = enumValue.GetEnumItemCaption();

                enumLayoutImages.Add(enumValue.GetHashCode().ToString(), ImageFunctions.GetDevExpressSVGImage(gridProps?.SvgImage));
                enumLayout.Items.Add(eiCaption, Convert.ToInt32(enumValue), enumLayoutImages.Keys.ToList().IndexOf(enumValue.GetHashCode().ToString()));
            }
            col.ColumnEdit = enumLayout;
        }

        if (gridProperties != null && gridProperties.SortOrder != DevExpress.Data.ColumnSortOrder.None)
        {
            SortOrder sortOrder = SortOrder.None;
            if (gridProperties.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending)
            {
                sortOrder = SortOrder.Ascending;
            }
            else if (gridProperties.SortOrder == DevExpress.Data.ColumnSortOrder.Descending)
            {
                sortOrder = SortOrder.Descending;
            }

            col.SortOrder = sortOrder;
            col.SortIndex = gridProperties.SortIndex;
        }

        if (gridProperties?.ShowTime == true && propertyType == typeof(DateTime))
        {
            col.Format.FormatType =  DevExpress.Utils.FormatType.DateTime;
            // Format "G" shows the general date with long time, so the time part is kept.
            col.Format.FormatString = "G";
        }

        if (gridProperties?.IsHtml == true)
        {
            var htmlEdit = new RepositoryItemHypertextLabel();
            col.ColumnEdit = htmlEdit;

            col.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        }

        if (gridProperties?.IsPreview == true)
        {
            // A preview column turns on preview rows for the whole tree, feeds them from this
            // field and is hidden itself; with several preview columns, the last one created wins.
            treeList.OptionsView.ShowPreview = true;
            treeList.PreviewFieldName = col.FieldName;
            treeList.OptionsView.AutoCalcPreviewLineCount = true;

            col.Visible = false;
        }

        if (propertyType.IsSubclassOf(typeof(BaseDBItem)))
        {
            // All reference columns share the first hyperlink editor in the tree's repository,
            // created once, and these columns are made editable, unlike the read-only default
            // above.
            var linkEdit = treeList.RepositoryItems.OfType<RepositoryItemHyperLinkEdit>().FirstOrDefault();
            if (linkEdit == null)
            {
                linkEdit = new RepositoryItemHyperLinkEdit();
                linkEdit.OpenLink += delegate (object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
                {
                };
                treeList.RepositoryItems.Add(linkEdit);
            }
            col.OptionsColumn.AllowEdit = true;
            col.OptionsColumn.ReadOnly = false;
            col.ColumnEdit = linkEdit;
        }
        return col;
    }

    public static Framework.XPO.BaseDBItem GetDBItem(this TreeList treeList, Type objectType, Framework.XPO.IDBItemSession session, TreeListNode node = null)
    {
        // -1 stays when the row is neither a persistent object nor a data row view, and is then
        // passed to GetObjectByKey as the key.
        int recordId = -1;
        // With no node given, the focused node is used; with none (an empty tree) there is no item.
        node ??= treeList.FocusedNode;
        if (node == null) return null;
        var row = treeList.GetRow(node.Id) as Framework.XPO.BaseDBItem;
        if (row != null)
        {
            recordId = row.RecordId;
        }
        else
        {
            var drv = treeList.GetRow(node.Id) as System.Data.DataRowView;
            if (drv != null)
            {
                // The first field of the data row is taken as the record id and must hold an int,
                // otherwise the unboxing cast throws InvalidCastException.
                recordId = (int)drv[0];
            }
        }

        // The object is fetched by key from the given session, so the result belongs to that
        // session.
        return session.GetObjectByKey(objectType, recordId) as Framework.XPO.BaseDBItem;
    }
}
