/*
 * Shows a supplied selection control as the single, header-less tab of a ribbon form whose one
 * button calls the control's SelectRow. The form's title and help topic come from the given item
 * type.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

using Framework.Enums;
using Framework.Objects;
using Framework.Win.Controls.Base;
using Framework.Win.Interfaces;
using Framework.Win.Objects;

namespace Framework.Win.Forms;

public class frmSelect : RibbonForm, IHelpTopicProvider {
    public SelectUserControl Control;
    readonly Type _dbItemType;

    System.ComponentModel.IContainer components;
    DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
    DevExpress.XtraBars.Ribbon.RibbonPage rpEdit;
    DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgActions;
    DevExpress.XtraBars.Docking2010.DocumentManager documentManager;
    DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView tabbedView1;
    DevExpress.XtraBars.BarButtonItem bbiSelect;

    /// <summary>
    /// Help resolves to the item type's list topic.
    /// </summary>
    public HelpTopic HelpTopic => HelpTopic.ForType(_dbItemType, "list");

    public frmSelect(SelectUserControl control, Type dbItemType) {
        InitializeComponent();
        RibbonControlHelper.Init(ribbonControl);
        Helpers.UserGuide.AddButton(ribbonControl);
        _dbItemType = dbItemType;
        Control = control;
        // The form takes the control's size plus a 50-pixel margin each way, with the ribbon's
        // height also added to the height; for example, an 800x600 control under a 150-pixel
        // ribbon gives an 850x800 form.
        Int32 ribbonHeight = ribbonControl.Height;

        Size = Control.Size;
        Width += 50;
        Height += ribbonHeight + 50;
        documentManager.View.AddDocument(Control, null);
        Text = dbItemType.GetCaption(CaptionType.Plural);
    }
    void bbiSelect_ItemClick(object sender, ItemClickEventArgs e) => Control.SelectRow();

    protected override void Dispose(Boolean disposing) {
        if (disposing 
           && components != null
        ) components.Dispose();
        base.Dispose(disposing);
    }
    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelect));
        ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
        bbiSelect = new DevExpress.XtraBars.BarButtonItem();
        rpEdit = new DevExpress.XtraBars.Ribbon.RibbonPage();
        rpgActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
        documentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(components);
        tabbedView1 = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(components);
        ((System.ComponentModel.ISupportInitialize)(ribbonControl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(documentManager)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(tabbedView1)).BeginInit();
        SuspendLayout();
        // 
        // ribbonControl
        // 
        resources.ApplyResources(ribbonControl, "ribbonControl");
        ribbonControl.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(50, 53, 50, 53);
        ribbonControl.ExpandCollapseItem.Id = 0;
        ribbonControl.ExpandCollapseItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("ribbonControl.ExpandCollapseItem.ImageOptions.ImageIndex")));
        ribbonControl.ExpandCollapseItem.ImageOptions.ImageKey = resources.GetString("ribbonControl.ExpandCollapseItem.ImageOptions.ImageKey");
        ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageIndex")));
        ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageKey = resources.GetString("ribbonControl.ExpandCollapseItem.ImageOptions.LargeImageKey");
        ribbonControl.ExpandCollapseItem.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("ribbonControl.ExpandCollapseItem.ImageOptions.SvgImage")));
        ribbonControl.ExpandCollapseItem.SearchTags = resources.GetString("ribbonControl.ExpandCollapseItem.SearchTags");
        ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            ribbonControl.ExpandCollapseItem,
            bbiSelect});
        ribbonControl.MaxItemId = 6;
        ribbonControl.Name = "ribbonControl";
        ribbonControl.OptionsMenuMinWidth = 550;
        ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            rpEdit});
        ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2019;
        ribbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
        ribbonControl.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Show;
        ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Below;
        // 
        // bbiSelect
        // 
        resources.ApplyResources(bbiSelect, "bbiSelect");
        bbiSelect.Id = 5;
        bbiSelect.ImageOptions.ImageIndex = ((int)(resources.GetObject("bbiSelect.ImageOptions.ImageIndex")));
        bbiSelect.ImageOptions.ImageKey = resources.GetString("bbiSelect.ImageOptions.ImageKey");
        bbiSelect.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("bbiSelect.ImageOptions.LargeImageIndex")));
        bbiSelect.ImageOptions.LargeImageKey = resources.GetString("bbiSelect.ImageOptions.LargeImageKey");
        bbiSelect.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bbiSelect.ImageOptions.SvgImage")));
        bbiSelect.Name = "bbiSelect";
        bbiSelect.ItemClick += bbiSelect_ItemClick;
        // 
        // rpEdit
        // 
        resources.ApplyResources(rpEdit, "rpEdit");
        rpEdit.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            rpgActions});
        rpEdit.ImageOptions.ImageKey = resources.GetString("rpEdit.ImageOptions.ImageKey");
        rpEdit.Name = "rpEdit";
        // 
        // rpgActions
        // 
        resources.ApplyResources(rpgActions, "rpgActions");
        rpgActions.ImageOptions.ImageKey = resources.GetString("rpgActions.ImageOptions.ImageKey");
        rpgActions.ItemLinks.Add(bbiSelect);
        rpgActions.Name = "rpgActions";
        // 
        // documentManager
        // 
        documentManager.ContainerControl = this;
        documentManager.MenuManager = ribbonControl;
        documentManager.View = tabbedView1;
        documentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            tabbedView1});
        // 
        // tabbedView1
        // 
        tabbedView1.DocumentGroupProperties.ShowTabHeader = false;
        // 
        // frmSelect
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(ribbonControl);
        Name = "frmSelect";
        Ribbon = ribbonControl;
        ((System.ComponentModel.ISupportInitialize)(ribbonControl)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(documentManager)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(tabbedView1)).EndInit();
        ResumeLayout(false);
        PerformLayout();
        
    }
}
