/*
 * Provides the edit form for a single Registry record, built on EditUserControl. The constructor
 * creates the layout and editors, then runs the base Initialize. Next it ties the inbound-only and
 * outbound-only rows to flags on the Registry, and it configures the related-registries picker
 * last. The toolbar gets Reply and Request buttons only for a saved inbound record. When a reply
 * is saved, the reply's links are merged into the record's related list and the grid is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Win.Controls.Menus;
using DevExpress.XtraLayout;
using Framework.Functions;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit
{
    public class xucRegistry : EditUserControl
    {
        private System.ComponentModel.IContainer components;
        private Framework.Win.Controls.Base.LayoutControlEx layoutControl1;
        private LayoutControlGroup Root;
        private DevExpress.XtraEditors.DateEdit deDate;
        private LayoutControlItem lciDate;
        private DevExpress.XtraEditors.TextEdit teSubject;
        private LayoutControlItem lciSubject;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRegistryHandlingTypeId;
        private DevExpress.XtraGrid.Views.Grid.GridView searchLookUpEdit1View;
        private LayoutControlItem lciRegistryHandlingTypeId;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRegistryDocumentTypeId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private LayoutControlItem lciRegistryDocumentTypeId;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRegistryRequirementTypeId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private LayoutControlItem lciRegistryRequirementTypeId;
        private DevExpress.XtraEditors.DateEdit deProcessDateDue;
        private LayoutControlItem lciProcessDateDue;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRegistryStatusId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private LayoutControlItem lciRegistryStatusId;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRegistryFolderId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private LayoutControlItem lciRegistryFolderId;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRegistryPhysicalFolderId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView5;
        private LayoutControlItem lciRegistryPhysicalFolderId;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueSenderTransactorId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView6;
        private LayoutControlItem lciSenderTransactorId;
        private DevExpress.XtraEditors.TextEdit teSenderRegCode;
        private LayoutControlItem lciSenderRegCode;
        private DevExpress.XtraEditors.DateEdit deSenderDate;
        private LayoutControlItem lciSenderDate;
        private Framework.Win.Controls.Editor.AdvancedSearchLookupEdit slueRecipientTransactorId;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView7;
        private LayoutControlItem lciRecipientTransactorId;
        private DevExpress.XtraEditors.MemoEdit meNotes;
        private LayoutControlItem lciNotes;
        private DevExpress.XtraEditors.TextEdit teRegCode;
        private LayoutControlItem lciRegCode;
        private Framework.Win.Controls.Editor.CollectionEditUserControl ceRelated;
        private LayoutControlItem lciRelated;
        private Framework.Win.Controls.Editor.EnumComboBoxEdit ecmbRegistryType;
        private LayoutControlItem lciRegistryType;

        /// <summary>
        /// The cast gives null when LoadedObject is not a Registry, and every method below
        /// dereferences this without a check.
        /// </summary>
        public Registry Registry => LoadedObject as Registry;

        /// <summary>
        /// InitializeComponent must run first, because the later calls use the layout items and
        /// ceRelated that it creates.
        /// </summary>
        public xucRegistry(Registry registry) : base(registry)
        {
            InitializeComponent();
            Initialize();
            InitializeVisibility();
            InitializeRelated();
        }

        /// <summary>
        /// Each row is visible while its bound flag is true, and OnPropertyChanged keeps it current
        /// as the Registry raises changes. The sender fields, requirement type, due date and status
        /// follow IsInbound; only the recipient row follows IsOutbound.
        /// </summary>
        private void InitializeVisibility()
        {
            lciSenderTransactorId.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsInbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lciSenderDate.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsInbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lciSenderRegCode.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsInbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lciRecipientTransactorId.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsOutbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lciRegistryRequirementTypeId.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsInbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lciProcessDateDue.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsInbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            lciRegistryStatusId.DataBindings.Add(new LayoutItemVisibilityBinding("Visibility", Registry, "IsInbound", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
        }

        public override List<BarItem> GetExtraToolbarButtons()
        {
            var buttons = base.GetExtraToolbarButtons();

            // An outbound or unsaved record gets the base buttons unchanged. This matters because
            // both actions below pass Registry.RegistryId to the menu helpers.
            if (!Registry.IsInbound || Registry.IsNew(null))
                return buttons;

            var btnReply = new BarButtonItem();
            btnReply.Caption = Localization.Generic.RegistryReply;
            btnReply.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_Send.svg");
            btnReply.ItemClick += (s, e) =>
            {
                // ShowReplySaved is passed as the callback, so the related grid is refreshed after
                // a reply.
                GridMenus.OpenRegistryReply(Registry.RegistryId, ShowReplySaved);
            };
            buttons.Add(btnReply);

            var btnRegisterRequest = new BarButtonItem();
            btnRegisterRequest.Caption = Localization.Generic.RegistryRequest;
            btnRegisterRequest.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(GridMenus.RegistryRequestImage);
            btnRegisterRequest.ItemClick += (s, e) =>
            {
                // A null callback is passed here, so opening a request leaves this form's related
                // grid untouched.
                GridMenus.OpenRegistryRequest(Registry.RegistryId, null);
            };
            buttons.Add(btnRegisterRequest);

            return buttons;
        }

        /// <summary>
        /// RelatedLinks is reloaded, and each non-null RegistryId not already in RelatedRegistry is
        /// added. For example, links {5, null, 7} with related {5} add only 7. Null ids and
        /// duplicates are both skipped.
        /// </summary>
        private void ShowReplySaved()
        {
            Registry.RelatedLinks.Reload();

            foreach (var link in Registry.RelatedLinks.Select(link => link.RegistryId))
            {
                if (link != null && !Registry.RelatedRegistry.Contains(link))
                {
                    Registry.RelatedRegistry.Add(link);
                }
            }

            // The grid is refreshed explicitly, since entries were added to the collection
            // directly rather than through the editor.
            ceRelated.GridView.RefreshData();
        }

        private void InitializeRelated()
        {
            RegistryLists.ShowEssentialColumns(ceRelated);
            // This criterion keeps the record from being offered as related to itself.
            ceRelated.SelectCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("RegistryId <> ?", Registry.RegistryId);
            ceRelated.ItemAdded += (s, e) =>
            {
                if (e.Item is Registry related)
                {
                    // If Relate returns false, the item the editor already added is taken back out
                    // of its data source, and the grid is redrawn so the list matches the entity.
                    if (!Registry.Relate(related))
                    {
                        (ceRelated.DataSource as System.Collections.IList)?.Remove(related);
                        ceRelated.GridView.RefreshData();
                    }
                }
            };
            ceRelated.ItemRemoved += (s, e) =>
            {
                if (e.Item is Registry registry)
                {
                    // Unrelate's result is not checked, so the grid row is removed whatever the
                    // entity reports.
                    Registry.Unrelate(registry);
                }
            };
        }

        /// <summary>
        /// The designer container is disposed only on an explicit dispose, before the base class
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout on a 915 by 549 area, with rows 24 pixels tall. Left-column items start
        /// at x 0 with width 447, right-column items start at 447 with width 448, and full-width
        /// items are 895. Each editor's Tag holds a Registry property name such as "Subject". The
        /// BeginInit/EndInit pairs around the setup hold back layout until every property is
        /// assigned.
        /// </summary>
        private void InitializeComponent()
        {
            layoutControl1 = new LayoutControlEx();
            ceRelated = new Framework.Win.Controls.Editor.CollectionEditUserControl();
            teRegCode = new DevExpress.XtraEditors.TextEdit();
            meNotes = new DevExpress.XtraEditors.MemoEdit();
            slueRecipientTransactorId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView7 = new DevExpress.XtraGrid.Views.Grid.GridView();
            deSenderDate = new DevExpress.XtraEditors.DateEdit();
            teSenderRegCode = new DevExpress.XtraEditors.TextEdit();
            slueSenderTransactorId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView6 = new DevExpress.XtraGrid.Views.Grid.GridView();
            slueRegistryPhysicalFolderId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView5 = new DevExpress.XtraGrid.Views.Grid.GridView();
            slueRegistryFolderId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            slueRegistryStatusId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            deProcessDateDue = new DevExpress.XtraEditors.DateEdit();
            slueRegistryRequirementTypeId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            slueRegistryDocumentTypeId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            slueRegistryHandlingTypeId = new Framework.Win.Controls.Editor.AdvancedSearchLookupEdit();
            searchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
            teSubject = new DevExpress.XtraEditors.TextEdit();
            deDate = new DevExpress.XtraEditors.DateEdit();
            Root = new LayoutControlGroup();
            lciSubject = new LayoutControlItem();
            lciRegistryRequirementTypeId = new LayoutControlItem();
            lciRegistryStatusId = new LayoutControlItem();
            lciRegistryFolderId = new LayoutControlItem();
            lciNotes = new LayoutControlItem();
            lciProcessDateDue = new LayoutControlItem();
            lciRegistryPhysicalFolderId = new LayoutControlItem();
            lciRegCode = new LayoutControlItem();
            lciDate = new LayoutControlItem();
            lciRegistryHandlingTypeId = new LayoutControlItem();
            lciRegistryDocumentTypeId = new LayoutControlItem();
            lciSenderTransactorId = new LayoutControlItem();
            lciSenderRegCode = new LayoutControlItem();
            lciSenderDate = new LayoutControlItem();
            lciRecipientTransactorId = new LayoutControlItem();
            lciRelated = new LayoutControlItem();
            ecmbRegistryType = new Framework.Win.Controls.Editor.EnumComboBoxEdit();
            lciRegistryType = new LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)meNotes.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRecipientTransactorId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deSenderDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deSenderDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teSenderRegCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueSenderTransactorId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryPhysicalFolderId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryFolderId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryStatusId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deProcessDateDue.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deProcessDateDue.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryRequirementTypeId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryDocumentTypeId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryHandlingTypeId.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teSubject.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties.CalendarTimeProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Root).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSubject).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryRequirementTypeId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryStatusId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryFolderId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciNotes).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciProcessDateDue).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryPhysicalFolderId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryHandlingTypeId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryDocumentTypeId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSenderTransactorId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSenderRegCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciSenderDate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRecipientTransactorId).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRelated).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ecmbRegistryType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryType).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(ecmbRegistryType);
            layoutControl1.Controls.Add(ceRelated);
            layoutControl1.Controls.Add(teRegCode);
            layoutControl1.Controls.Add(meNotes);
            layoutControl1.Controls.Add(slueRecipientTransactorId);
            layoutControl1.Controls.Add(deSenderDate);
            layoutControl1.Controls.Add(teSenderRegCode);
            layoutControl1.Controls.Add(slueSenderTransactorId);
            layoutControl1.Controls.Add(slueRegistryPhysicalFolderId);
            layoutControl1.Controls.Add(slueRegistryFolderId);
            layoutControl1.Controls.Add(slueRegistryStatusId);
            layoutControl1.Controls.Add(deProcessDateDue);
            layoutControl1.Controls.Add(slueRegistryRequirementTypeId);
            layoutControl1.Controls.Add(slueRegistryDocumentTypeId);
            layoutControl1.Controls.Add(slueRegistryHandlingTypeId);
            layoutControl1.Controls.Add(teSubject);
            layoutControl1.Controls.Add(deDate);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(915, 549);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // ceRelated
            // 
            ceRelated.DataSource = null;
            ceRelated.Location = new System.Drawing.Point(168, 252);
            ceRelated.Mode = Framework.Enums.CollectionEditMode.Select;
            ceRelated.Name = "ceRelated";
            ceRelated.ParentItem = null;
            ceRelated.SelectCriteria = null;
            ceRelated.Size = new System.Drawing.Size(735, 205);
            ceRelated.TabIndex = 19;
            ceRelated.Tag = "RelatedRegistry";
            // 
            // teRegCode
            // 
            teRegCode.Location = new System.Drawing.Point(168, 36);
            teRegCode.Name = "teRegCode";
            teRegCode.Size = new System.Drawing.Size(287, 20);
            teRegCode.StyleController = layoutControl1;
            teRegCode.TabIndex = 18;
            teRegCode.Tag = "RegCode";
            // 
            // meNotes
            // 
            meNotes.Location = new System.Drawing.Point(168, 461);
            meNotes.Name = "meNotes";
            meNotes.Size = new System.Drawing.Size(735, 76);
            meNotes.StyleController = layoutControl1;
            meNotes.TabIndex = 17;
            meNotes.Tag = "Notes";
            // 
            // slueRecipientTransactorId
            // 
            slueRecipientTransactorId.Filter = null;
            slueRecipientTransactorId.Location = new System.Drawing.Point(168, 132);
            slueRecipientTransactorId.Name = "slueRecipientTransactorId";
            slueRecipientTransactorId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRecipientTransactorId.Properties.PopupView = gridView7;
            slueRecipientTransactorId.Size = new System.Drawing.Size(735, 20);
            slueRecipientTransactorId.StyleController = layoutControl1;
            slueRecipientTransactorId.TabIndex = 16;
            slueRecipientTransactorId.Tag = "RecipientTransactorId";
            // 
            // gridView7
            // 
            gridView7.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView7.Name = "gridView7";
            gridView7.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView7.OptionsView.ShowGroupPanel = false;
            // 
            // deSenderDate
            // 
            deSenderDate.EditValue = null;
            deSenderDate.Location = new System.Drawing.Point(615, 108);
            deSenderDate.Name = "deSenderDate";
            deSenderDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deSenderDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deSenderDate.Size = new System.Drawing.Size(288, 20);
            deSenderDate.StyleController = layoutControl1;
            deSenderDate.TabIndex = 15;
            deSenderDate.Tag = "SenderDate";
            // 
            // teSenderRegCode
            // 
            teSenderRegCode.Location = new System.Drawing.Point(168, 108);
            teSenderRegCode.Name = "teSenderRegCode";
            teSenderRegCode.Size = new System.Drawing.Size(287, 20);
            teSenderRegCode.StyleController = layoutControl1;
            teSenderRegCode.TabIndex = 14;
            teSenderRegCode.Tag = "SenderRegCode";
            // 
            // slueSenderTransactorId
            // 
            slueSenderTransactorId.Filter = null;
            slueSenderTransactorId.Location = new System.Drawing.Point(168, 84);
            slueSenderTransactorId.Name = "slueSenderTransactorId";
            slueSenderTransactorId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueSenderTransactorId.Properties.PopupView = gridView6;
            slueSenderTransactorId.Size = new System.Drawing.Size(735, 20);
            slueSenderTransactorId.StyleController = layoutControl1;
            slueSenderTransactorId.TabIndex = 13;
            slueSenderTransactorId.Tag = "SenderTransactorId";
            // 
            // gridView6
            // 
            gridView6.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView6.Name = "gridView6";
            gridView6.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView6.OptionsView.ShowGroupPanel = false;
            // 
            // slueRegistryPhysicalFolderId
            // 
            slueRegistryPhysicalFolderId.Filter = null;
            slueRegistryPhysicalFolderId.Location = new System.Drawing.Point(615, 204);
            slueRegistryPhysicalFolderId.Name = "slueRegistryPhysicalFolderId";
            slueRegistryPhysicalFolderId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRegistryPhysicalFolderId.Properties.PopupView = gridView5;
            slueRegistryPhysicalFolderId.Size = new System.Drawing.Size(288, 20);
            slueRegistryPhysicalFolderId.StyleController = layoutControl1;
            slueRegistryPhysicalFolderId.TabIndex = 12;
            slueRegistryPhysicalFolderId.Tag = "RegistryPhysicalFolderId";
            // 
            // gridView5
            // 
            gridView5.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView5.Name = "gridView5";
            gridView5.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView5.OptionsView.ShowGroupPanel = false;
            // 
            // slueRegistryFolderId
            // 
            slueRegistryFolderId.Filter = null;
            slueRegistryFolderId.Location = new System.Drawing.Point(168, 204);
            slueRegistryFolderId.Name = "slueRegistryFolderId";
            slueRegistryFolderId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRegistryFolderId.Properties.PopupView = gridView4;
            slueRegistryFolderId.Size = new System.Drawing.Size(287, 20);
            slueRegistryFolderId.StyleController = layoutControl1;
            slueRegistryFolderId.TabIndex = 11;
            slueRegistryFolderId.Tag = "RegistryFolderId";
            // 
            // gridView4
            // 
            gridView4.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView4.Name = "gridView4";
            gridView4.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView4.OptionsView.ShowGroupPanel = false;
            // 
            // slueRegistryStatusId
            // 
            slueRegistryStatusId.Filter = null;
            slueRegistryStatusId.Location = new System.Drawing.Point(168, 180);
            slueRegistryStatusId.Name = "slueRegistryStatusId";
            slueRegistryStatusId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRegistryStatusId.Properties.PopupView = gridView3;
            slueRegistryStatusId.Size = new System.Drawing.Size(735, 20);
            slueRegistryStatusId.StyleController = layoutControl1;
            slueRegistryStatusId.TabIndex = 10;
            slueRegistryStatusId.Tag = "RegistryStatusId";
            // 
            // gridView3
            // 
            gridView3.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView3.Name = "gridView3";
            gridView3.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView3.OptionsView.ShowGroupPanel = false;
            // 
            // deProcessDateDue
            // 
            deProcessDateDue.EditValue = null;
            deProcessDateDue.Location = new System.Drawing.Point(615, 156);
            deProcessDateDue.Name = "deProcessDateDue";
            deProcessDateDue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deProcessDateDue.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deProcessDateDue.Size = new System.Drawing.Size(288, 20);
            deProcessDateDue.StyleController = layoutControl1;
            deProcessDateDue.TabIndex = 9;
            deProcessDateDue.Tag = "ProcessDateDue";
            // 
            // slueRegistryRequirementTypeId
            // 
            slueRegistryRequirementTypeId.Filter = null;
            slueRegistryRequirementTypeId.Location = new System.Drawing.Point(168, 156);
            slueRegistryRequirementTypeId.Name = "slueRegistryRequirementTypeId";
            slueRegistryRequirementTypeId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRegistryRequirementTypeId.Properties.PopupView = gridView2;
            slueRegistryRequirementTypeId.Size = new System.Drawing.Size(287, 20);
            slueRegistryRequirementTypeId.StyleController = layoutControl1;
            slueRegistryRequirementTypeId.TabIndex = 8;
            slueRegistryRequirementTypeId.Tag = "RegistryRequirementTypeId";
            // 
            // gridView2
            // 
            gridView2.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView2.Name = "gridView2";
            gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView2.OptionsView.ShowGroupPanel = false;
            // 
            // slueRegistryDocumentTypeId
            // 
            slueRegistryDocumentTypeId.Filter = null;
            slueRegistryDocumentTypeId.Location = new System.Drawing.Point(615, 228);
            slueRegistryDocumentTypeId.Name = "slueRegistryDocumentTypeId";
            slueRegistryDocumentTypeId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRegistryDocumentTypeId.Properties.PopupView = gridView1;
            slueRegistryDocumentTypeId.Size = new System.Drawing.Size(288, 20);
            slueRegistryDocumentTypeId.StyleController = layoutControl1;
            slueRegistryDocumentTypeId.TabIndex = 7;
            slueRegistryDocumentTypeId.Tag = "RegistryDocumentTypeId";
            // 
            // gridView1
            // 
            gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            gridView1.Name = "gridView1";
            gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // slueRegistryHandlingTypeId
            // 
            slueRegistryHandlingTypeId.Filter = null;
            slueRegistryHandlingTypeId.Location = new System.Drawing.Point(168, 228);
            slueRegistryHandlingTypeId.Name = "slueRegistryHandlingTypeId";
            slueRegistryHandlingTypeId.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            slueRegistryHandlingTypeId.Properties.PopupView = searchLookUpEdit1View;
            slueRegistryHandlingTypeId.Size = new System.Drawing.Size(287, 20);
            slueRegistryHandlingTypeId.StyleController = layoutControl1;
            slueRegistryHandlingTypeId.TabIndex = 6;
            slueRegistryHandlingTypeId.Tag = "RegistryHandlingTypeId";
            // 
            // searchLookUpEdit1View
            // 
            searchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            searchLookUpEdit1View.Name = "searchLookUpEdit1View";
            searchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
            searchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
            // 
            // teSubject
            // 
            teSubject.Location = new System.Drawing.Point(168, 60);
            teSubject.Name = "teSubject";
            teSubject.Size = new System.Drawing.Size(735, 20);
            teSubject.StyleController = layoutControl1;
            teSubject.TabIndex = 5;
            teSubject.Tag = "Subject";
            // 
            // deDate
            // 
            deDate.EditValue = null;
            deDate.Location = new System.Drawing.Point(615, 36);
            deDate.Name = "deDate";
            deDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDate.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            deDate.Size = new System.Drawing.Size(288, 20);
            deDate.StyleController = layoutControl1;
            deDate.TabIndex = 4;
            deDate.Tag = "Date";
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lciSubject, lciRegistryRequirementTypeId, lciRegistryStatusId, lciRegistryFolderId, lciNotes, lciProcessDateDue, lciRegistryPhysicalFolderId, lciRegCode, lciDate, lciRegistryHandlingTypeId, lciRegistryDocumentTypeId, lciSenderTransactorId, lciSenderRegCode, lciSenderDate, lciRecipientTransactorId, lciRelated, lciRegistryType });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(915, 549);
            Root.TextVisible = false;
            // 
            // lciSubject
            // 
            lciSubject.Control = teSubject;
            lciSubject.Location = new System.Drawing.Point(0, 48);
            lciSubject.Name = "lciSubject";
            lciSubject.Size = new System.Drawing.Size(895, 24);
            lciSubject.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegistryRequirementTypeId
            // 
            lciRegistryRequirementTypeId.Control = slueRegistryRequirementTypeId;
            lciRegistryRequirementTypeId.Location = new System.Drawing.Point(0, 144);
            lciRegistryRequirementTypeId.Name = "lciRegistryRequirementTypeId";
            lciRegistryRequirementTypeId.Size = new System.Drawing.Size(447, 24);
            lciRegistryRequirementTypeId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegistryStatusId
            // 
            lciRegistryStatusId.Control = slueRegistryStatusId;
            lciRegistryStatusId.Location = new System.Drawing.Point(0, 168);
            lciRegistryStatusId.Name = "lciRegistryStatusId";
            lciRegistryStatusId.Size = new System.Drawing.Size(895, 24);
            lciRegistryStatusId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegistryFolderId
            // 
            lciRegistryFolderId.Control = slueRegistryFolderId;
            lciRegistryFolderId.Location = new System.Drawing.Point(0, 192);
            lciRegistryFolderId.Name = "lciRegistryFolderId";
            lciRegistryFolderId.Size = new System.Drawing.Size(447, 24);
            lciRegistryFolderId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciNotes
            // 
            lciNotes.Control = meNotes;
            lciNotes.Location = new System.Drawing.Point(0, 449);
            lciNotes.Name = "lciNotes";
            lciNotes.Size = new System.Drawing.Size(895, 80);
            lciNotes.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciProcessDateDue
            // 
            lciProcessDateDue.Control = deProcessDateDue;
            lciProcessDateDue.Location = new System.Drawing.Point(447, 144);
            lciProcessDateDue.Name = "lciProcessDateDue";
            lciProcessDateDue.Size = new System.Drawing.Size(448, 24);
            lciProcessDateDue.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegistryPhysicalFolderId
            // 
            lciRegistryPhysicalFolderId.Control = slueRegistryPhysicalFolderId;
            lciRegistryPhysicalFolderId.Location = new System.Drawing.Point(447, 192);
            lciRegistryPhysicalFolderId.Name = "lciRegistryPhysicalFolderId";
            lciRegistryPhysicalFolderId.Size = new System.Drawing.Size(448, 24);
            lciRegistryPhysicalFolderId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegCode
            // 
            lciRegCode.Control = teRegCode;
            lciRegCode.Location = new System.Drawing.Point(0, 24);
            lciRegCode.Name = "lciRegCode";
            lciRegCode.Size = new System.Drawing.Size(447, 24);
            lciRegCode.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciDate
            // 
            lciDate.Control = deDate;
            lciDate.Location = new System.Drawing.Point(447, 24);
            lciDate.Name = "lciDate";
            lciDate.Size = new System.Drawing.Size(448, 24);
            lciDate.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegistryHandlingTypeId
            // 
            lciRegistryHandlingTypeId.Control = slueRegistryHandlingTypeId;
            lciRegistryHandlingTypeId.Location = new System.Drawing.Point(0, 216);
            lciRegistryHandlingTypeId.Name = "lciRegistryHandlingTypeId";
            lciRegistryHandlingTypeId.Size = new System.Drawing.Size(447, 24);
            lciRegistryHandlingTypeId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRegistryDocumentTypeId
            // 
            lciRegistryDocumentTypeId.Control = slueRegistryDocumentTypeId;
            lciRegistryDocumentTypeId.Location = new System.Drawing.Point(447, 216);
            lciRegistryDocumentTypeId.Name = "lciRegistryDocumentTypeId";
            lciRegistryDocumentTypeId.Size = new System.Drawing.Size(448, 24);
            lciRegistryDocumentTypeId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciSenderTransactorId
            // 
            lciSenderTransactorId.Control = slueSenderTransactorId;
            lciSenderTransactorId.Location = new System.Drawing.Point(0, 72);
            lciSenderTransactorId.Name = "lciSenderTransactorId";
            lciSenderTransactorId.Size = new System.Drawing.Size(895, 24);
            lciSenderTransactorId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciSenderRegCode
            // 
            lciSenderRegCode.Control = teSenderRegCode;
            lciSenderRegCode.Location = new System.Drawing.Point(0, 96);
            lciSenderRegCode.Name = "lciSenderRegCode";
            lciSenderRegCode.Size = new System.Drawing.Size(447, 24);
            lciSenderRegCode.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciSenderDate
            // 
            lciSenderDate.Control = deSenderDate;
            lciSenderDate.Location = new System.Drawing.Point(447, 96);
            lciSenderDate.Name = "lciSenderDate";
            lciSenderDate.Size = new System.Drawing.Size(448, 24);
            lciSenderDate.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRecipientTransactorId
            // 
            lciRecipientTransactorId.Control = slueRecipientTransactorId;
            lciRecipientTransactorId.Location = new System.Drawing.Point(0, 120);
            lciRecipientTransactorId.Name = "lciRecipientTransactorId";
            lciRecipientTransactorId.Size = new System.Drawing.Size(895, 24);
            lciRecipientTransactorId.TextSize = new System.Drawing.Size(144, 13);
            // 
            // lciRelated
            // 
            lciRelated.Control = ceRelated;
            lciRelated.Location = new System.Drawing.Point(0, 240);
            lciRelated.Name = "lciRelated";
            lciRelated.Size = new System.Drawing.Size(895, 209);
            lciRelated.TextSize = new System.Drawing.Size(144, 13);
            // 
            // ecmbRegistryType
            // 
            ecmbRegistryType.Location = new System.Drawing.Point(168, 12);
            ecmbRegistryType.Name = "ecmbRegistryType";
            ecmbRegistryType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            ecmbRegistryType.Size = new System.Drawing.Size(735, 20);
            ecmbRegistryType.StyleController = layoutControl1;
            ecmbRegistryType.TabIndex = 20;
            ecmbRegistryType.Tag = "RegistryType";
            // 
            // lciRegistryType
            // 
            lciRegistryType.Control = ecmbRegistryType;
            lciRegistryType.Location = new System.Drawing.Point(0, 0);
            lciRegistryType.Name = "lciRegistryType";
            lciRegistryType.Size = new System.Drawing.Size(895, 24);
            lciRegistryType.TextSize = new System.Drawing.Size(144, 13);
            // 
            // xucRegistry
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Name = "xucRegistry";
            Size = new System.Drawing.Size(915, 549);
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)teRegCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)meNotes.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRecipientTransactorId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView7).EndInit();
            ((System.ComponentModel.ISupportInitialize)deSenderDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deSenderDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teSenderRegCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueSenderTransactorId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView6).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryPhysicalFolderId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView5).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryFolderId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView4).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryStatusId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView3).EndInit();
            ((System.ComponentModel.ISupportInitialize)deProcessDateDue.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deProcessDateDue.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryRequirementTypeId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView2).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryDocumentTypeId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridView1).EndInit();
            ((System.ComponentModel.ISupportInitialize)slueRegistryHandlingTypeId.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)searchLookUpEdit1View).EndInit();
            ((System.ComponentModel.ISupportInitialize)teSubject.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties.CalendarTimeProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)deDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)Root).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSubject).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryRequirementTypeId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryStatusId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryFolderId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciNotes).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciProcessDateDue).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryPhysicalFolderId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryHandlingTypeId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryDocumentTypeId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSenderTransactorId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSenderRegCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciSenderDate).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRecipientTransactorId).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRelated).EndInit();
            ((System.ComponentModel.ISupportInitialize)ecmbRegistryType.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lciRegistryType).EndInit();
            ResumeLayout(false);
        }
    }
}
