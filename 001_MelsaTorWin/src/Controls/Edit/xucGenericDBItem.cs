/*
 * Edits a GenericDBItem, or a GenericTreeDBItem placed under a parent, in a form whose designer
 * layout holds only a Name text box. At runtime the form grows with one editor for each extra
 * property found by reflection on the loaded type. Each constructor builds the designer controls
 * and wraps layoutControl1 in a RuntimeLayoutItems helper. It then runs the base Initialize and
 * appends the reflected fields, each bound separately through BindAdded. Saving a new tree item
 * first copies the parent's RecordId into ParentId.
 */
using Framework;
using Framework.Attributes;
using Framework.Enums;
using Framework.Win.Controls;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Editor;
using Framework.Win.Helpers;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Entities.Customers;
using MelsaTor.Win.Helpers;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraDialogs;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.Xpo;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucGenericDBItem : EditUserControl
    {
        /// <summary>
        /// Parent for a new tree item; only the tree constructor sets it, so it stays null
        /// otherwise.
        /// </summary>
        GenericTreeDBItem _parentDBItem = null;

        private readonly RuntimeLayoutItems _runtimeItems;

        private IContainer components = null;
        private LayoutControlEx layoutControl1;
        private TextEdit teName;
        private LayoutControlGroup Root;
        private LayoutControlItem lciName;

        public xucGenericDBItem(GenericDBItem genericDBItem) : base(genericDBItem)
        {
            InitializeComponent();

            // Must follow InitializeComponent, because layoutControl1 and Root are created there.
            _runtimeItems = new RuntimeLayoutItems(this, layoutControl1);

            Initialize();

            AddOwnFields();
        }
        public xucGenericDBItem(GenericTreeDBItem genericTreeDBItem, GenericTreeDBItem parentDBItem) : base(genericTreeDBItem)
        {
            InitializeComponent();

            _parentDBItem = parentDBItem;

            _runtimeItems = new RuntimeLayoutItems(this, layoutControl1);

            Initialize();

            AddOwnFields();
        }
        private void AddOwnFields()
        {
            foreach (PropertyInfo property in OwnFields(LoadedObjectType))
            {
                var editor = EditorFor(property);
                if (editor == null) continue;

                // The Tag carries the property name, as the designer does with teName.Tag =
                // "Name".
                editor.Name = "own" + property.Name;
                editor.Tag = property.Name;

                LayoutControlItem item = _runtimeItems.AddItem(Root, "lciOwn" + property.Name, property.GetCaption(), editor);
                item.TextLocation = Locations.Top;

                BindAdded(editor);

                item.TextVisible = true;
                // Each added row enlarges the control by its minimum height, so with two rows the
                // height becomes 74 plus both rows' minimum heights.
                Height += item.MinSize.Height;
            }
        }
        /// <summary>
        /// IsSubclassOf is false for a type itself, so members declared on GenericDBItem are
        /// skipped, and the explicit check also skips GenericTreeDBItem's. Keys, non-persistent
        /// members, members hidden from the edit form and types without an editor are dropped.
        /// Sorting by metadata token gives a fixed order, since GetProperties guarantees none.
        /// </summary>
        public static List<PropertyInfo> OwnFields(Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                   .Where(p => p.DeclaringType != null &&
                               p.DeclaringType.IsSubclassOf(typeof(GenericDBItem)) &&
                               p.DeclaringType != typeof(GenericTreeDBItem) &&
                               p.CanWrite && p.GetSetMethod() != null &&
                               !p.IsDefined(typeof(KeyAttribute), true) &&
                               !p.IsDefined(typeof(NonPersistentAttribute), true) &&
                               (p.GetCustomAttribute<PropertySettingsAttribute>(true)?.EditFormVisible ?? true) &&
                               EditorKind(p.PropertyType) != null)
                   .OrderBy(p => p.MetadataToken)
                   .ToList();
        static Type EditorKind(Type propertyType)
        {
            // Nullable types map like their underlying type, so int? gets a SpinEdit just like
            // int; a long or double returns null and is filtered out of OwnFields.
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;

            if (type == typeof(string)) return typeof(TextEdit);
            if (type == typeof(bool)) return typeof(CheckEdit);
            if (type.IsEnum) return typeof(EnumComboBoxEdit);
            if (type == typeof(int) || type == typeof(decimal)) return typeof(SpinEdit);
            if (type == typeof(DateTime)) return typeof(DateEdit);
            if (type.IsSubclassOf(typeof(BaseDBItem))) return typeof(AdvancedSearchLookupEdit);

            return null;
        }
        static Control EditorFor(PropertyInfo property)
        {
            Type kind = EditorKind(property.PropertyType);

            if (kind == typeof(AdvancedSearchLookupEdit)) return CodeLayout.Lookup();
            if (kind == typeof(TextEdit)) return new TextEdit();
            // The layout item shows the caption, so the check box's own text is blanked.
            if (kind == typeof(CheckEdit)) return new CheckEdit
            {
                Text = string.Empty,
            };
            if (kind == typeof(EnumComboBoxEdit)) return new EnumComboBoxEdit();
            if (kind == typeof(DateEdit)) return new DateEdit();
            if (kind == typeof(SpinEdit)) return new SpinEdit
            {
                Properties = { IsFloatValue = (Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType) == typeof(decimal) },
            };

            return null;
        }
        public override bool Save()
        {
            // Only new records get a parent; an existing tree item keeps its ParentId, and with no
            // parent the new item is saved with a null ParentId.
            if (LoadedObject.IsNew())
                if (LoadedObject is GenericTreeDBItem genericTreeDBItem)
                    genericTreeDBItem.ParentId = _parentDBItem?.RecordId;

            return base.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.layoutControl1 = new LayoutControlEx();
            this.Root = new LayoutControlGroup();
            this.teName = new TextEdit();
            this.lciName = new LayoutControlItem();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.Root)).BeginInit();
            ((ISupportInitialize)(this.teName.Properties)).BeginInit();
            ((ISupportInitialize)(this.lciName)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.teName);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new Size(500, 74);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new BaseLayoutItem[] {
            this.lciName});
            this.Root.Name = "Root";
            this.Root.Size = new Size(500, 74);
            this.Root.TextVisible = false;
            // 
            // teName
            // 
            this.teName.Location = new Point(60, 12);
            this.teName.Name = "teName";
            this.teName.Size = new Size(428, 20);
            this.teName.StyleController = this.layoutControl1;
            this.teName.TabIndex = 4;
            this.teName.Tag = "Name";
            // 
            // lciName
            // 
            this.lciName.Control = this.teName;
            this.lciName.Location = new Point(0, 0);
            this.lciName.Name = "lciName";
            this.lciName.Size = new Size(480, 54);
            this.lciName.TextSize = new Size(36, 13);
            // 
            // xucGenericDBItem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Name = "xucGenericDBItem";
            this.Size = new Size(500, 74);
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.Root)).EndInit();
            ((ISupportInitialize)(this.teName.Properties)).EndInit();
            ((ISupportInitialize)(this.lciName)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
