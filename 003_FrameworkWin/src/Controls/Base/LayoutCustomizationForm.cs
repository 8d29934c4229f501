/*
 * Extends the DevExpress layout customization form with three features: a header button that
 * stores the current layout for the signed-in user, four field templates that become real editors
 * when dropped onto the form, and a context-menu entry that edits an item's properties. The stock
 * save and load buttons are hidden. RegisterCore does the wiring after base registration. It
 * clears control-less hidden items, seeds the templates through CreateEditors, and subscribes to
 * the owner LayoutControl's ItemAdded and PopupMenuShowing events. It drops both subscriptions
 * when the form is disposed.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using Framework.Attributes;
using Framework.Entities.Users;
using Framework.Localization;
using Framework.Win.Controls.Dialog;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.Win.Objects;
using System.ComponentModel;

namespace Framework.Win.Controls.Base;

[HelpPage("records", "layout")]
public class LayoutCustomizationForm : DevExpress.XtraLayout.Customization.CustomizationForm
{
    /// <summary>
    /// Set by CreateSaveLayoutButton; each call replaces the previous instance.
    /// </summary>
    private CustomHeaderButton saveLayoutHeaderButton;
    private IContainer components;

    /// <summary>
    /// Obtiene el LayoutControl de la forma
    /// </summary>
    protected DevExpress.XtraLayout.LayoutControl LayoutControl => OwnerControl as DevExpress.XtraLayout.LayoutControl;
    /// <summary>
    /// Obtiene o establece el tipo del objeto deserializado por el objeto.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type ObjectType { get; set; }

    /// <summary>
    /// Inicializa una nueva instancia de la forma de personalizar el objeto
    /// </summary>
    public LayoutCustomizationForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The click handler does nothing unless the owner control's parent is a BaseUserControl. It
    /// stores the layout XML keyed by the current user's row id, that control's loaded object type
    /// and the LayoutControl's name, so each layout control of each object type keeps its own saved
    /// layout.
    /// </summary>
    private CustomHeaderButton CreateSaveLayoutButton()
    {
        saveLayoutHeaderButton = new CustomHeaderButton();
        saveLayoutHeaderButton.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage("SvgImages/Save/Save.svg");
        saveLayoutHeaderButton.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
        saveLayoutHeaderButton.ImageOptions.Location = ImageLocation.MiddleCenter;
        saveLayoutHeaderButton.Kind = ButtonPredefines.Glyph;
        saveLayoutHeaderButton.Visible = true;
        saveLayoutHeaderButton.Caption = Generic.Save;
        saveLayoutHeaderButton.Click += (s, e) =>
        {
            var userControl = OwnerControl.Parent as BaseUserControl;
            if (userControl == null) return;

            // Guarda la confiuración
            UserLayout.SaveControlLayout(GlobalVariables.CustomerUser.UserRowId, userControl.LoadedObjectType, LayoutControl.Name, (string)LayoutControl.SaveLayoutToXmlString());
            Functions.ShowNotification(this, Framework.Win.Localization.Generic.Layout, Framework.Win.Localization.Generic.LayoutSaved, "SvgImages/Reports/ChartDesigner.svg");
        };
        return saveLayoutHeaderButton;
    }

    /// <summary>
    /// Crea el botón de guardar.
    /// </summary>
    /// <returns>Un botón.</returns>
    protected override CustomHeaderButton CreateSaveButton()
    {
        // Hidden so the file-based save does not appear next to the per-user save button added in
        // RegisterCore.
        var saveButton = base.CreateSaveButton();
        saveButton.Visible = false;
        return saveButton;
    }

    /// <summary>
    /// Crea el botón de cargar.
    /// </summary>
    /// <returns>Un botón.</returns>
    protected override CustomHeaderButton CreateLoadButton()
    {
        var loadButton = base.CreateLoadButton();
        loadButton.Visible = false;
        return loadButton;
    }

    /// <summary>
    /// Registra y enlaza los botones
    /// </summary>
    protected override void RegisterCore()
    {
        // Actualiza el registrador base
        base.RegisterCore();

        // Etiqueta el árbol con un botón y acciones específicas
        this.tabbedControlGroup1.CustomHeaderButtons.Insert(this.tabbedControlGroup1.CustomHeaderButtons.Count, this.CreateSaveLayoutButton());

        // Obtiene los campos escondido y los borra
        var hiddenItems = this.LayoutControl.HiddenItems;
        // Hidden items without a control are templates left from a previous session; removing them
        // first keeps CreateEditors from stacking duplicate templates.
        List<DevExpress.XtraLayout.LayoutControlItem> itemsToRemove = [];
        foreach (var item in hiddenItems)
        {
            if (item is DevExpress.XtraLayout.LayoutControlItem layoutControlItem && layoutControlItem.Control == null) itemsToRemove.Add(layoutControlItem);
        }
        if (itemsToRemove.Count > 0)
        {
            foreach (var item in itemsToRemove)
            {
                LayoutControl.Remove(item, destroyAfterRemove: true);
            }
        }

		// Registra los editores
		CreateEditors();

        // Re-entrancy guard. While the handler assigns the new control and rebuilds the templates,
        // processItem is false, so any ItemAdded raised during those steps returns at once instead
        // of being treated as another drop.
        bool processItem = true;
        EventHandler itemAddedHandler = (s, e) =>
		{
            // Si no se debe procesar el item, retorna el procesamiento
            if (!processItem) return;

            // Obtiene el item de layout
            if (s is not DevExpress.XtraLayout.LayoutControlItem layoutControlItem) return;

			// Si el control ya existe, no se hace nada
            if (layoutControlItem.Control != null) return;

            // Crea los editores dinámicos
            var control = LayoutControlHelper.CreateControl(layoutControlItem.Tag?.ToString());
			// A missing or unrecognised Tag leaves the item in the layout without an editor.
			if (control == null) return;

			// A dropped "TextEdit" template yields a name like control_<guid>_TextEdit_<tag>; the
			// GUID keeps names distinct when the same template is dropped several times.
			control.Name = $"control_{Guid.NewGuid().ToString()}_{control.GetType().Name}_{control.Tag?.ToString()}";

			// Deshabilita el siguiente proceso
			processItem = false;

			// Cambia el control
			layoutControlItem.Control = control;

			// Crea los editores nuevamente
			CreateEditors();

            // Vuelve a habilitar el siguiente proceso y el processItem se pone donde estaba
            processItem = true;
		};
		LayoutControl.ItemAdded += itemAddedHandler;

		// The entry is offered only for items that already host a control, and only while this
		// form is visible.
		DevExpress.XtraLayout.PopupMenuShowingEventHandler popupMenuShowingHandler = (s, e) =>
		{
			// Obtiene el item de layout
			if (e.HitInfo.Item is not DevExpress.XtraLayout.LayoutControlItem item) return;
			if (item?.Control == null) return;
			if (!Visible) return;

            // Crea en la lista
            DevExpress.Utils.Menu.DXMenuItem itemProperties = new(Framework.Win.Localization.Generic.ObjectCustomization);
			itemProperties.Click += (s1, e1) =>
			{
                // Abre la ventana de dialogo
                var dialog = new frmDialog(new xucLayoutItemProperties(this.ObjectType, item), null);
                // On close, the control gets a fresh GUID-based name and is rebound to the loaded
                // object of the layout's parent. This step assumes that parent is an
                // EditUserControl.
                dialog.FormClosing += (c, d) =>
                {
                    // Actualiza el nombre del control
                    var control = item.Control;
                    control.Name = $"control_{Guid.NewGuid().ToString()}_{item.Control.GetType().Name}_{item.Control.Tag?.ToString()}";

                    // Aplica los enlaces
                    LayoutControlHelper.ApplyControlBindings(item.Control as DevExpress.XtraEditors.BaseEdit, (LayoutControl.Parent as EditUserControl).LoadedObject);
                };
                dialog.ShowDialog(this);
            };
			e.Menu.Items.Add(itemProperties);
		};
		LayoutControl.PopupMenuShowing += popupMenuShowingHandler;

		// Desenlaza los eventos del layout al liberar la forma
		var layoutControl = LayoutControl;
		// The handlers are removed from the layoutControl local captured above rather than from
		// the property, so they come off the same control they were attached to.
		Disposed += (s, e) =>
		{
			layoutControl.ItemAdded -= itemAddedHandler;
			layoutControl.PopupMenuShowing -= popupMenuShowingHandler;
		};
	}

	/// <summary>
	/// Rebuilds the templates in the hidden-items list as four field templates whose Tag tells
	/// LayoutControlHelper.CreateControl which editor to build. It runs again after each drop
	/// because the dropped template becomes a real item and leaves the list.
	/// </summary>
	private void CreateEditors()
	{
		// Crea la lista de los items hidden
		var layoutItems = new List<DevExpress.XtraLayout.BaseLayoutItem>();
        layoutItems.Add(new DevExpress.XtraLayout.LayoutControlItem() { Text = Generic.TextSmall, Tag = "TextEdit" });
        layoutItems.Add(new DevExpress.XtraLayout.LayoutControlItem() { Text = Generic.TextLarge, Tag = "MemoEdit" });
        layoutItems.Add(new DevExpress.XtraLayout.LayoutControlItem() { Text = Generic.Number, Tag = "SpinEdit" });
        layoutItems.Add(new DevExpress.XtraLayout.LayoutControlItem() { Text = Generic.Date, Tag = "DateEdit" });

		// Añade los items a los elementos ocultos
		var keptItems = this.LayoutControl.HiddenItems.Cast<DevExpress.XtraLayout.BaseLayoutItem>().Where(i => i is not DevExpress.XtraLayout.LayoutControlItem lci || lci.Control != null).ToArray();
		this.LayoutControl.HiddenItems.Clear();
		// Real hidden items go first, so the templates appear after them in the list.
		layoutItems.InsertRange(0, keptItems);
		this.LayoutControl.HiddenItems.AddRange(layoutItems.ToArray());
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		// Only the designer container is released here; the event subscriptions on the owner
		// control are removed by the Disposed handler registered in RegisterCore.
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutCustomizationForm));
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hiddenItemsList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templateListGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templateList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.templatesListLCI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForHiddenItems.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForLayoutTreeView.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForTemplateList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForTemplateListItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hiddenItemsGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hiddenItemsListItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForHiddenItemsItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelTemplateItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutTreeViewGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutTreeViewItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForLayoutTreeViewItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolboxListGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolboxTreeViewItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForToolbox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForToolboxItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelTemplateItemSplitterItem)).BeginInit();
			this.SuspendLayout();
			// 
			// layoutControl1
			// 
			this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(4680, 1358, 848, 577);
			this.layoutControl1.OptionsFocus.AllowFocusTabbedGroups = false;
			this.layoutControl1.Size = new System.Drawing.Size(743, 553);
			this.layoutControl1.Controls.SetChildIndex(this.templateList, 0);
			this.layoutControl1.Controls.SetChildIndex(this.customizationPropertyGrid1, 0);
			this.layoutControl1.Controls.SetChildIndex(this.searchControlForHiddenItems, 0);
			this.layoutControl1.Controls.SetChildIndex(this.panelTemplate, 0);
			this.layoutControl1.Controls.SetChildIndex(this.searchControlForLayoutTreeView, 0);
			this.layoutControl1.Controls.SetChildIndex(this.searchControlForTemplateList, 0);
			this.layoutControl1.Controls.SetChildIndex(this.hiddenItemsList1, 0);
			this.layoutControl1.Controls.SetChildIndex(this.searchControlForToolbox, 0);
			// 
			// layoutControlGroup1
			// 
			this.layoutControlGroup1.Size = new System.Drawing.Size(743, 553);
			// 
			// tabbedControlGroup1
			// 
			editorButtonImageOptions1.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions1.SvgImage")));
			editorButtonImageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
			toolTipTitleItem1.Text = "Redo (Ctrl+Y)";
			toolTipItem1.Text = "Redo last action";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			editorButtonImageOptions2.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions2.SvgImage")));
			editorButtonImageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
			toolTipTitleItem2.Text = "Undo (Ctrl+Z)";
			toolTipItem2.Text = "Undo last action";
			superToolTip2.Items.Add(toolTipTitleItem2);
			superToolTip2.Items.Add(toolTipItem2);
			editorButtonImageOptions3.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions3.SvgImage")));
			editorButtonImageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
			toolTipTitleItem3.Text = "Save (Ctrl+S)";
			toolTipItem3.Text = "Save layout to XML file";
			superToolTip3.Items.Add(toolTipTitleItem3);
			superToolTip3.Items.Add(toolTipItem3);
			editorButtonImageOptions4.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("editorButtonImageOptions4.SvgImage")));
			editorButtonImageOptions4.SvgImageSize = new System.Drawing.Size(16, 16);
			toolTipTitleItem4.Text = "Load (Ctrl+O)";
			toolTipItem4.Text = "Load layout from XML file";
			superToolTip4.Items.Add(toolTipTitleItem4);
			superToolTip4.Items.Add(toolTipItem4);
			this.tabbedControlGroup1.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
			new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, false, true, editorButtonImageOptions1, serializableAppearanceObject1, "Redo (Ctrl+Y)", null, superToolTip1),
			new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, false, true, editorButtonImageOptions2, serializableAppearanceObject2, "Undo (Ctrl+Z)", null, superToolTip2),
			new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Separator),
			new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, editorButtonImageOptions3, serializableAppearanceObject3, "Save (Ctrl+S)", null, superToolTip3),
			new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, editorButtonImageOptions4, serializableAppearanceObject4, "Load (Ctrl+O)", null, superToolTip4)});
			this.tabbedControlGroup1.SelectedTabPage = this.hiddenItemsGroup;
			this.tabbedControlGroup1.Size = new System.Drawing.Size(717, 527);
			// 
			// hiddenItemsList1
			// 
			this.hiddenItemsList1.Location = new System.Drawing.Point(32, 95);
			this.hiddenItemsList1.Size = new System.Drawing.Size(679, 426);
			// 
			// customizationPropertyGrid1
			// 
			this.customizationPropertyGrid1.Location = new System.Drawing.Point(312, 60);
			this.customizationPropertyGrid1.Size = new System.Drawing.Size(400, 463);
			// 
			// templateListGroup
			// 
			this.templateListGroup.Size = new System.Drawing.Size(685, 466);
			// 
			// templateList
			// 
			this.templateList.Location = new System.Drawing.Point(32, 95);
			this.templateList.Size = new System.Drawing.Size(210, 426);
			// 
			// templatesListLCI
			// 
			this.templatesListLCI.Location = new System.Drawing.Point(0, 34);
			this.templatesListLCI.Size = new System.Drawing.Size(216, 432);
			// 
			// searchControlForHiddenItems
			// 
			this.searchControlForHiddenItems.Location = new System.Drawing.Point(32, 61);
			this.searchControlForHiddenItems.Size = new System.Drawing.Size(679, 28);
			this.searchControlForHiddenItems.TabIndex = 0;
			// 
			// searchControlForLayoutTreeView
			// 
			this.searchControlForLayoutTreeView.Location = new System.Drawing.Point(32, 61);
			this.searchControlForLayoutTreeView.Size = new System.Drawing.Size(259, 28);
			// 
			// searchControlForTemplateList
			// 
			this.searchControlForTemplateList.Location = new System.Drawing.Point(32, 61);
			this.searchControlForTemplateList.Size = new System.Drawing.Size(210, 28);
			this.searchControlForTemplateList.TabIndex = 0;
			// 
			// searchControlForTemplateListItem
			// 
			this.searchControlForTemplateListItem.Size = new System.Drawing.Size(216, 34);
			// 
			// hiddenItemsGroup
			// 
			this.hiddenItemsGroup.Size = new System.Drawing.Size(685, 466);
			// 
			// hiddenItemsListItem
			// 
			this.hiddenItemsListItem.Location = new System.Drawing.Point(0, 34);
			this.hiddenItemsListItem.Size = new System.Drawing.Size(685, 432);
			// 
			// searchControlForHiddenItemsItem
			// 
			this.searchControlForHiddenItemsItem.Size = new System.Drawing.Size(685, 34);
			// 
			// panelTemplateItem
			// 
			this.panelTemplate.Location = new System.Drawing.Point(264, 61);
			this.panelTemplate.Size = new System.Drawing.Size(447, 460);
			this.panelTemplateItem.Location = new System.Drawing.Point(232, 0);
			this.panelTemplateItem.Size = new System.Drawing.Size(453, 466);
			// 
			// layoutTreeViewGroup
			// 
			this.layoutTreeViewGroup.Size = new System.Drawing.Size(685, 466);
			// 
			// layoutTreeViewItem
			// 
			this.layoutTreeViewItem.Location = new System.Drawing.Point(0, 34);
			this.layoutTreeViewItem.Size = new System.Drawing.Size(265, 432);
			// 
			// searchControlForLayoutTreeViewItem
			// 
			this.searchControlForLayoutTreeViewItem.Size = new System.Drawing.Size(265, 34);
			// 
			// propertyGridItem
			// 
			this.propertyGridItem.Location = new System.Drawing.Point(281, 0);
			this.propertyGridItem.Size = new System.Drawing.Size(404, 466);
			// 
			// splitterItem1
			// 
			this.splitterItem1.Location = new System.Drawing.Point(265, 0);
			this.splitterItem1.Size = new System.Drawing.Size(16, 466);
			// 
			// toolboxTreeView
			// 
			this.toolboxTreeView.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolboxTreeView.Location = new System.Drawing.Point(0, 0);
			this.toolboxTreeView.Size = new System.Drawing.Size(679, 430);
			// 
			// toolboxListGroup
			// 
			this.toolboxListGroup.Size = new System.Drawing.Size(685, 466);
			// 
			// toolboxTreeViewItem
			// 
			this.toolboxTreeViewItem.Location = new System.Drawing.Point(0, 34);
			this.toolboxTreeViewItem.Size = new System.Drawing.Size(685, 432);
			// 
			// searchControlForToolbox
			// 
			this.searchControlForToolbox.Location = new System.Drawing.Point(32, 61);
			this.searchControlForToolbox.Size = new System.Drawing.Size(679, 28);
			this.searchControlForToolbox.TabIndex = 0;
			// 
			// searchControlForToolboxItem
			// 
			this.searchControlForToolboxItem.Size = new System.Drawing.Size(685, 34);
			// 
			// panelTemplateItemSplitterItem
			// 
			this.panelTemplateItemSplitterItem.Location = new System.Drawing.Point(216, 0);
			this.panelTemplateItemSplitterItem.Size = new System.Drawing.Size(16, 466);
			// 
			// LayoutCustomizationForm
			// 
			this.ClientSize = new System.Drawing.Size(743, 553);
			this.MinimumSize = new System.Drawing.Size(300, 104);
			this.Name = "LayoutCustomizationForm";
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hiddenItemsList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.templateListGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.templateList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.templatesListLCI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForHiddenItems.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForLayoutTreeView.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForTemplateList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForTemplateListItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hiddenItemsGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hiddenItemsListItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForHiddenItemsItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelTemplateItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutTreeViewGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutTreeViewItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForLayoutTreeViewItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolboxListGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolboxTreeViewItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForToolbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.searchControlForToolboxItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelTemplateItemSplitterItem)).EndInit();
			this.ResumeLayout(false);
		}

	#endregion
}
