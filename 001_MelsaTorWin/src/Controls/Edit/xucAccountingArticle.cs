/*
 * Edit form for an accounting article, with editors for date, invoice number, descriptions,
 * article type, a hidden balance and a grid of lines. The constructor builds the designer layout
 * and then calls Initialize. For an automatic article it makes the header editors read-only,
 * freezes the lines grid and hides both save menu items. Save blocks the base save and shows a
 * warning when the article has a read-only reason or validation errors.
 */
namespace MelsaTor.Win.Controls.Edit;

using Framework.Win.Controls.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework;
using Framework.Enums;
using System.Collections.Generic;
using System.ComponentModel;
using MelsaTor.Core.Entities.Accounting;

public class xucAccountingArticle : EditUserControl {
    /// <summary>Required designer variable.</summary>
    private System.ComponentModel.IContainer components = null;
    private LayoutControlEx layoutControl;
    private LayoutControlGroup Root;
    private DateEdit deDate;
    private LayoutControlItem lciDate;
    private EmptySpaceItem emptySpaceItem1;
    private TextEdit teInvoiceNo;
    private LayoutControlItem lciInvoiceNo;
    private TextEdit tePurchaseDescription;
    private TextEdit teDescription;
    private LayoutControlItem lciDescription;
    private LayoutControlItem lciPurchaseDescription;
    private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit lueAccountingArticleType;
    private LayoutControlItem lciAccountingArticleType;
    private SpinEdit seBalance;
    private LayoutControlItem lciBalance;
    private Framework.Win.Controls.Editor.CollectionEditUserControl ceLines;
    private LayoutControlItem lciLines;
    /// <summary>
    /// Null when the loaded object is missing or is not an AccountingArticle.
    /// </summary>
    private AccountingArticle Article => LoadedObject as AccountingArticle;

    /// <summary>
    /// A null article gives null != true, so the menu items still show; only an article marked
    /// automatic hides them.
    /// </summary>
    public override bool ShowSaveMenuItem => Article?.IsAutomatic != true;
    public override bool ShowSaveAndNewMenuItem => Article?.IsAutomatic != true;

    public xucAccountingArticle(AccountingArticle accountingArticle) : base(accountingArticle) {
        InitializeComponent();
        Initialize();
        // The caption comes from the entity's metadata for Lines, so it matches the caption used
        // elsewhere for that property.
        lciLines.Text = typeof(AccountingArticle).GetDBItemPropertyCaption(nameof(AccountingArticle.Lines)) + ":";
        if (accountingArticle.IsAutomatic) {
            // Overrides the designer's Insert mode, so no lines can be added to an automatic
            // article.
            ceLines.Mode = CollectionEditMode.None;
            // automatic entries cannot be edited
            foreach (DevExpress.XtraEditors.BaseEdit control in new DevExpress.XtraEditors.BaseEdit[] { deDate, teInvoiceNo, teDescription, tePurchaseDescription, lueAccountingArticleType }) {
                control.Properties.ReadOnly = true;
            }
        }
    }

    public override bool Save() {
        var article = Article;
        if (article == null) {
            return base.Save();
        }
        var messages = new List<string>();
        // A read-only reason takes precedence: GetErrors is only consulted when there is no such
        // reason.
        if (!string.IsNullOrEmpty(article.ReadOnlyReason)) {
            messages.Add(article.ReadOnlyReason);
        } else {
            messages.AddRange(article.GetErrors());
        }
        if (messages.Count > 0) {
            // The wait form is closed first so the warning box is not hidden behind it.
            Framework.Win.Functions.CloseWaitForm();
            DevExpress.XtraEditors.XtraMessageBox.Show(string.Join(System.Environment.NewLine, messages),
                 Framework.Localization.Generic.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            // Returning false skips base.Save entirely, so nothing is persisted while any message
            // remains.
            return false;
        }
        return base.Save();
    }

    /// <summary>Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Each editor's Tag holds the name of an AccountingArticle member, such as "Lines" for
    /// ceLines. The balance row is laid out but set to never be visible.
    /// </summary>
    private void InitializeComponent()
    {
        layoutControl = new LayoutControlEx();
        seBalance = new SpinEdit();
        lueAccountingArticleType = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
        tePurchaseDescription = new TextEdit();
        teDescription = new TextEdit();
        teInvoiceNo = new TextEdit();
        deDate = new DateEdit();
        Root = new LayoutControlGroup();
        lciDate = new LayoutControlItem();
        emptySpaceItem1 = new EmptySpaceItem();
        lciInvoiceNo = new LayoutControlItem();
        lciDescription = new LayoutControlItem();
        lciPurchaseDescription = new LayoutControlItem();
        lciAccountingArticleType = new LayoutControlItem();
        lciBalance = new LayoutControlItem();
        ceLines = new Framework.Win.Controls.Editor.CollectionEditUserControl();
        lciLines = new LayoutControlItem();
        ((System.ComponentModel.ISupportInitialize)layoutControl).BeginInit();
        layoutControl.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)seBalance.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lueAccountingArticleType.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)tePurchaseDescription.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)teDescription.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)teInvoiceNo.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)deDate.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)deDate.Properties.CalendarTimeProperties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciDate).BeginInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciInvoiceNo).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciDescription).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciPurchaseDescription).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciAccountingArticleType).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciBalance).BeginInit();
        ((System.ComponentModel.ISupportInitialize)lciLines).BeginInit();
        SuspendLayout();
        // 
        // layoutControl
        // 
        layoutControl.Controls.Add(ceLines);
        layoutControl.Controls.Add(seBalance);
        layoutControl.Controls.Add(lueAccountingArticleType);
        layoutControl.Controls.Add(tePurchaseDescription);
        layoutControl.Controls.Add(teDescription);
        layoutControl.Controls.Add(teInvoiceNo);
        layoutControl.Controls.Add(deDate);
        layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
        layoutControl.Location = new System.Drawing.Point(0, 0);
        layoutControl.Name = "layoutControl";
        layoutControl.Root = Root;
        layoutControl.Size = new System.Drawing.Size(523, 541);
        layoutControl.TabIndex = 0;
        layoutControl.Text = "layoutControl1";
        // 
        // seBalance
        // 
        seBalance.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
        seBalance.Location = new System.Drawing.Point(148, 186);
        seBalance.Name = "seBalance";
        seBalance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        seBalance.Size = new System.Drawing.Size(359, 28);
        seBalance.StyleController = layoutControl;
        seBalance.TabIndex = 9;
        seBalance.Tag = "Balance";
        // 
        // lueAccountingArticleType
        // 
        lueAccountingArticleType.Location = new System.Drawing.Point(148, 152);
        lueAccountingArticleType.Name = "lueAccountingArticleType";
        lueAccountingArticleType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        lueAccountingArticleType.Properties.NullText = "";
        lueAccountingArticleType.Size = new System.Drawing.Size(359, 28);
        lueAccountingArticleType.StyleController = layoutControl;
        lueAccountingArticleType.TabIndex = 8;
        lueAccountingArticleType.Tag = "AccountingArticleTypeId";
        // 
        // tePurchaseDescription
        // 
        tePurchaseDescription.Location = new System.Drawing.Point(148, 118);
        tePurchaseDescription.Name = "tePurchaseDescription";
        tePurchaseDescription.Size = new System.Drawing.Size(359, 28);
        tePurchaseDescription.StyleController = layoutControl;
        tePurchaseDescription.TabIndex = 7;
        tePurchaseDescription.Tag = "PurchaseDescription";
        // 
        // teDescription
        // 
        teDescription.Location = new System.Drawing.Point(148, 84);
        teDescription.Name = "teDescription";
        teDescription.Size = new System.Drawing.Size(359, 28);
        teDescription.StyleController = layoutControl;
        teDescription.TabIndex = 6;
        teDescription.Tag = "Description";
        // 
        // teInvoiceNo
        // 
        teInvoiceNo.Location = new System.Drawing.Point(148, 50);
        teInvoiceNo.Name = "teInvoiceNo";
        teInvoiceNo.Size = new System.Drawing.Size(359, 28);
        teInvoiceNo.StyleController = layoutControl;
        teInvoiceNo.TabIndex = 5;
        teInvoiceNo.Tag = "InvoiceNo";
        // 
        // deDate
        // 
        deDate.EditValue = null;
        deDate.Location = new System.Drawing.Point(148, 16);
        deDate.Name = "deDate";
        deDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        deDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
        deDate.Size = new System.Drawing.Size(359, 28);
        deDate.StyleController = layoutControl;
        deDate.TabIndex = 4;
        deDate.Tag = "Date";
        // 
        // Root
        // 
        Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
        Root.GroupBordersVisible = false;
        Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciDate, emptySpaceItem1, lciInvoiceNo, lciDescription, lciPurchaseDescription, lciAccountingArticleType, lciBalance, lciLines });
        Root.Name = "Root";
        Root.Size = new System.Drawing.Size(523, 541);
        Root.TextVisible = false;
        // 
        // lciDate
        // 
        lciDate.Control = deDate;
        lciDate.Location = new System.Drawing.Point(0, 0);
        lciDate.Name = "lciDate";
        lciDate.Size = new System.Drawing.Size(497, 34);
        lciDate.TextSize = new System.Drawing.Size(116, 13);
        // 
        // emptySpaceItem1
        // 
        emptySpaceItem1.Location = new System.Drawing.Point(0, 504);
        emptySpaceItem1.Name = "emptySpaceItem1";
        emptySpaceItem1.Size = new System.Drawing.Size(497, 11);
        // 
        // lciInvoiceNo
        // 
        lciInvoiceNo.Control = teInvoiceNo;
        lciInvoiceNo.Location = new System.Drawing.Point(0, 34);
        lciInvoiceNo.Name = "lciInvoiceNo";
        lciInvoiceNo.Size = new System.Drawing.Size(497, 34);
        lciInvoiceNo.TextSize = new System.Drawing.Size(116, 13);
        // 
        // lciDescription
        // 
        lciDescription.Control = teDescription;
        lciDescription.Location = new System.Drawing.Point(0, 68);
        lciDescription.Name = "lciDescription";
        lciDescription.Size = new System.Drawing.Size(497, 34);
        lciDescription.TextSize = new System.Drawing.Size(116, 13);
        // 
        // lciPurchaseDescription
        // 
        lciPurchaseDescription.Control = tePurchaseDescription;
        lciPurchaseDescription.Location = new System.Drawing.Point(0, 102);
        lciPurchaseDescription.Name = "lciPurchaseDescription";
        lciPurchaseDescription.Size = new System.Drawing.Size(497, 34);
        lciPurchaseDescription.TextSize = new System.Drawing.Size(116, 13);
        // 
        // lciAccountingArticleType
        // 
        lciAccountingArticleType.Control = lueAccountingArticleType;
        lciAccountingArticleType.Location = new System.Drawing.Point(0, 136);
        lciAccountingArticleType.Name = "lciAccountingArticleType";
        lciAccountingArticleType.Size = new System.Drawing.Size(497, 34);
        lciAccountingArticleType.TextSize = new System.Drawing.Size(116, 13);
        // 
        // lciBalance
        // 
        lciBalance.Control = seBalance;
        lciBalance.Location = new System.Drawing.Point(0, 170);
        lciBalance.Name = "lciBalance";
        lciBalance.Size = new System.Drawing.Size(497, 34);
        lciBalance.TextSize = new System.Drawing.Size(116, 13);
        lciBalance.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        // 
        // ceLines
        // 
        ceLines.DataSource = null;
        ceLines.Location = new System.Drawing.Point(12, 216);
        ceLines.Mode = CollectionEditMode.Insert;
        ceLines.Name = "ceLines";
        ceLines.ParentItem = null;
        ceLines.SelectCriteria = null;
        ceLines.Size = new System.Drawing.Size(493, 290);
        ceLines.TabIndex = 10;
        ceLines.Tag = "Lines";
        // 
        // lciLines
        // 
        lciLines.Control = ceLines;
        lciLines.Location = new System.Drawing.Point(0, 204);
        lciLines.Name = "lciLines";
        lciLines.Size = new System.Drawing.Size(497, 300);
        lciLines.TextLocation = DevExpress.Utils.Locations.Top;
        lciLines.TextSize = new System.Drawing.Size(116, 13);
        // 
        // xucAccountingArticle
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(layoutControl);
        Name = "xucAccountingArticle";
        Size = new System.Drawing.Size(523, 541);
        ((System.ComponentModel.ISupportInitialize)layoutControl).EndInit();
        layoutControl.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)seBalance.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)lueAccountingArticleType.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)tePurchaseDescription.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)teDescription.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)teInvoiceNo.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)deDate.Properties.CalendarTimeProperties).EndInit();
        ((System.ComponentModel.ISupportInitialize)deDate.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)Root).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciDate).EndInit();
        ((System.ComponentModel.ISupportInitialize)emptySpaceItem1).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciInvoiceNo).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciDescription).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciPurchaseDescription).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciAccountingArticleType).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciBalance).EndInit();
        ((System.ComponentModel.ISupportInitialize)lciLines).EndInit();
        ResumeLayout(false);
    }
}
