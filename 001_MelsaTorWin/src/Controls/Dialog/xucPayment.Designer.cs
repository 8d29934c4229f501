namespace MelsaTor.Win.Controls.Dialog;

partial class xucPayment
  {
  System.ComponentModel.IContainer components = null;

  protected override void Dispose(bool disposing)
    {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
    }

  void InitializeComponent()
    {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xucPayment));
    layoutControl = new DevExpress.XtraLayout.LayoutControl();
    tsOverdue = new DevExpress.XtraEditors.ToggleSwitch();
    gridControl = new DevExpress.XtraGrid.GridControl();
    gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
    meNotes = new DevExpress.XtraEditors.MemoEdit();
    deTransactionDate = new DevExpress.XtraEditors.DateEdit();
    seAmount = new DevExpress.XtraEditors.SpinEdit();
    Root = new DevExpress.XtraLayout.LayoutControlGroup();
    lciTransactionDate = new DevExpress.XtraLayout.LayoutControlItem();
    lciNotes = new DevExpress.XtraLayout.LayoutControlItem();
    layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
    lciOverdue = new DevExpress.XtraLayout.LayoutControlItem();
    lciAmount = new DevExpress.XtraLayout.LayoutControlItem();
    ((System.ComponentModel.ISupportInitialize)layoutControl).BeginInit();
    layoutControl.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)tsOverdue.Properties).BeginInit();
    ((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
    ((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
    ((System.ComponentModel.ISupportInitialize)meNotes.Properties).BeginInit();
    ((System.ComponentModel.ISupportInitialize)deTransactionDate.Properties).BeginInit();
    ((System.ComponentModel.ISupportInitialize)deTransactionDate.Properties.CalendarTimeProperties).BeginInit();
    ((System.ComponentModel.ISupportInitialize)seAmount.Properties).BeginInit();
    ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
    ((System.ComponentModel.ISupportInitialize)lciTransactionDate).BeginInit();
    ((System.ComponentModel.ISupportInitialize)lciNotes).BeginInit();
    ((System.ComponentModel.ISupportInitialize)layoutControlItem1).BeginInit();
    ((System.ComponentModel.ISupportInitialize)lciOverdue).BeginInit();
    ((System.ComponentModel.ISupportInitialize)lciAmount).BeginInit();
    SuspendLayout();
    // 
    // layoutControl
    // 
    resources.ApplyResources(layoutControl, "layoutControl");
    layoutControl.Controls.Add(tsOverdue);
    layoutControl.Controls.Add(gridControl);
    layoutControl.Controls.Add(meNotes);
    layoutControl.Controls.Add(deTransactionDate);
    layoutControl.Controls.Add(seAmount);
    layoutControl.Name = "layoutControl";
    layoutControl.Root = Root;
    // 
    // tsOverdue
    // 
    resources.ApplyResources(tsOverdue, "tsOverdue");
    tsOverdue.Name = "tsOverdue";
    tsOverdue.Properties.GlyphVerticalAlignment = (DevExpress.Utils.VertAlignment)resources.GetObject("tsOverdue.Properties.GlyphVerticalAlignment");
    tsOverdue.Properties.OffText = resources.GetString("tsOverdue.Properties.OffText");
    tsOverdue.Properties.OnText = resources.GetString("tsOverdue.Properties.OnText");
    tsOverdue.StyleController = layoutControl;
    tsOverdue.Toggled += tsOverdue_Toggled;
    // 
    // gridControl
    // 
    resources.ApplyResources(gridControl, "gridControl");
    gridControl.EmbeddedNavigator.AccessibleDescription = resources.GetString("gridControl.EmbeddedNavigator.AccessibleDescription");
    gridControl.EmbeddedNavigator.AccessibleName = resources.GetString("gridControl.EmbeddedNavigator.AccessibleName");
    gridControl.EmbeddedNavigator.AllowHtmlTextInToolTip = (DevExpress.Utils.DefaultBoolean)resources.GetObject("gridControl.EmbeddedNavigator.AllowHtmlTextInToolTip");
    gridControl.EmbeddedNavigator.Anchor = (System.Windows.Forms.AnchorStyles)resources.GetObject("gridControl.EmbeddedNavigator.Anchor");
    gridControl.EmbeddedNavigator.AutoSize = (bool)resources.GetObject("gridControl.EmbeddedNavigator.AutoSize");
    gridControl.EmbeddedNavigator.BackgroundImage = (System.Drawing.Image)resources.GetObject("gridControl.EmbeddedNavigator.BackgroundImage");
    gridControl.EmbeddedNavigator.BackgroundImageLayout = (System.Windows.Forms.ImageLayout)resources.GetObject("gridControl.EmbeddedNavigator.BackgroundImageLayout");
    gridControl.EmbeddedNavigator.ImeMode = (System.Windows.Forms.ImeMode)resources.GetObject("gridControl.EmbeddedNavigator.ImeMode");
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
    // meNotes
    // 
    resources.ApplyResources(meNotes, "meNotes");
    meNotes.Name = "meNotes";
    meNotes.Properties.AdvancedModeOptions.Label = resources.GetString("meNotes.Properties.AdvancedModeOptions.Label");
    meNotes.StyleController = layoutControl;
    meNotes.Tag = "";
    // 
    // deTransactionDate
    // 
    resources.ApplyResources(deTransactionDate, "deTransactionDate");
    deTransactionDate.Name = "deTransactionDate";
    deTransactionDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("deTransactionDate.Properties.Buttons")) });
    deTransactionDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("deTransactionDate.Properties.CalendarTimeProperties.Buttons")) });
    deTransactionDate.StyleController = layoutControl;
    deTransactionDate.Tag = "";
    // 
    // seAmount
    // 
    resources.ApplyResources(seAmount, "seAmount");
    seAmount.Name = "seAmount";
    seAmount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("seAmount.Properties.Buttons")) });
    seAmount.StyleController = layoutControl;
    seAmount.Tag = "";
    seAmount.EditValueChanged += seAmount_EditValueChanged;
    // 
    // Root
    // 
    resources.ApplyResources(Root, "Root");
    Root.BackgroundImageOptions.ImageKey = resources.GetString("Root.BackgroundImageOptions.ImageKey");
    Root.CaptionImageOptions.ImageKey = resources.GetString("Root.CaptionImageOptions.ImageKey");
    Root.ContentImageOptions.ImageKey = resources.GetString("Root.ContentImageOptions.ImageKey");
    Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
    Root.GroupBordersVisible = false;
    Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciTransactionDate, lciNotes, layoutControlItem1, lciOverdue, lciAmount });
    Root.Name = "Root";
    Root.Size = new System.Drawing.Size(534, 333);
    Root.TextVisible = false;
    // 
    // lciTransactionDate
    // 
    resources.ApplyResources(lciTransactionDate, "lciTransactionDate");
    lciTransactionDate.Control = deTransactionDate;
    lciTransactionDate.ImageOptions.ImageKey = resources.GetString("lciTransactionDate.ImageOptions.ImageKey");
    lciTransactionDate.Location = new System.Drawing.Point(0, 0);
    lciTransactionDate.Name = "lciTransactionDate";
    lciTransactionDate.Size = new System.Drawing.Size(514, 24);
    lciTransactionDate.TextSize = new System.Drawing.Size(88, 13);
    // 
    // lciNotes
    // 
    resources.ApplyResources(lciNotes, "lciNotes");
    lciNotes.Control = meNotes;
    lciNotes.ImageOptions.ImageKey = resources.GetString("lciNotes.ImageOptions.ImageKey");
    lciNotes.Location = new System.Drawing.Point(0, 48);
    lciNotes.Name = "lciNotes";
    lciNotes.Size = new System.Drawing.Size(514, 119);
    lciNotes.TextSize = new System.Drawing.Size(88, 13);
    // 
    // layoutControlItem1
    // 
    resources.ApplyResources(layoutControlItem1, "layoutControlItem1");
    layoutControlItem1.Control = gridControl;
    layoutControlItem1.ImageOptions.ImageKey = resources.GetString("layoutControlItem1.ImageOptions.ImageKey");
    layoutControlItem1.Location = new System.Drawing.Point(0, 189);
    layoutControlItem1.Name = "layoutControlItem1";
    layoutControlItem1.Size = new System.Drawing.Size(514, 124);
    layoutControlItem1.TextVisible = false;
    // 
    // lciOverdue
    // 
    resources.ApplyResources(lciOverdue, "lciOverdue");
    lciOverdue.Control = tsOverdue;
    lciOverdue.ImageOptions.ImageKey = resources.GetString("lciOverdue.ImageOptions.ImageKey");
    lciOverdue.Location = new System.Drawing.Point(0, 167);
    lciOverdue.Name = "lciOverdue";
    lciOverdue.Size = new System.Drawing.Size(514, 22);
    lciOverdue.TextVisible = false;
    // 
    // lciAmount
    // 
    resources.ApplyResources(lciAmount, "lciAmount");
    lciAmount.Control = seAmount;
    lciAmount.ImageOptions.ImageKey = resources.GetString("lciAmount.ImageOptions.ImageKey");
    lciAmount.Location = new System.Drawing.Point(0, 24);
    lciAmount.Name = "lciAmount";
    lciAmount.Size = new System.Drawing.Size(514, 24);
    lciAmount.TextSize = new System.Drawing.Size(88, 13);
    // 
    // xucPayment
    // 
    resources.ApplyResources(this, "$this");
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    Controls.Add(layoutControl);
    Name = "xucPayment";
    ((System.ComponentModel.ISupportInitialize)layoutControl).EndInit();
    layoutControl.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)tsOverdue.Properties).EndInit();
    ((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
    ((System.ComponentModel.ISupportInitialize)gridView).EndInit();
    ((System.ComponentModel.ISupportInitialize)meNotes.Properties).EndInit();
    ((System.ComponentModel.ISupportInitialize)deTransactionDate.Properties.CalendarTimeProperties).EndInit();
    ((System.ComponentModel.ISupportInitialize)deTransactionDate.Properties).EndInit();
    ((System.ComponentModel.ISupportInitialize)seAmount.Properties).EndInit();
    ((System.ComponentModel.ISupportInitialize)Root).EndInit();
    ((System.ComponentModel.ISupportInitialize)lciTransactionDate).EndInit();
    ((System.ComponentModel.ISupportInitialize)lciNotes).EndInit();
    ((System.ComponentModel.ISupportInitialize)layoutControlItem1).EndInit();
    ((System.ComponentModel.ISupportInitialize)lciOverdue).EndInit();
    ((System.ComponentModel.ISupportInitialize)lciAmount).EndInit();
    ResumeLayout(false);
    }

  DevExpress.XtraLayout.LayoutControl layoutControl;
  DevExpress.XtraLayout.LayoutControlGroup Root;
  DevExpress.XtraEditors.SpinEdit seAmount;
  DevExpress.XtraLayout.LayoutControlItem lciAmount;
  DevExpress.XtraEditors.DateEdit deTransactionDate;
  DevExpress.XtraLayout.LayoutControlItem lciTransactionDate;
  DevExpress.XtraEditors.MemoEdit meNotes;
  DevExpress.XtraLayout.LayoutControlItem lciNotes;
  DevExpress.XtraGrid.GridControl gridControl;
  DevExpress.XtraGrid.Views.Grid.GridView gridView;
  DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
  DevExpress.XtraEditors.ToggleSwitch tsOverdue;
  DevExpress.XtraLayout.LayoutControlItem lciOverdue;
  }
