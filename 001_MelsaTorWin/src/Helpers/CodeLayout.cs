/*
 * Builds DevExpress layout forms in code. The constructor creates a fill-docked layout control,
 * adds it to the owner and sets the owner's size. Row, Fill and Tabs then place editors into its
 * root or into tab pages. The static factories return editors that are already configured and
 * ready to pass to Row or Fill. Row names each editor and layout item after its property, so forms
 * built this way get predictable control names.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Win.Controls.Base;

namespace MelsaTor.Win.Helpers
{
    internal sealed class CodeLayout
    {
        public LayoutControlEx Layout { get; }

        /// <summary>
        /// The root group shows no border or caption but keeps its indents. The owner control is
        /// resized to the given size so the layout starts at that size.
        /// </summary>
        public CodeLayout(Control owner, System.Drawing.Size size, string name = "layoutControl1")
        {
            Layout = new LayoutControlEx { Name = name, Dock = DockStyle.Fill };
            Layout.Root.Name = "Root";
            Layout.Root.GroupBordersVisible = false;
            Layout.Root.TextVisible = false;
            Layout.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            owner.Controls.Add(Layout);
            owner.Size = size;
        }

        public LayoutControlItem[] Row(params (string Property, Control Editor)[] editors)
            => Row(Layout.Root, editors);

        /// <summary>
        /// The first editor starts a new row in the group, and each later editor is inserted to the
        /// right of the previous item. For example, ("Name", text) and ("Date", date) give editName
        /// and editDate, with lciDate to the right of lciName. An empty argument list adds nothing
        /// and returns an empty array.
        /// </summary>
        public LayoutControlItem[] Row(LayoutControlGroup group, params (string Property, Control Editor)[] editors)
        {
            var items = new System.Collections.Generic.List<LayoutControlItem>();
            foreach (var (property, editor) in editors)
            {
                editor.Name = "edit" + property;
                editor.Tag = property;
                var item = items.Count == 0
                    ? group.AddItem(property, editor)
                    : group.AddItem(property, editor, items[^1], DevExpress.XtraLayout.Utils.InsertType.Right);
                item.Name = "lci" + property;
                items.Add(item);
            }
            return [.. items];
        }

        public LayoutControlItem Fill(string property, Control control, int minHeight)
            => Fill(Layout.Root, property, control, minHeight);

        /// <summary>
        /// Row with one editor always returns one item, so index 0 is safe. The caption goes above
        /// the editor, and a custom minimum height is set. A zero maximum size leaves the item free
        /// to stretch.
        /// </summary>
        public LayoutControlItem Fill(LayoutControlGroup group, string property, Control control, int minHeight)
        {
            var item = Row(group, (property, control))[0];
            item.TextLocation = DevExpress.Utils.Locations.Top;
            item.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            item.MinSize = new System.Drawing.Size(0, minHeight);
            item.MaxSize = new System.Drawing.Size(0, 0);
            return item;
        }

        /// <summary>
        /// Each call adds a new tabbed group to the root. The tab pages come back in the same order
        /// as the arguments, so callers can fill them by index.
        /// </summary>
        public LayoutControlGroup[] Tabs(params (string Name, string Text)[] pages)
        {
            var tabs = Layout.Root.AddTabbedGroup();
            tabs.Name = "tabs";
            return [.. pages.Select(page =>
            {
                var tab = tabs.AddTabPage(page.Text);
                tab.Name = "tab" + page.Name;
                return tab;
            })];
        }

        public static TextEdit Text()
            => new();

        public static DateEdit Date()
            => new();

        public static MemoEdit Memo()
            => new();

        public static SpinEdit Integer()
            => new() { Properties = { IsFloatValue = false } };

        public static SpinEdit Count(int min = 0, bool nullable = true)
        {
            // The spin accepts whole numbers only, from min up to 100000. Null input is allowed
            // unless nullable is false.
            var spin = new SpinEdit { Properties = { IsFloatValue = false, MinValue = min, MaxValue = 100_000 } };
            spin.Properties.AllowNullInput = nullable ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            return spin;
        }

        public static SpinEdit Year(bool nullable = true)
        {
            // The year spin reuses Count's integer settings, which gives a range of 2000 to 2100.
            // The numeric "d" mask is also used as the display format.
            var spin = Count(2000, nullable);
            spin.Properties.MaxValue = 2100;
            spin.Properties.MaskSettings.Configure<DevExpress.Data.Mask.Internal.MaskSettings<DevExpress.XtraEditors.Mask.MaskType>.Numeric>(settings => settings.MaskExpression = "d");
            spin.Properties.UseMaskAsDisplayFormat = true;
            return spin;
        }

        public static SpinEdit Amount(bool nullable = true)
        {
            // The amount spin accepts fractional values from 0 to 1000000.
            var spin = new SpinEdit { Properties = { IsFloatValue = true, MinValue = 0, MaxValue = 1_000_000 } };
            spin.Properties.AllowNullInput = nullable ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            return spin;
        }

        public static CheckEdit Check()
            => new() { Text = string.Empty };

        public static Framework.Win.Controls.Editor.EnumComboBoxEdit Choice()
            => new();

        public static Framework.Win.Controls.Editor.AdvancedSearchLookupEdit Lookup()
        {
            var edit = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            // The popup view is set to a grid view. NullText is empty, so no selection shows as a
            // blank field.
            edit.Properties.PopupView = new DevExpress.XtraGrid.Views.Grid.GridView();
            edit.Properties.NullText = string.Empty;
            return edit;
        }
    }
}
