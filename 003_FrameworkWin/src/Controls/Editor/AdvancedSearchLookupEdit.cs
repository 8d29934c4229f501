/*
 * Extends the DevExpress search lookup editor so that its popup offers New, Edit and Refresh
 * buttons and can be filled from an XPO collection of a given persistent type. The repository item
 * registers the editor under a custom name so that the editor and its settings class pair up. The
 * editor's static constructor triggers that registration. When the popup form is created, the
 * editor finds the popup's layout, restyles the built-in New and Clear buttons and inserts Edit
 * and Refresh buttons beside them. FillFromDBItem sets the data source, the value and display
 * members and the columns. The button handlers then reload that collection and select the saved
 * record by RecordId.
 */
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using Framework.Functions;
using Framework.Localization;
using Framework.Win.Forms;
using Framework.Win.Objects;
using Framework.XPO;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Image = System.Drawing.Image;
using Padding = System.Windows.Forms.Padding;

namespace Framework.Win.Controls.Editor;

/// <summary>
/// Represents the AdvancedSearchLookupEdit custom editor.
/// </summary>
public class AdvancedSearchLookupEdit : SearchLookUpEdit
{
    /// <summary>
    /// Assigned from GetFindButtonLayoutItem each time CreatePopupForm builds a popup form.
    /// </summary>
    protected internal LayoutControlItem flciFindButton;

    /// <summary>
    /// Criteria passed to the XPCollection in FillFromDBItem. Set it before that call, because
    /// changing it later does not touch a collection that already exists.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DevExpress.Data.Filtering.CriteriaOperator Filter { get; set; }

    /// <summary>
    /// When not null, FillFromDBItem loads this type instead of the type argument it receives.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type OverrideType { get; set; }

    static AdvancedSearchLookupEdit()
    {
        // Registering here makes the editor name known to the registration list before the first
        // editor instance is built, not only once the repository item class is first touched.
        RepositoryItemAdvancedSearchLookupEdit.RegisterAdvancedSearchLookupEdit();
    }
    public AdvancedSearchLookupEdit() { }

    //To implement a custom editor, you should override its EditorTypeName property.
    public override string EditorTypeName => "AdvancedSearchLookupEdit";

    // Replace the Properties property's type.
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public new RepositoryItemAdvancedSearchLookupEdit Properties => base.Properties as RepositoryItemAdvancedSearchLookupEdit;

    /// <summary>
    /// Walks the popup form's controls down to the search popup's layout control and rewires its
    /// toolbar. New and Clear get icons, padding and auto width, New opens an edit form, and new
    /// Edit and Refresh buttons are added next to New and Clear.
    /// </summary>
    private LayoutControlItem GetFindButtonLayoutItem(PopupBaseForm Form)
    {
        foreach (var item in Form.Controls)
        {

            if (item is SearchEditLookUpPopup searchEditLookUpPopup)
                foreach (var control in searchEditLookUpPopup.Controls)
                {
                    if (control is LayoutControl layoutControl)
                    {
                        // The built-in New and Clear items are found by their layout names
                        // lciAddNew and lciClear. The code below assumes that both exist and hold
                        // SimpleButtons.
                        var addNewLayoutItem = layoutControl.Items.FirstOrDefault(i => i.Name == "lciAddNew") as LayoutControlItem;
                        var addNewSimpleButton = addNewLayoutItem.Control as SimpleButton;

                        var clearLayoutItem = layoutControl.Items.FirstOrDefault(i => i.Name == "lciClear") as LayoutControlItem;
                        var clearSimpleButton = clearLayoutItem.Control as SimpleButton;

                        // Configure AddNewSimpleButton
                        addNewSimpleButton.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_AddCircled.svg");
                        addNewSimpleButton.ImageOptions.SvgImageSize = new Size(16, 16);
                        addNewSimpleButton.AutoWidthInLayoutControl = true;
                        addNewSimpleButton.Padding = new Padding(10, 0, 10, 0);
                        addNewSimpleButton.Text = Framework.Localization.Generic.New;

                        // Configure ClearSimpleButton
                        clearSimpleButton.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Clear.svg");
                        clearSimpleButton.ImageOptions.SvgImageSize = new Size(16, 16);
                        clearSimpleButton.AutoWidthInLayoutControl = true;
                        clearSimpleButton.Padding = new Padding(10, 0, 10, 0);
                        // New opens the edit form for the collection's class with no object. When
                        // that form closes after a save, the list is reloaded and the new record's
                        // RecordId becomes the edit value, so the saved record ends up selected.
                        addNewSimpleButton.Click += (s, e) =>
                        {
                            var classInfo = (Properties.DataSource as XPBaseCollection).GetObjectClassInfo();
                            // ReloadData is passed to the edit form as its callback. Only a
                            // frmEdit result gets the closing handler.
                            if (Functions.OpenEditForm(classInfo, null, out var tobj, Properties.View, ReloadData) is frmEdit frm)
                            {
                                frm.FormClosing += (a, d) =>
                                {
                                    if (!frm.ObjectSaved)
                                        return;

                                    ReloadData();
                                    EditValue = frm.Control.LoadedObject.RecordId;
                                };
                            }
                        };

                        var editSimpleButton = new SimpleButton
                        {
                            Text = Framework.Localization.Generic.Edit,
                        };
                        editSimpleButton.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Edit.svg");
                        editSimpleButton.ImageOptions.SvgImageSize = new Size(16, 16);
                        editSimpleButton.AutoWidthInLayoutControl = true;
                        editSimpleButton.Padding = new Padding(10, 0, 10, 0);

                        // The Edit item copies New's padding and is moved to New's right, so the
                        // toolbar reads New, Edit.
                        var editLayoutItem = layoutControl.AddItem(string.Empty,editSimpleButton);
                        editLayoutItem.Padding = addNewLayoutItem.Padding;
                        editLayoutItem.Move(addNewLayoutItem, InsertType.Right);

                        editSimpleButton.Click += (s, e) =>
                        {
                            // The key is taken directly from an int edit value, or from the
                            // RecordId of a BaseDBItem edit value.
                            if (this.EditValue == null)
                                return;

                            object editValue = null;

                            if (this.EditValue is int)
                            {
                                editValue = this.EditValue;
                            }
                            else if(this.EditValue is BaseDBItem baseDBItem)
                            {
                                editValue = baseDBItem.RecordId;
                            }
                            if (Properties.DataSource is not XPBaseCollection collection)
                                return;

                            var classInfo = collection.GetObjectClassInfo();

                            // The record is looked up through the collection's own session by
                            // class info and key. If nothing is found, the handler ends.
                            if (collection.Session.GetObjectByKey(classInfo, editValue) is not BaseDBItem loadedObject)
                                return;

                            // As in the New handler, nothing more is done when no edit window
                            // opened (a type with no edit window is edited in the popup's grid).
                            if (Functions.OpenEditForm(loadedObject.ClassInfo, loadedObject, out var tobj, Properties.View, ReloadData) is not frmEdit frm)
                                return;

                            // Uses the same closing rule as New: an unsaved close changes nothing,
                            // while a save reloads the list and reselects the record by RecordId.
                            frm.FormClosing += (a, k) =>
                            {
                                if (!frm.ObjectSaved)
                                    return;

                                ReloadData();
                                EditValue = frm.Control.LoadedObject.RecordId;
                            };
                        };

                        var refreshSimpleButton = new SimpleButton
                        {
                            Text = Framework.Localization.Generic.Refresh,
                        };
                        refreshSimpleButton.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Refresh.svg");
                        refreshSimpleButton.ImageOptions.SvgImageSize = new Size(16, 16);
                        refreshSimpleButton.AutoWidthInLayoutControl = true;
                        refreshSimpleButton.Padding = new Padding(10, 0, 10, 0);

                        var refreshLayoutItem = layoutControl.AddItem(string.Empty, refreshSimpleButton);
                        refreshLayoutItem.Padding = addNewLayoutItem.Padding;
                        // Refresh is placed to the right of Clear and uses New's padding.
                        refreshLayoutItem.Move(clearLayoutItem, InsertType.Right);
                        refreshSimpleButton.Click += (s, e) =>
                        {
                            ReloadData();
                        };

                        // Edit and Refresh both depend on an XPBaseCollection: the Edit handler
                        // returns early and ReloadData does nothing otherwise. For that reason
                        // both are hidden for any other data source.
                        if (Properties.DataSource is not XPBaseCollection)
                        {
                            editLayoutItem.Visibility = LayoutVisibility.Never;
                            refreshLayoutItem.Visibility = LayoutVisibility.Never;
                        }

                    }
                }
        }

        return null;
    }

    /// <summary>
    /// The null-conditional makes this a no-op when the data source is not an XPBaseCollection.
    /// </summary>
    public void ReloadData() => (Properties.DataSource as XPBaseCollection)?.Reload();

    protected override PopupBaseForm CreatePopupForm()
    {
        // The base call builds the popup and its layout first. Only after that can the toolbar
        // items be found and changed.
        var popupBaseForm = base.CreatePopupForm();
        flciFindButton = GetFindButtonLayoutItem(popupBaseForm);
        return popupBaseForm;
    }

    /// <summary>
    /// Binds the lookup to an XPCollection of the given type, with RecordId as the value and Header
    /// as the display text. It shows one Header column, adds EntityType for mixed transactors, and
    /// hides the column headers.
    /// </summary>
    public void FillFromDBItem(Type type, IDBItemSession session = null)
    {
        // A null session is replaced with a new session from XPOHelper.
        if (session is not IDBItemSession) session = XPOHelper.CreateSession();
        Properties.ValueMember = "RecordId";
        Properties.DisplayMember = "Header";
        DevExpress.Data.Filtering.CriteriaOperator Combined = null;
        Combined = Filter;
        if (OverrideType != null)
            type = OverrideType;
        // The collection is built with Filter as its criteria, so a null Filter loads every object
        // of the type.
        XPCollection FlookSource = new XPCollection(session as Session, type, Combined);
        Properties.DataSource = FlookSource;
        Properties.View.Columns.Clear();

        // Exposes the object itself, its RecordId and its Header to the grid.
        FlookSource.DisplayableProperties = $"This;{nameof(BaseDBItem.RecordId)};{nameof(BaseDBItem.Header)}";
        if (type.IsSubclassOf(typeof(Framework.Entities.Transactors.TransactorCore)) || type == typeof(Framework.Entities.Transactors.TransactorCore))
        {
            // Enumerating the collection loads it at this point. For example, records of two
            // different entity types give a count of 2, and the EntityType column is added.
            var entityTypes = FlookSource.Cast<Framework.Entities.Transactors.TransactorCore>().Select(t => t.EntityType).Distinct().ToList();
            if (entityTypes.Count > 1)
            {
                FlookSource.DisplayableProperties += $";{nameof(Framework.Entities.Transactors.TransactorCore.EntityType)}";
                GridColumn gridColumn = Properties.View.Columns.AddVisible(nameof(Framework.Entities.Transactors.TransactorCore.EntityType));
                // EntityType sorts first (index 0) and Header second (index 1), so rows group by
                // entity type and then by Header. With a single entity type, only Header sorts.
                gridColumn.SortIndex = 0;
                gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            }
        }
        GridColumn defaultGridColumn = Properties.View.Columns.AddVisible(nameof(BaseDBItem.Header));
        defaultGridColumn.SortIndex = 1;
        defaultGridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
        Properties.View.OptionsView.ShowColumnHeaders = false;

        // Enable AddNewButton
        Properties.ShowAddNewButton = true;
    }
}

[UserRepositoryItem("RegisterCustomEdit")]
public class RepositoryItemAdvancedSearchLookupEdit : RepositoryItemSearchLookUpEdit
{
    /// <summary>
    /// Used both as EditorTypeName and as the registration name, so the editor and its repository
    /// item resolve to each other.
    /// </summary>
    public const string CustomEditName = "AdvancedSearchLookupEdit";

    static RepositoryItemAdvancedSearchLookupEdit()
    {
        RegisterAdvancedSearchLookupEdit();
    }

    public static void RegisterAdvancedSearchLookupEdit()
    {
        Image img = null;
        try
        {
            // Any failure to load the embedded bitmap is swallowed and img stays null, so the
            // editor registers without a toolbox image.
            img = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
        }
        catch { }

        // Pairs the editor name with the editor, repository item, view info and painter types used
        // to create and draw it.
        EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof(AdvancedSearchLookupEdit),
            typeof(RepositoryItemAdvancedSearchLookupEdit), typeof(SearchLookUpEditBaseViewInfo), new ButtonEditPainter(), true, img));
    }

    public new AdvancedSearchLookupEdit OwnerEdit => base.OwnerEdit as AdvancedSearchLookupEdit;

    public RepositoryItemAdvancedSearchLookupEdit()
    {
        // An empty NullText leaves the box blank when no value is selected.
        NullText = "";
    }

    [DefaultValue(true)]
    public override string EditorTypeName => CustomEditName;

    public override void Assign(RepositoryItem item)
    {
        // BeginUpdate and EndUpdate batch the copied settings into one change notification. The
        // finally block makes EndUpdate run even if the copy throws.
        BeginUpdate();
        try
        {
            base.Assign(item);
        }
        finally
        {
            EndUpdate();
        }
    }
}
