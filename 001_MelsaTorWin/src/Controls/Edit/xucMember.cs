/*
 * Edits one member record inside a form. The constructor builds the designer layout, adds fields
 * and tabs at runtime, sets up the collection editors, and docks a summary panel on top whose
 * payment and message callbacks point back into this control. The installments grid is a
 * master-detail view: each installment row expands into the payment transactions applied to it.
 * Installments and the member's credit load lazily, the first time the Accounting tab is about to
 * open; later loads happen only on an explicit reload. Saving runs the base save and then asks to
 * confirm dues-related date changes; the leave reason editor is enabled only while an
 * unregistration date is set.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Attributes;
using Framework.Entities.Transactors;
using Framework.Enums;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Controls.Edit;
using Framework.Win.Controls.Editor;
using Framework.Win.Extensions;
using Framework.Win.Forms;
using Framework.Win.Localization;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Satellites;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Controls.Dialog;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Controls.Menus;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit
{
    /// <summary>
    /// User control for editing member records, displaying personal, financial, retirement, and communication details.
    /// </summary>
    public partial class xucMember : EditUserControl
    {
        #region Private Fields

        /// <summary>
        /// Header panel built at the end of the constructor; it receives RecordPayment and
        /// SendMessage as callbacks and is asked to reload its account after a payment.
        /// </summary>
        private readonly xucMemberSummary _summary;
        /// <summary>
        /// Set by LoadInstallments after a successful load so later tab switches skip the database;
        /// LoadInstallments(true) bypasses it.
        /// </summary>
        private bool _installmentsLoaded;
        /// <summary>
        /// Member credit cached by LoadInstallments and read by the custom "Credit" footer summary
        /// on the Status column; zero shows an empty footer cell.
        /// </summary>
        private decimal _credit;
        /// <summary>
        /// Leave reason editor created at runtime in AddLeaveReason and enabled or disabled as the
        /// unregistration date changes.
        /// </summary>
        private AdvancedSearchLookupEdit _leaveReason;
        /// <summary>
        /// Runtime item helper for layoutControl2, while _runtimeItems targets layoutControl1; both
        /// are created in the constructor before the Add* helpers run.
        /// </summary>
        private readonly RuntimeLayoutItems _contactItems;
        private LabelControl _messagePreferenceChanged;

        private readonly RuntimeLayoutItems _runtimeItems;
        private CollectionEditUserControl _ceRegistry;
        private LayoutControlGroup _lcgRegistry;
        private IContainer components;
        private LayoutControlEx layoutControl1;
        private LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit teFatherName;
        private DevExpress.XtraEditors.TextEdit teLastName;
        private DevExpress.XtraEditors.TextEdit teFirstName;
        private DevExpress.XtraEditors.TextEdit teRegCode;
        private LayoutControlItem lciRegCode;
        private LayoutControlItem lciFirstName;
        private LayoutControlItem lciLastName;
        /// <summary>
        /// Tab group whose page-changing and page-changed events drive the lazy installment load
        /// and the footer refresh for lcgAccounting.
        /// </summary>
        private TabbedControlGroup tcgDetails;
        private LayoutControlGroup lcgInfo;
        private LayoutControlItem lciFatherName;
        private LayoutControlGroup lcgContact;
        private LayoutControlGroup lcgWork;
        private LayoutControlGroup lcgPension;
        private LayoutControlGroup lcgOther;
        private EmptySpaceItem emptySpaceItem1;
        private LayoutControlGroup lcgViber;
        private LayoutControlGroup lcgAccounting;
        /// <summary>
        /// Hidden for good in the constructor when the Request entity is not licensed.
        /// </summary>
        private LayoutControlGroup lcgRequests;
        private LayoutControlGroup lcgChildren;
        private LayoutControlGroup lcgMessages;
        private DevExpress.XtraEditors.TextEdit teBirthPlace;
        private DevExpress.XtraEditors.DateEdit deDateOfBirth;
        private DevExpress.XtraEditors.TextEdit teSpouseName;
        private DevExpress.XtraEditors.TextEdit teMotherName;
        private LayoutControlItem lciMotherName;
        private LayoutControlItem lciSpouseName;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControlItem lciDateOfBirth;
        private LayoutControlItem lciBirthPlace;
        private DevExpress.XtraEditors.TextEdit teIDNumber;
        private LayoutControlItem lciIDNumber;
        private DevExpress.XtraEditors.MemoEdit meNotes;
        /// <summary>
        /// Its layout item is the anchor under which the runtime leave reason field is placed, and
        /// its value controls whether that field is enabled.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit deUnRegisterDate;
        private DevExpress.XtraEditors.DateEdit deRegisterDate;
        private DevExpress.XtraEditors.TextEdit teAdjuvantCode;
        private DevExpress.XtraEditors.TextEdit teDiasCode;
        private DevExpress.XtraEditors.TextEdit teAMKA;
        private DevExpress.XtraEditors.TextEdit teTaxNumber;
        private LayoutControlItem lciTaxNumber;
        private LayoutControlItem lciAMKA;
        private LayoutControlItem lciDiasCode;
        private LayoutControlItem lciAdjuvantCode;
        private LayoutControlItem lciRegisterDate;
        private LayoutControlItem lciUnRegisterDate;
        private LayoutControlItem lciNotes;
        private LayoutControl layoutControl2;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.TextEdit tePhone;
        private DevExpress.XtraEditors.TextEdit teCity;
        private DevExpress.XtraEditors.TextEdit tePostCode;
        private DevExpress.XtraEditors.TextEdit teArea;
        private DevExpress.XtraEditors.TextEdit teAddress;
        private DevExpress.XtraEditors.TextEdit teMobile;
        private LayoutControlItem lciMobile;
        private LayoutControlItem lciAddress;
        private LayoutControlItem lciArea;
        private LayoutControlItem lciPostCode;
        private LayoutControlItem lciCity;
        private LayoutControlItem lciPhone;
        private LayoutControl layoutControl3;
        private DevExpress.XtraEditors.TreeListLookUpEdit tllueLocation;
        private DevExpress.XtraTreeList.TreeList treeListLookUpEdit1TreeList;
        private LayoutControlGroup layoutControlGroup2;
        private LayoutControlItem lciLocation;
        private LayoutControlItem layoutControlItem3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLocationRegCode;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLocationName;
        private GridView gridLookUpEdit1View;
        private GridColumn colSectorRegCode;
        private GridColumn colSectorName;
        private GridView gridLookUpEdit3View;
        private GridView gridLookUpEdit2View;
        private GridView gridView1;
        private DevExpress.XtraEditors.SpinEdit spPayrollAmount;
        private DevExpress.XtraEditors.TextEdit tePayrollCode;
        private LayoutControlItem lciPayrollCode;
        private LayoutControlItem lciPayrollAmount;
        private GridColumn colWorkRelationshipRegCode;
        private GridColumn colWorkRelationshipName;
        private GridColumn colEducationLevelRegCode;
        private GridColumn colEducationLevelName;
        private GridColumn colPaymentTypeRegCode;
        private GridColumn colPaymentTypeName;
        private DevExpress.XtraEditors.SpinEdit seRetirementDisabilityPerc;
        private DevExpress.XtraEditors.SpinEdit seRetirementAgeReductionPerc;
        private DevExpress.XtraEditors.SpinEdit seRetirementYears;
        private DevExpress.XtraEditors.SpinEdit seRetirementAmount;
        private DevExpress.XtraEditors.TextEdit teRetirementRulling;
        private GridView gridLookUpEdit6View;
        private GridView gridLookUpEdit5View;
        private GridView gridLookUpEdit4View;
        private GridView gridView4;
        private GridView gridView3;
        private GridView gridView2;
        private DevExpress.XtraEditors.DateEdit deRetirementDate;
        private LayoutControlItem lciRetirementDate;
        private LayoutControlItem lciRetirementRulling;
        private LayoutControlItem lciRetirementAmount;
        private LayoutControlItem lciRetirementYears;
        private LayoutControlItem lciRetirementPensionN612;
        private LayoutControlItem lciRetirementAgeReductionPerc;
        private LayoutControlItem lciRetirementDisabilityPerc;
        private DevExpress.XtraEditors.TextEdit teBloodDonorCode;
        private LayoutControlItem lciIsBloodDonor;
        private LayoutControlItem lciBloodDonorCode;
        private LayoutControlGroup lcgBloodDonation;
        private EnumComboBoxEdit ecbBloodType;
        private LayoutControlItem layoutControlItem6;
        private DevExpress.XtraEditors.ToggleSwitch ceIsBloodDonor;
        private AdvancedSearchLookupEdit lueSectorId;
        private GridView dbItemLookupEdit1View;
        private LayoutControlItem layoutControlItem7;
        private AdvancedSearchLookupEdit luePaymentType;
        private LayoutControlItem lciPaymentType;
        private AdvancedSearchLookupEdit lueEducationLevelId;
        private LayoutControlItem lciEducationLevelId;
        private AdvancedSearchLookupEdit lueWorkRelationshipId;
        private LayoutControlItem lciWorkRelationshipId;
        private EmptySpaceItem emptySpaceItem8;
        private AdvancedSearchLookupEdit lueRetirementTypeId;
        private LayoutControlItem lciRetirementTypeId;
        private AdvancedSearchLookupEdit lueRetirementDurationId;
        private AdvancedSearchLookupEdit lueRetirementIKAConfirmationId;
        private LayoutControlItem lciRetirementIKAConfirmationId;
        private LayoutControlItem lciRetirementDurationId;
        private AdvancedSearchLookupEdit lueRetirementIKATypeId;
        private LayoutControlItem lciRetirementIKATypeId;
        private AdvancedSearchLookupEdit lueRetirementRepositoryId;
        private AdvancedSearchLookupEdit lueRetirementCategoryId;
        private DevExpress.XtraEditors.ToggleSwitch ceRetirementPensionN612;
        private LayoutControlItem lciRetirementCategoryId;
        private LayoutControlItem lciRetirementRepositoryId;
        private EmptySpaceItem emptySpaceItem9;
        private CollectionEditUserControl ceMessages;
        private CollectionEditUserControl ceChildren;
        private CollectionEditUserControl ceRequests;
        /// <summary>
        /// Despite its name, this lists Installment rows, with a payment transaction detail level
        /// added by CreatePaymentsDetail.
        /// </summary>
        private CollectionEditUserControl ceTransactions;
        private LayoutControlItem layoutControlItem5;
        private LayoutControlItem layoutControlItem8;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem4;
        /// <summary>
        /// Its StatusChanged event writes the reported status straight into the loaded member's
        /// EmailStatus.
        /// </summary>
        private EmailButtonEdit ebeEmail;
        private LayoutControlItem lciEmail;
        private DevExpress.XtraEditors.TextEdit teCitizenId;
        private LayoutControlItem lciCitizenId;
        private DevExpress.XtraEditors.TextEdit teBankAccountNumber;
        private AdvancedSearchLookupEdit lueBankId;
        private GridView advancedSearchLookupEdit1View;
        private LayoutControlItem lciBankId;
        private LayoutControlItem lciBankAccountNumber;
        private EnumComboBoxEdit ecbGender;
        private LayoutControlItem lciGender;
        private EmptySpaceItem emptySpaceItem3;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes the xucMember control with the specified member data.
        /// </summary>
        /// <param name="member"> The Member entity to edit. </param>
        public xucMember(Member member) : base(member)
        {
            // Must run first, because every step below reaches into controls and layout groups it
            // creates.
            InitializeComponent();

            // Copies the email status from the editor onto the member being edited, so it is saved
            // with the record.
            ebeEmail.StatusChanged += (s, e) =>
            {
                (LoadedObject as Member).EmailStatus = e.Status;
            };

            // Automatic column generation is turned off for these two editors; their columns are
            // built by CreateTransactionsColumns and CreateMessageColumns further down.
            ceTransactions.CreateColumns = false;
            ceMessages.CreateColumns = false;
            // The layout helpers must exist before the Add* calls below, which insert runtime
            // items into the two layout controls.
            _runtimeItems = new RuntimeLayoutItems(this, layoutControl1);
            _contactItems = new RuntimeLayoutItems(this, layoutControl2);

            //-- DBItem Initialization
            base.Initialize();

            // These runtime additions run after base.Initialize, so the designer editors are
            // already bound when the extra fields and tabs are added. AddLeaveReason binds its own
            // editor through BindAdded.
            AddLeaveReason(member);
            AddMessagePreferences(member);
            AddPeriodsTab(member);
            AddCorrespondenceTab(member);
            AddLawsuitsTab(member);
            AddBoardTab(member);
            AddBenefitsTab(member);

            // Installments are read-only in this control (payments go through RecordPayment),
            // while requests and children allow inserting new rows.
            ceTransactions.Mode = CollectionEditMode.None;
            ceRequests.Mode = CollectionEditMode.Insert;

            // The request tab stays in the layout but never shows when the Request entity is not
            // licensed.
            if (!GlobalVariables.IsLicensed(typeof(Core.Entities.Requests.Request)))
            {
                //-- set to hidden if not licensed
                lcgRequests.Visibility = LayoutVisibility.Never;
            }

            ceChildren.Mode = CollectionEditMode.Insert;
            ceMessages.Mode = CollectionEditMode.None;

            // Columns are built after the modes are set; CreateTransactionsColumns clears the
            // installment view's columns before adding its own.
            CreateTransactionsColumns();
            CreatePaymentsDetail();
            CreateMessageColumns();

            // The master-detail and footer options are applied now and again on every ViewSetUp,
            // so they hold each time the collection editor sets up its view.
            ceTransactions.ViewSetUp += delegate
            {
                ApplyInstallmentsGridOptions();
            };
            ApplyInstallmentsGridOptions();

            //-- Ensures installments are fully loaded when the user opens the Accounting tab.
            tcgDetails.SelectedPageChanging += delegate (object sender, LayoutTabPageChangingEventArgs e)
            {
                // SelectedPageChanging fires before the Accounting page is shown, so installments
                // and credit are loaded before the grid first paints; after the first load this
                // call returns at once.
                if (e.Page == lcgAccounting)
                    LoadInstallments();
            };

            tcgDetails.SelectedPageChanged += delegate (object sender, LayoutTabPageChangedEventArgs e)
            {
                // Runs after the page is shown, forcing the footer sums and the Credit summary to
                // be recalculated from the data and _credit that LoadInstallments just produced.
                if (e.Page == lcgAccounting)
                    ceTransactions.GridView.UpdateTotalSummary();
            };

            // The summary gets the member and two callbacks into this control. Docked to the top
            // and sent to the back of the z-order, it is docked first and so takes the top edge
            // above the other docked content.
            _summary = new xucMemberSummary(member, RecordPayment, SendMessage)
            {
                Dock = DockStyle.Top
            };
            Controls.Add(_summary);
            _summary.SendToBack();
            // The control grows by the summary's height so the existing layout keeps its full
            // space below the panel.
            Height += _summary.Height;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Indicates whether this control has field-specific validation checks.
        /// </summary>
        protected override bool HasFieldChecks => true;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks the value of a specific property for validation purposes.
        /// </summary>
        /// <param name="propertyName"> The name of the property to check. </param>
        /// <returns> An error message if the value is invalid; otherwise, null. </returns>
        protected override string CheckFieldValue(string propertyName)
        {
            // The member is passed as a Person, so the shared person rules validate it; a null
            // result means the property passes.
            return PersonChecks.Check(LoadedObject as Person, propertyName);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Saves the member data and then asks for confirmation of date changes affecting the member's dues.
        /// </summary>
        /// <returns> True if save was successful; otherwise, false. </returns>
        public override bool Save()
        {
            // The && stops at a failed base save, so dues date confirmation is only asked after
            // the record has been saved; the method returns false if either step returns false.
            return base.Save() && MemberDuesCommands.ConfirmDateChange(FindForm(), LoadedObject as Member);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Opens the payment recording dialog for this member and refreshes displayed information upon completion.
        /// </summary>
        private void RecordPayment()
        {
            var member = LoadedObject as Member;
            // New records have no transactor to pay against, so nothing happens until the member
            // has been saved.
            if (member == null || LoadedObject.IsNew()) return;

            // Payment dialog keyed by the member's TransactorId. After it closes, whatever its
            // result, the installments and the summary account are refreshed so new allocations
            // show.
            XtraForm form = new frmDialog(new xucPayment(member.TransactorId));
            form.ShowDialog(FindForm());
            RefreshInstallments(member);
            _summary?.LoadAccount();
        }

        /// <summary>
        /// Opens a new message form to send a message to the current member using the specified message type.
        /// </summary>
        /// <param name="messageType"> The type of message to send (email, SMS, etc.). </param>
        private void SendMessage(MessageType messageType)
        {
            var member = LoadedObject as Member;
            // Messages need a stored recipient, so unsaved members are ignored.
            if (member == null || LoadedObject.IsNew()) return;

            // The message form works in a new session with its own copy of the member, loaded by
            // key, separate from the editor's session. If no member is found under that key, no
            // form opens.
            var session = XPOHelper.CreateSession();
            var transactor = session.GetObjectByKey<Member>(member.TransactorId);
            // The recipient address is taken from the edited member, not the new session's copy:
            // Email for email messages, Mobile for every other type.
            if (transactor != null)
                GridMenus.ShowNewMessageForm(session, new[] { transactor }, messageType, FindForm(), null,
                    _ => messageType == MessageType.Email ? member.Email : member.Mobile, null);
        }

        /// <summary>
        /// Loads installments for the current member.
        /// </summary>
        /// <remarks>
        /// When reload is false, installments are loaded only the first time.
        /// Pass true to force a fresh database read.
        /// </remarks>
        /// <param name="reload">True to re-read installments from the database; false to rely on the in-memory collection.</param>
        private void LoadInstallments(bool reload = false)
        {
            var member = LoadedObject as Member;
            // Unsaved members have no stored installments to read.
            if (member == null || LoadedObject.IsNew()) return;
            // After the first successful load this returns at once unless reload is true.
            if (_installmentsLoaded && !reload) return;

            // The wait form is closed in the finally block even if loading throws; in that case
            // _installmentsLoaded stays false, so the next attempt tries again.
            Functions.ShowWaitForm(FindForm(), Generic.LoadingData);
            try
            {
                var installments = member.Installments;
                if (reload)
                {
                    // A reload refreshes both the installment collection and every installment's
                    // transaction list, so the expanded payment rows show fresh data as well.
                    installments.Reload();
                    installments.ToList().ForEach(installment => installment.InstallmentTransactions.Reload());
                }
                // Fetches the transactions of all installments in one batch, so expanding detail
                // rows does not query once per installment; this is skipped when there are no
                // installments.
                if (installments.Count > 0)
                    member.Session.PreFetch(member.Session.GetClassInfo<Installment>(), installments, nameof(Installment.InstallmentTransactions));
                // Cached for the Credit footer summary, which reads it during summary
                // finalization.
                _credit = member.GetCredit();
                _installmentsLoaded = true;
            }
            finally
            {
                Functions.CloseWaitForm();
            }
        }

        /// <summary>
        /// Configures and creates the installments grid columns with predefined mappings for all installment properties including status color formatting and credit display in footer.
        /// </summary>
        private void CreateTransactionsColumns()
        {
            var view = ceTransactions.GridView;
            // Any columns already on the view are removed so only the nine mapped properties
            // appear.
            view.Columns.Clear();

            // Each pair is a property name and a column width. Array order sets the column order:
            // Amount is fifth, so it gets VisibleIndex 4.
            var columnMaps = new[]
            {
                (nameof(Installment.BaseHeader), width: 130),
                (nameof(Installment.Details), width: 210),
                (nameof(Installment.DateDue), width: 130),
                (nameof(Installment.Amount), width: 85),
                (nameof(Installment.Payments), width: 85),
                (nameof(Installment.Remain), width: 85),
                (nameof(Installment.Status), width: 150),
                (nameof(Installment.LastPaymentDate), width: 125),
                (nameof(Installment.Notes), width: 210)
            };

            foreach (var (propertyName, width) in columnMaps)
            {
                var property = typeof(Installment).GetProperty(propertyName);
                // The caption comes from the property's caption, falling back to the property
                // name; a missing PropertySettingsAttribute is replaced by a default instance.
                GridColumn col = view.CreateColumn("col" + property.Name, property.Name, property.GetCaption() ?? property.Name, property.PropertyType, property.GetCustomAttribute<PropertySettingsAttribute>() ?? new PropertySettingsAttribute());
                view.Columns.Add(col);
                col.Visible = true;
                col.VisibleIndex = view.Columns.Count - 1;
                col.Width = width;
            }

            // Only the Status cell of installments whose status is Active gets the skin's critical
            // fore color; all other cells keep their default look.
            view.RowCellStyle += (s, e) =>
            {
                if (e.Column.FieldName == nameof(Installment.Status))
                {
                    var installment = view.GetRow(e.RowHandle) as Installment;
                    if (installment?.Status == InstallmentStatus.Active)
                        e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
                }
            };

            // A custom summary tagged "Credit" sits under the Status column and shows the member's
            // credit rather than anything computed from the rows.
            var summaryItemStatus = view.Columns.ColumnByFieldName(nameof(Installment.Status)).Summary;
            summaryItemStatus.Add(new GridColumnSummaryItem(SummaryItemType.Custom, nameof(Installment.Status), "{0}")
            {
                Tag = "Credit"
            });
            view.CustomSummaryCalculate += (s, e) =>
            {
                if (e.Item is GridColumnSummaryItem item && item.Tag is string tag && tag == "Credit")
                {
                    // Only the Finalize step sets the value. A zero credit shows nothing; any
                    // other value is formatted through the MemberCredit string, for example 25.5
                    // in its {0} placeholder.
                    if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                        e.TotalValue = _credit == decimal.Zero ? string.Empty : string.Format(MelsaTor.Win.Localization.Generic.MemberCredit, _credit);
                }
            };

            // The money columns use two decimals with thousands separators and a footer sum. For
            // example, amounts of 1000 and 234.5 show as "1,000.00" and "234.50" with a total of
            // "1,234.50".
            foreach (var propName in new[] { nameof(Installment.Amount), nameof(Installment.Payments), nameof(Installment.Remain) })
            {
                var col = ceTransactions.GridView.Columns.ColumnByFieldName(propName);
                if (col != null)
                {
                    col.DisplayFormat.FormatType = FormatType.Numeric;
                    col.DisplayFormat.FormatString = "#,##0.00";
                    col.Summary.Add(DevExpress.Data.SummaryItemType.Sum, propName, "{0:#,##0.00}");
                }
            }
        }

        /// <summary>
        /// Creates a detail grid view to display payment transactions underneath each installment row in the main installments grid.
        /// </summary>
        private void CreatePaymentsDetail()
        {
            var gridControl = ceTransactions.GridView.GridControl;
            // The detail view belongs to the same grid control and only becomes a template once it
            // is registered as a level node at the end.
            var gridViewPayments = new GridView(gridControl)
            {
                Name = "gridViewPayments"
            };

            // Each pair is a Transaction property name and a column width for the payment rows.
            var columnMaps = new[]
            {
                (name: nameof(Transaction.TransactionDate), width: 100),
                (name: nameof(Transaction.Amount), width: 90),
                (name: nameof(Transaction.InvoiceNo), width: 150),
                (name: nameof(Transaction.BankName), width: 180),
                (name: nameof(Transaction.Notes), width: 400)
            };

            foreach (var (name, width) in columnMaps)
            {
                var property = typeof(Transaction).GetProperty(name);
                string caption;
                // The bank column takes the caption of the Bank entity instead of the BankName
                // property caption.
                if (name == nameof(Transaction.BankName))
                    caption = typeof(Bank).GetCaption(); // --ΤΡΑΠΕΖΑ
                else
                    caption = property.GetCaption() ?? property.Name;
                // Detail rows are InstallmentTransaction links. Amount maps to the link's own
                // AllocatedAmount, and every other column reads through the linked transaction,
                // for example "TransactionId.InvoiceNo".
                string fieldName = name == nameof(Transaction.Amount) ? nameof(InstallmentTransaction.AllocatedAmount) // --ΠΟΣΟ
                    : nameof(InstallmentTransaction.TransactionId) + "." + name;
                GridColumn gridPaymentColumn = gridViewPayments.Columns.AddVisible(fieldName, caption);
                // These names are what the lookups below depend on, for example "colPaymentAmount"
                // and "colPaymentTransactionDate".
                gridPaymentColumn.Name = "colPayment" + name;
                gridPaymentColumn.Width = width;
            }

            var amountColumn = gridViewPayments.Columns.ColumnByName("colPaymentAmount");
            amountColumn.DisplayFormat.FormatType = FormatType.Numeric;
            amountColumn.DisplayFormat.FormatString = "#,##0.00";
            // Payments inside each installment are listed oldest first.
            gridViewPayments.Columns.ColumnByName("colPaymentTransactionDate").SortOrder = ColumnSortOrder.Ascending;

            // Payment rows are read-only and cannot expand further.
            gridViewPayments.OptionsBehavior.Editable = false;
            gridViewPayments.OptionsView.ShowGroupPanel = false;
            gridViewPayments.OptionsView.ShowIndicator = false;
            gridViewPayments.OptionsDetail.EnableMasterViewMode = false;
            // Only the relation registered below shows as a detail, so no other collection of
            // Installment appears as an extra level.
            gridControl.ShowOnlyPredefinedDetails = true;

            // RelationName must match the Installment.InstallmentTransactions collection for the
            // grid to find each row's payments; this is the same relation LoadInstallments
            // prefetches.
            var node = new GridLevelNode()
            {
                LevelTemplate = gridViewPayments,
                RelationName = nameof(Installment.InstallmentTransactions)
            };
            gridControl.LevelTree.Nodes.Add(node);
        }

        /// <summary>
        /// Enables expand/collapse details for installment rows.
        /// </summary>
        private void ApplyInstallmentsGridOptions()
        {
            var view = ceTransactions.GridView;
            // The footer is needed for the money sums and the Credit summary.
            view.OptionsView.ShowFooter = true;
            // Master mode lets each installment row expand. Tabs and zoom are turned off because
            // there is a single detail relation that stays inline.
            view.OptionsDetail.EnableMasterViewMode = true;
            view.OptionsDetail.ShowDetailTabs = false;
            view.OptionsDetail.AllowZoomDetail = false;
        }

        /// <summary>
        /// Adds an editable leave reason field under the registration dates of the info section.
        /// </summary>
        /// <param name="member">The member whose leave reason the control represents.</param>
        private void AddLeaveReason(Member member)
        {
            // The Tag holds the value passed to BindAdded, and an empty NullText leaves the editor
            // blank when no reason is set.
            _leaveReason = new AdvancedSearchLookupEdit()
            {
                Name = "lueLeaveReasonId",
                Tag = "LeaveReasonId"
            };
            _leaveReason.Properties.NullText = string.Empty;
            // Shares layoutControl1's style controller so it looks like the designer editors
            // around it.
            _leaveReason.StyleController = layoutControl1;

            // The item is inserted into the info group next to the registration date items and
            // captioned with the LeaveReason entity's caption.
            _runtimeItems.AddUnder(
                lciUnRegisterDate, lciRegisterDate, lcgInfo,
                "lciLeaveReasonId",
                typeof(LeaveReason).GetCaption(),
                _leaveReason
            );
            // The editor is created after base.Initialize, so BindAdded has to bind it separately.
            BindAdded(_leaveReason);

            // --Toggle the field's enabled state whenever the unregistration date changes,
            // --so the leave reason is only editable once a leave date has been captured.
            member.Changed += Member_ChangedForLeaveReason;
            // Sets the starting state at once, because Changed only reports later edits.
            ShowLeaveReasonEnabled();
        }

        /// <summary>
        /// Responds to changes on the hosting member and refreshes the field that depends on it.
        /// </summary>
        private void Member_ChangedForLeaveReason(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
        {
            // Changes to any other property are ignored.
            if (e.PropertyName == nameof(Member.UnRegisterDate))
                ShowLeaveReasonEnabled();
        }

        /// <summary>
        /// Enables the leave reason only when the member has an unregistration date.
        /// </summary>
        private void ShowLeaveReasonEnabled()
        {
            // The checks let this run harmlessly if it is called before the editor exists or after
            // it is disposed. For example, a null UnRegisterDate disables the field, and entering
            // a date enables it.
            if (_leaveReason != null && !_leaveReason.IsDisposed && LoadedObject is Member member)
                _leaveReason.Enabled = member.UnRegisterDate.HasValue;
        }

        #endregion
    }
}
