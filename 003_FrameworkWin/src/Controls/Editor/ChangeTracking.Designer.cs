namespace Framework.Win.Controls.Editor;

partial class ChangeTracking
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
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
        this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
        this.tsEnabled = new DevExpress.XtraEditors.ToggleSwitch();
        this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
        this.lciEnabled = new DevExpress.XtraLayout.LayoutControlItem();
        this.tsAutoCleanUp = new DevExpress.XtraEditors.ToggleSwitch();
        this.lciAutoCleanUp = new DevExpress.XtraLayout.LayoutControlItem();
        this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
        this.seRetentionDays = new DevExpress.XtraEditors.SpinEdit();
        this.lciRetentionDays = new DevExpress.XtraLayout.LayoutControlItem();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
        this.layoutControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.tsEnabled.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tsAutoCleanUp.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciAutoCleanUp)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.seRetentionDays.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciRetentionDays)).BeginInit();
        this.SuspendLayout();
        // 
        // layoutControl1
        // 
        this.layoutControl1.Controls.Add(this.seRetentionDays);
        this.layoutControl1.Controls.Add(this.tsAutoCleanUp);
        this.layoutControl1.Controls.Add(this.tsEnabled);
        this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.layoutControl1.Location = new System.Drawing.Point(0, 0);
        this.layoutControl1.Name = "layoutControl1";
        this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(596, 351, 650, 400);
        this.layoutControl1.Root = this.Root;
        this.layoutControl1.Size = new System.Drawing.Size(190, 94);
        this.layoutControl1.TabIndex = 0;
        this.layoutControl1.Text = "layoutControl1";
        // 
        // tsEnabled
        // 
        this.tsEnabled.Location = new System.Drawing.Point(97, 12);
        this.tsEnabled.Name = "tsEnabled";
        this.tsEnabled.Properties.OffText = "Όχι";
        this.tsEnabled.Properties.OnText = "Ναι";
        this.tsEnabled.Properties.ShowText = false;
        this.tsEnabled.Size = new System.Drawing.Size(81, 18);
        this.tsEnabled.StyleController = this.layoutControl1;
        this.tsEnabled.TabIndex = 4;
        // 
        // Root
        // 
        this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        this.Root.GroupBordersVisible = false;
        this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.lciEnabled,
        this.lciAutoCleanUp,
        this.simpleSeparator1,
        this.lciRetentionDays});
        this.Root.Name = "Root";
        this.Root.Size = new System.Drawing.Size(190, 94);
        this.Root.TextVisible = false;
        // 
        // lciEnabled
        // 
        this.lciEnabled.Control = this.tsEnabled;
        this.lciEnabled.Location = new System.Drawing.Point(0, 0);
        this.lciEnabled.Name = "lciEnabled";
        this.lciEnabled.Size = new System.Drawing.Size(170, 22);
        this.lciEnabled.Text = "Ενεργή";
        this.lciEnabled.TextSize = new System.Drawing.Size(73, 13);
        // 
        // tsAutoCleanUp
        // 
        this.tsAutoCleanUp.Location = new System.Drawing.Point(97, 35);
        this.tsAutoCleanUp.Name = "tsAutoCleanUp";
        this.tsAutoCleanUp.Properties.OffText = "Όχι";
        this.tsAutoCleanUp.Properties.OnText = "Ναι";
        this.tsAutoCleanUp.Properties.ShowText = false;
        this.tsAutoCleanUp.Size = new System.Drawing.Size(81, 18);
        this.tsAutoCleanUp.StyleController = this.layoutControl1;
        this.tsAutoCleanUp.TabIndex = 5;
        // 
        // lciAutoCleanUp
        // 
        this.lciAutoCleanUp.Control = this.tsAutoCleanUp;
        this.lciAutoCleanUp.Location = new System.Drawing.Point(0, 23);
        this.lciAutoCleanUp.Name = "lciAutoCleanUp";
        this.lciAutoCleanUp.Size = new System.Drawing.Size(170, 22);
        this.lciAutoCleanUp.Text = "Αυτόματος καθαρισμός";
        this.lciAutoCleanUp.TextSize = new System.Drawing.Size(73, 13);
        // 
        // simpleSeparator1
        // 
        this.simpleSeparator1.Location = new System.Drawing.Point(0, 22);
        this.simpleSeparator1.Name = "simpleSeparator1";
        this.simpleSeparator1.Size = new System.Drawing.Size(170, 1);
        // 
        // seRetentionDays
        // 
        this.seRetentionDays.EditValue = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.seRetentionDays.Location = new System.Drawing.Point(97, 57);
        this.seRetentionDays.Name = "seRetentionDays";
        this.seRetentionDays.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.seRetentionDays.Properties.MaxValue = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.seRetentionDays.Properties.MinValue = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.seRetentionDays.Size = new System.Drawing.Size(81, 20);
        this.seRetentionDays.StyleController = this.layoutControl1;
        this.seRetentionDays.TabIndex = 1;
        // 
        // lciRetentionDays
        // 
        this.lciRetentionDays.Control = this.seRetentionDays;
        this.lciRetentionDays.Location = new System.Drawing.Point(0, 45);
        this.lciRetentionDays.Name = "lciRetentionDays";
        this.lciRetentionDays.Size = new System.Drawing.Size(170, 29);
        this.lciRetentionDays.Text = "Ημέρες διατήρησης";
        this.lciRetentionDays.TextSize = new System.Drawing.Size(73, 13);
        // 
        // ChangeTracking
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.layoutControl1);
        this.Name = "xucChangeTrackingInfo";
        this.Size = new System.Drawing.Size(190, 94);
        ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
        this.layoutControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.tsEnabled.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciEnabled)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tsAutoCleanUp.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciAutoCleanUp)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.seRetentionDays.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lciRetentionDays)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraLayout.LayoutControl layoutControl1;
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private DevExpress.XtraEditors.ToggleSwitch tsEnabled;
    private DevExpress.XtraLayout.LayoutControlItem lciEnabled;
    private DevExpress.XtraEditors.ToggleSwitch tsAutoCleanUp;
    private DevExpress.XtraLayout.LayoutControlItem lciAutoCleanUp;
    private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
    private DevExpress.XtraEditors.SpinEdit seRetentionDays;
    private DevExpress.XtraLayout.LayoutControlItem lciRetentionDays;
}
