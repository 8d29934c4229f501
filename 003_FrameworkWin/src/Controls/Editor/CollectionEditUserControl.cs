/*
 * A WinForms user control that shows a typed collection in a DevExpress grid with a toolbar to
 * add, edit, delete, refresh, insert existing records and remove them. Setting DataSource sets up
 * the grid from the collection's generic argument, hides the columns that point back to
 * ParentItem, raises ViewSetUp and reapplies the column sort order. Mode picks the visible
 * buttons: Insert shows add, edit, delete and refresh; Select shows insert and remove; None shows
 * none. BaseDBItem rows go through XPO sessions and the shared edit and select forms, while other
 * item types are changed directly in the list and edited in the grid's own edit form.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;
using Framework.Attributes;
using Framework.Enums;
using Framework.Localization;
using Framework.Objects;
using Framework.Win.Extensions;
using Framework.Win.Objects;
using Framework.XPO;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor
{
	public class CollectionEditUserControl : UserControl
	{
		/// <summary>
		/// These are public delegate fields, not events, and only the insert and remove handlers
		/// raise them.
		/// </summary>
		public EventHandler<ItemAddedEventArgs> ItemAdded;
		public EventHandler<ItemRemovedEventArgs> ItemRemoved;

		private BaseDBItem _parentItem;
		private IEnumerable _dataSource;
		/// <summary>
		/// Starts in Insert, so add, edit, delete and refresh show until Mode changes.
		/// </summary>
		private CollectionEditMode _mode = CollectionEditMode.Insert;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar;
		private DevExpress.XtraBars.BarButtonItem bbiAdd;
		private DevExpress.XtraBars.BarButtonItem bbiEdit;
		private DevExpress.XtraBars.BarButtonItem bbiDelete;
		private DevExpress.XtraBars.BarButtonItem bbiRefresh;
		private DevExpress.XtraBars.BarButtonItem bbiInsert;
		private DevExpress.XtraBars.BarButtonItem bbiRemove;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseDBItem ParentItem
		{
			get { return _parentItem; }
			// Hiding the back-reference columns does nothing until DataSource yields a Type, and
			// the DataSource setter runs it again, so ParentItem and DataSource can be assigned in
			// either order.
			set
			{
				_parentItem = value;
				RemoveParentItem();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CreateColumns { get; set; } = true;
		public DevExpress.XtraGrid.Views.Grid.GridView GridView { get { return gridView; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable DataSource
		{
			get { return _dataSource; }
			set
			{
				// A null value clears the field but leaves the grid as it was last set up. Columns
				// are hidden after Setup, so they are removed from the finished column set, and
				// ViewSetUp handlers then see the final columns.
				_dataSource = value;
				if (_dataSource == null) return;
				GridViewHelper.Init(gridView, Type, true);
				gridView.Setup(Type, XPCollection?.Session as DBItemSession ?? XPOHelper.CreateSession(), true, CreateColumns);
				RemoveParentItem();
				ViewSetUp?.Invoke(this, EventArgs.Empty);

				SortAsColumnsSay();
			}
		}
		public Type Type 
		{ 
			get 
			{
				// The first generic argument of the runtime type, e.g. XPCollection<Order> gives
				// Order; a non-generic list gives null, and a null Type makes the add, edit,
				// delete and insert handlers return early.
				return DataSource?.GetType().GetGenericArguments()?.FirstOrDefault();
			}
		}
		public DevExpress.Xpo.XPBaseCollection XPCollection { get { return DataSource as DevExpress.Xpo.XPBaseCollection; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CollectionEditMode Mode
		{
			get { return _mode; }
			set 
			{
				_mode = value;
				// The control raises no change notice for AddVisibility or SelectVisibility, so
				// the button bindings are reread by hand here.
				RefreshBindings();
			}
		}
		public bool IsNoneMode { get { return Mode == CollectionEditMode.None; } }
		public bool IsInsertMode { get { return Mode == CollectionEditMode.Insert; } }
		public bool IsSelectMode { get { return Mode == CollectionEditMode.Select; } }
		public DevExpress.XtraBars.BarItemVisibility AddVisibility
		{
			get { return IsInsertMode ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never; }
		}
		public DevExpress.XtraBars.BarItemVisibility SelectVisibility
		{
			get { return IsSelectMode ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CriteriaOperator SelectCriteria { get; set; }

		public event EventHandler ViewSetUp;

		public CollectionEditUserControl()
		{
			InitializeComponent();
			InitializeBindings();
			// When the grid's DataSource changes, the sort order is reapplied through the
			// DataSourceChanged handler. The double-click handler is wired whatever the Mode is.
			gridControl.DataBindings.Add(new Binding("DataSource", this, "DataSource", true, DataSourceUpdateMode.OnPropertyChanged));
			gridView.DoubleClick += (s, e) => { EditItem(); };
			gridControl.DataSourceChanged += (s, e) => SortAsColumnsSay();

			BarManagerHelper.Init(barManager);
		}

		/// <summary>
		/// Rebuilds SortInfo from columns that carry a sort order, ranked by SortIndex. Example: A
		/// (index 1, descending) and B (index 0, ascending) with an empty SortInfo gives B
		/// ascending, then A descending. It is skipped when no column is sorted or the counts
		/// already match.
		/// </summary>
		private void SortAsColumnsSay()
		{
			var sortedColumns = gridView.Columns.Where(c => c.SortOrder > DevExpress.Data.ColumnSortOrder.None).OrderBy(c => c.SortIndex).ToList();
			if (sortedColumns.Count == 0 || gridView.SortInfo.Count == sortedColumns.Count) return;
			gridView.SortInfo.ClearAndAddRange(sortedColumns.Select(c => new DevExpress.XtraGrid.Columns.GridColumnSortInfo(c, c.SortOrder)).ToArray());
		}

		/// <summary>
		/// The caller's button gets no visibility binding here, so Mode does not hide it.
		/// </summary>
		public void AddBarButton(DevExpress.XtraBars.BarButtonItem bbi)
		{
			bbi.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bar.AddItem(bbi);
		}
		/// <summary>
		/// Finds the first persistent property of Type whose type is exactly the parent's runtime
		/// type; a property declared as a base type of the parent does not match. If that property
		/// has PropertySettingsAttribute, its column and the columns named by IdFieldName and
		/// NameFieldName are removed.
		/// </summary>
		private void RemoveParentItem()
		{
			if (Type == null || ParentItem == null) return;
			if (!Type.IsSubclassOf(typeof(BaseDBItem))) return;
			XPClassInfo typeClassInfo = ParentItem.Session.GetClassInfo(Type);
			var childProperty = typeClassInfo.PersistentProperties.Cast<XPMemberInfo>().FirstOrDefault(p => p.MemberType == ParentItem.GetType());
			if (childProperty == null) return;
			var propertySettings = Type.GetProperty(childProperty.Name)?.GetCustomAttributes(typeof(PropertySettingsAttribute), true).FirstOrDefault() as PropertySettingsAttribute;
			if (propertySettings == null) return;
			var column = gridView.Columns.FirstOrDefault(c => c.FieldName == childProperty.Name);
			if (column != null) gridView.Columns.Remove(column);
			column = gridView.Columns.FirstOrDefault(c => c.FieldName == propertySettings.IdFieldName);
			if (column != null) gridView.Columns.Remove(column);
			column = gridView.Columns.FirstOrDefault(c => c.FieldName == propertySettings.NameFieldName);
			if (column != null) gridView.Columns.Remove(column);
		}
		/// <summary>
		/// Each button gets exactly one binding, which RefreshBindings relies on when it reads the
		/// first binding of each.
		/// </summary>
		private void InitializeBindings()
		{
			bbiAdd.DataBindings.Add(new Binding("Visibility", this, "AddVisibility", true, DataSourceUpdateMode.OnPropertyChanged));
			bbiEdit.DataBindings.Add(new Binding("Visibility", this, "AddVisibility", true, DataSourceUpdateMode.OnPropertyChanged));
			bbiDelete.DataBindings.Add(new Binding("Visibility", this, "AddVisibility", true, DataSourceUpdateMode.OnPropertyChanged));
			bbiRefresh.DataBindings.Add(new Binding("Visibility", this, "AddVisibility", true, DataSourceUpdateMode.OnPropertyChanged));
			bbiInsert.DataBindings.Add(new Binding("Visibility", this, "SelectVisibility", true, DataSourceUpdateMode.OnPropertyChanged));
			bbiRemove.DataBindings.Add(new Binding("Visibility", this, "SelectVisibility", true, DataSourceUpdateMode.OnPropertyChanged));
		}
		private void RefreshBindings()
		{
			(bbiAdd.DataBindings.Cast<Binding>().FirstOrDefault())?.ReadValue();
			(bbiEdit.DataBindings.Cast<Binding>().FirstOrDefault())?.ReadValue();
			(bbiDelete.DataBindings.Cast<Binding>().FirstOrDefault())?.ReadValue();
			(bbiRefresh.DataBindings.Cast<Binding>().FirstOrDefault())?.ReadValue();
			(bbiInsert.DataBindings.Cast<Binding>().FirstOrDefault())?.ReadValue();
			(bbiRemove.DataBindings.Cast<Binding>().FirstOrDefault())?.ReadValue();
		}

		/// <summary>
		/// A BaseDBItem opens the edit form with no item. The callback reads dbItem when it runs,
		/// adds it unless the collection already holds it, then refreshes. Other types need a
		/// parameterless constructor; the new instance is appended to the list, focused and opened
		/// in the grid's edit form.
		/// </summary>
		private void bbiAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (Type == null) return;
			if (Type.IsSubclassOf(typeof(BaseDBItem)))
			{
				var typeClassInfo = XPCollection?.Session.GetClassInfo(Type);
				if (typeClassInfo == null) return;
				BaseDBItem dbItem = null;
				Functions.OpenEditForm(typeClassInfo, null, out dbItem, gridView, () =>
				{
					if (dbItem != null && XPCollection.BaseIndexOf(dbItem) < 0)
						XPCollection.BaseAdd(dbItem);
					gridView.RefreshData();
				}, ParentItem, null);
			}
			else
			{
				var newItem = Activator.CreateInstance(Type);
				if (newItem == null) return;
				(DataSource as IList)?.Add(newItem);
				gridView.RefreshData();
				gridView.FocusedRowHandle = gridView.FindRow(newItem);
				gridView.ShowEditForm();
			}
		}
		private void bbiEdit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			EditItem();
		}
		/// <summary>
		/// Shared by the Edit button and double-click; BaseDBItem rows open the edit form on the
		/// focused item, others use the grid's edit form.
		/// </summary>
		private void EditItem()
		{
			if (Type == null) return;
			var focusedRowItem = gridView.GetFocusedRow();
			if (focusedRowItem == null) return;
			if (Type.IsSubclassOf(typeof(BaseDBItem)))
			{
				var item = focusedRowItem as BaseDBItem;
				Functions.OpenEditForm(item.ClassInfo, item, out BaseDBItem newItem, gridView, () => gridView.RefreshData(), ParentItem, null);
			}
			else
				gridView.ShowEditForm();
		}
		/// <summary>
		/// Asks for confirmation, using the focused row in the DeleteQuestion text. A BaseDBItem is
		/// deleted in the collection's session and then taken out of the collection; other items
		/// are only removed from the list.
		/// </summary>
		private void bbiDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (Type == null) return;
			var focusedRowItem = gridView.GetFocusedRow();
			if (XtraMessageBox.Show(string.Format(Generic.DeleteQuestion, focusedRowItem), Generic.Delete, MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			var baseDBItem = focusedRowItem as BaseDBItem;
			if (baseDBItem != null)
			{
				XPCollection?.Session.Delete(baseDBItem);
				XPCollection?.BaseRemove(focusedRowItem);
			}
			else
			{
				(DataSource as IList)?.Remove(focusedRowItem);
				gridView.RefreshData();
			}
		}
		private void bbiRefresh_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			gridView.RefreshData();
		}
		/// <summary>
		/// The select form returns a key. Its RecordId is looked up in the collection's session, or
		/// the parent's if DataSource is not an XPO collection. Only a BaseDBItem result is
		/// appended, and ItemAdded fires after the refresh.
		/// </summary>
		private void bbiInsert_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (Type == null) return;
			var selectedItemKey = Functions.OpenSelectForm(Type, SelectCriteria);
			if (selectedItemKey == null) return;
			var session = (DataSource as DevExpress.Xpo.XPBaseCollection)?.Session ?? ParentItem?.Session;
			var selectedDBItem = session?.GetObjectByKey(Type, selectedItemKey.RecordId) as BaseDBItem;
			if (selectedDBItem == null) return;
			(DataSource as IList)?.Add(selectedDBItem);
			gridView.RefreshData();
			ItemAdded?.Invoke(this, new ItemAddedEventArgs(selectedDBItem));
		}
		/// <summary>
		/// Unlike delete, this only detaches the focused BaseDBItem from the list without deleting
		/// it in a session, then raises ItemRemoved.
		/// </summary>
		private void bbiRemove_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var focusedRowItem = gridView.GetFocusedRow() as BaseDBItem;
			if (focusedRowItem == null) return;
			(DataSource as IList)?.Remove(focusedRowItem);
			gridView.RefreshData();
			ItemRemoved?.Invoke(this, new ItemRemovedEventArgs(focusedRowItem));
		}

		/// <summary>
		/// The components container owns barManager, so it is disposed with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid, bar and six buttons from resources. MaxItemId 6 matches button Ids 0 to
		/// 5. It must run before InitializeBindings, which binds these buttons.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionEditUserControl));
			gridControl = new DevExpress.XtraGrid.GridControl();
			gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			barManager = new DevExpress.XtraBars.BarManager(components);
			bar = new DevExpress.XtraBars.Bar();
			bbiAdd = new DevExpress.XtraBars.BarButtonItem();
			bbiEdit = new DevExpress.XtraBars.BarButtonItem();
			bbiDelete = new DevExpress.XtraBars.BarButtonItem();
			bbiRefresh = new DevExpress.XtraBars.BarButtonItem();
			bbiInsert = new DevExpress.XtraBars.BarButtonItem();
			bbiRemove = new DevExpress.XtraBars.BarButtonItem();
			barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
			((System.ComponentModel.ISupportInitialize)barManager).BeginInit();
			SuspendLayout();
			// 
			// gridControl
			// 
			resources.ApplyResources(gridControl, "gridControl");
			gridControl.EmbeddedNavigator.AccessibleDescription = resources.GetString("gridControl.EmbeddedNavigator.AccessibleDescription");
			gridControl.EmbeddedNavigator.AccessibleName = resources.GetString("gridControl.EmbeddedNavigator.AccessibleName");
			gridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = (DevExpress.Utils.DefaultBoolean)resources.GetObject("gridControl.EmbeddedNavigator.AllowHtmlTextInToolTip");
			gridControl.EmbeddedNavigator.Anchor = (AnchorStyles)resources.GetObject("gridControl.EmbeddedNavigator.Anchor");
			gridControl.EmbeddedNavigator.AutoSize = (bool)resources.GetObject("gridControl.EmbeddedNavigator.AutoSize");
			gridControl.EmbeddedNavigator.BackgroundImage = (System.Drawing.Image)resources.GetObject("gridControl.EmbeddedNavigator.BackgroundImage");
			gridControl.EmbeddedNavigator.BackgroundImageLayout = (ImageLayout)resources.GetObject("gridControl.EmbeddedNavigator.BackgroundImageLayout");
			gridControl.EmbeddedNavigator.ImeMode = (ImeMode)resources.GetObject("gridControl.EmbeddedNavigator.ImeMode");
			gridControl.EmbeddedNavigator.MaximumSize = (System.Drawing.Size)resources.GetObject("gridControl.EmbeddedNavigator.MaximumSize");
			gridControl.EmbeddedNavigator.TextLocation = (DevExpress.XtraEditors.NavigatorButtonsTextLocation)resources.GetObject("gridControl.EmbeddedNavigator.TextLocation");
			gridControl.EmbeddedNavigator.ToolTip = resources.GetString("gridControl.EmbeddedNavigator.ToolTip");
			gridControl.EmbeddedNavigator.ToolTipIconType = (DevExpress.Utils.ToolTipIconType)resources.GetObject("gridControl.EmbeddedNavigator.ToolTipIconType");
			gridControl.EmbeddedNavigator.ToolTipTitle = resources.GetString("gridControl.EmbeddedNavigator.ToolTipTitle");
			gridControl.MainView = gridView;
			gridControl.Name = "gridControl";
			gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
			// 
			// gridView
			// 
			resources.ApplyResources(gridView, "gridView");
			gridView.GridControl = gridControl;
			gridView.Name = "gridView";
			// 
			// barManager
			// 
			barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar });
			barManager.DockControls.Add(barDockControlTop);
			barManager.DockControls.Add(barDockControlBottom);
			barManager.DockControls.Add(barDockControlLeft);
			barManager.DockControls.Add(barDockControlRight);
			barManager.Form = this;
			barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { bbiAdd, bbiEdit, bbiDelete, bbiRefresh, bbiInsert, bbiRemove });
			barManager.MaxItemId = 6;
			// 
			// bar
			// 
			resources.ApplyResources(bar, "bar");
			bar.BarName = "Main";
			bar.DockCol = 0;
			bar.DockRow = 0;
			bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(bbiAdd),
				new DevExpress.XtraBars.LinkPersistInfo(bbiEdit),
				new DevExpress.XtraBars.LinkPersistInfo(bbiDelete),
				new DevExpress.XtraBars.LinkPersistInfo(bbiRefresh),
				new DevExpress.XtraBars.LinkPersistInfo(bbiInsert),
				new DevExpress.XtraBars.LinkPersistInfo(bbiRemove)});
			// 
			// bbiAdd
			// 
			resources.ApplyResources(bbiAdd, "bbiAdd");
			bbiAdd.Id = 0;
			bbiAdd.ImageOptions.ImageIndex = (int)resources.GetObject("bbiAdd.ImageOptions.ImageIndex");
			bbiAdd.ImageOptions.ImageKey = resources.GetString("bbiAdd.ImageOptions.ImageKey");
			bbiAdd.ImageOptions.LargeImageIndex = (int)resources.GetObject("bbiAdd.ImageOptions.LargeImageIndex");
			bbiAdd.ImageOptions.LargeImageKey = resources.GetString("bbiAdd.ImageOptions.LargeImageKey");
			bbiAdd.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bbiAdd.ImageOptions.SvgImage");
			bbiAdd.Name = "bbiAdd";
			bbiAdd.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bbiAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiAdd_ItemClick);
			// 
			// bbiEdit
			// 
			resources.ApplyResources(bbiEdit, "bbiEdit");
			bbiEdit.Id = 1;
			bbiEdit.ImageOptions.ImageIndex = (int)resources.GetObject("bbiEdit.ImageOptions.ImageIndex");
			bbiEdit.ImageOptions.ImageKey = resources.GetString("bbiEdit.ImageOptions.ImageKey");
			bbiEdit.ImageOptions.LargeImageIndex = (int)resources.GetObject("bbiEdit.ImageOptions.LargeImageIndex");
			bbiEdit.ImageOptions.LargeImageKey = resources.GetString("bbiEdit.ImageOptions.LargeImageKey");
			bbiEdit.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bbiEdit.ImageOptions.SvgImage");
			bbiEdit.Name = "bbiEdit";
			bbiEdit.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bbiEdit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiEdit_ItemClick);
			// 
			// bbiDelete
			// 
			resources.ApplyResources(bbiDelete, "bbiDelete");
			bbiDelete.Id = 2;
			bbiDelete.ImageOptions.ImageIndex = (int)resources.GetObject("bbiDelete.ImageOptions.ImageIndex");
			bbiDelete.ImageOptions.ImageKey = resources.GetString("bbiDelete.ImageOptions.ImageKey");
			bbiDelete.ImageOptions.LargeImageIndex = (int)resources.GetObject("bbiDelete.ImageOptions.LargeImageIndex");
			bbiDelete.ImageOptions.LargeImageKey = resources.GetString("bbiDelete.ImageOptions.LargeImageKey");
			bbiDelete.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bbiDelete.ImageOptions.SvgImage");
			bbiDelete.Name = "bbiDelete";
			bbiDelete.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiDelete_ItemClick);
			// 
			// bbiRefresh
			// 
			resources.ApplyResources(bbiRefresh, "bbiRefresh");
			bbiRefresh.Id = 3;
			bbiRefresh.ImageOptions.ImageIndex = (int)resources.GetObject("bbiRefresh.ImageOptions.ImageIndex");
			bbiRefresh.ImageOptions.ImageKey = resources.GetString("bbiRefresh.ImageOptions.ImageKey");
			bbiRefresh.ImageOptions.LargeImageIndex = (int)resources.GetObject("bbiRefresh.ImageOptions.LargeImageIndex");
			bbiRefresh.ImageOptions.LargeImageKey = resources.GetString("bbiRefresh.ImageOptions.LargeImageKey");
			bbiRefresh.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bbiRefresh.ImageOptions.SvgImage");
			bbiRefresh.Name = "bbiRefresh";
			bbiRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bbiRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiRefresh_ItemClick);
			// 
			// bbiInsert
			// 
			resources.ApplyResources(bbiInsert, "bbiInsert");
			bbiInsert.Id = 4;
			bbiInsert.ImageOptions.ImageIndex = (int)resources.GetObject("bbiInsert.ImageOptions.ImageIndex");
			bbiInsert.ImageOptions.ImageKey = resources.GetString("bbiInsert.ImageOptions.ImageKey");
			bbiInsert.ImageOptions.LargeImageIndex = (int)resources.GetObject("bbiInsert.ImageOptions.LargeImageIndex");
			bbiInsert.ImageOptions.LargeImageKey = resources.GetString("bbiInsert.ImageOptions.LargeImageKey");
			bbiInsert.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bbiInsert.ImageOptions.SvgImage");
			bbiInsert.Name = "bbiInsert";
			bbiInsert.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bbiInsert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiInsert_ItemClick);
			// 
			// bbiRemove
			// 
			resources.ApplyResources(bbiRemove, "bbiRemove");
			bbiRemove.Id = 5;
			bbiRemove.ImageOptions.ImageIndex = (int)resources.GetObject("bbiRemove.ImageOptions.ImageIndex");
			bbiRemove.ImageOptions.ImageKey = resources.GetString("bbiRemove.ImageOptions.ImageKey");
			bbiRemove.ImageOptions.LargeImageIndex = (int)resources.GetObject("bbiRemove.ImageOptions.LargeImageIndex");
			bbiRemove.ImageOptions.LargeImageKey = resources.GetString("bbiRemove.ImageOptions.LargeImageKey");
			bbiRemove.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("bbiRemove.ImageOptions.SvgImage");
			bbiRemove.Name = "bbiRemove";
			bbiRemove.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			bbiRemove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbiRemove_ItemClick);
			// 
			// barDockControlTop
			// 
			resources.ApplyResources(barDockControlTop, "barDockControlTop");
			barDockControlTop.CausesValidation = false;
			barDockControlTop.Manager = barManager;
			// 
			// barDockControlBottom
			// 
			resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
			barDockControlBottom.CausesValidation = false;
			barDockControlBottom.Manager = barManager;
			// 
			// barDockControlLeft
			// 
			resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
			barDockControlLeft.CausesValidation = false;
			barDockControlLeft.Manager = barManager;
			// 
			// barDockControlRight
			// 
			resources.ApplyResources(barDockControlRight, "barDockControlRight");
			barDockControlRight.CausesValidation = false;
			barDockControlRight.Manager = barManager;
			// 
			// CollectionEditUserControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(gridControl);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			Name = "CollectionEditUserControl";
			((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
			((System.ComponentModel.ISupportInitialize)gridView).EndInit();
			((System.ComponentModel.ISupportInitialize)barManager).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
