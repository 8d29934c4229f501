/*
 * Adds controls to a DevExpress LayoutControl at runtime as tabs, as plain items, or as items
 * placed under an existing item, and records each layout item with its control. Before adding, any
 * item already in the layout with the same name, such as one from a restored layout, is set to
 * Never. When the owner's handle is destroyed, every recorded item is removed, its control is
 * taken out of the layout, and the record is cleared.
 */
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System.Windows.Forms;

namespace Framework.Win.Objects {
	public sealed class RuntimeLayoutItems {
		private readonly LayoutControl _layout;
		/// <summary>
		/// Control is null for the empty-space items that AddUnder inserts.
		/// </summary>
		private readonly List<(BaseLayoutItem Item, Control Control)> _added = [];

		public RuntimeLayoutItems(Control owner, LayoutControl layout) {
			_layout = layout;
			owner.HandleDestroyed += (s, e) => RemoveAll();
		}

		public LayoutControlGroup AddTab(TabbedControlGroup tabs, string name, string text, Control control) {
			// Runs before adding, so the new page and item are not hidden themselves.
			HideSavedCopies(name, name + "Item");

			LayoutGroup priorSelection = tabs.SelectedTabPage;
			var page = tabs.AddTabPage(text); page.Name = name;      // uj tab
			var item = page.AddItem(string.Empty, control); item.Name = name + "Item"; item.TextVisible = false;
			_added.Add((page, control));
			// Puts the selection back on the tab that was selected before, so adding a page does
			// not move the user to it.
			if(priorSelection != null) {
				tabs.SelectedTabPage = priorSelection;
			}
			return page;
		}

		public LayoutControlItem AddItem(LayoutControlGroup group, string name, string text, Control control) {
			HideSavedCopies(name);
			var item = group.AddItem(text, control);
			item.Name = name; item.TextLocation = Locations.Left; // vizszintes elrendezes: felirat balra
			_added.Add((item, control));
			return item;
		}

		public LayoutControlItem AddUnder(LayoutControlItem above, BaseLayoutItem left, LayoutControlGroup fallback, string name, string text, Control control) {
			// Falls back to a plain AddItem in the fallback group when above has no group parent,
			// is hidden, or has visibility Never.
			if(above.Parent is not LayoutControlGroup owner || above.IsHidden || above.Visibility == LayoutVisibility.Never)
				return AddItem(fallback, name, text, control);

			HideSavedCopies(name, name + "Space");
			// The left item counts only if it is visible, in the same group and on the same row.
			// For example, above at Y=40 with height 24 and left at Y=40 with height 24 gives
			// true, and a gap is added under left to keep the two columns aligned.
			bool toLeft = left != null && !left.IsHidden && left.Parent == owner
					   && left.Visibility != LayoutVisibility.Never
					   && left.Location.Y == above.Location.Y && left.Height == above.Height;

			var item = owner.AddItem(text, control, above, DevExpress.XtraLayout.Utils.InsertType.Bottom);
			item.Name = name;
			_added.Add((item, control));
			if(toLeft) {
				var gap = new EmptySpaceItem { Name = name + "Space" };
				owner.AddItem(gap, left, DevExpress.XtraLayout.Utils.InsertType.Bottom);
				_added.Add((gap, null));
			}


			return item;
		}

		private void HideSavedCopies(params string[] names) {
			foreach(var c in _layout.Items.Cast<BaseLayoutItem>().Where(i => names.Contains(i.Name))
																 .ToList())
				c.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
		}

		private void RemoveAll() {
			foreach(var (baseLayoutItem, control) in _added) {
				// Tab pages are removed through their tabbed group; other items are removed from
				// their parent, and an item without a parent is skipped.
				if(baseLayoutItem is LayoutControlGroup page && page.ParentTabbedGroup != null) {
					// csak ha megvan meg a szulo is
					page.ParentTabbedGroup.RemoveTabPage(page);
				}
				else {
					baseLayoutItem.Parent?.Remove(baseLayoutItem);
				}
				if(control != null) {
					_layout.Controls.Remove(control);
				}
			}
			_added.Clear();
		}
	}
}
