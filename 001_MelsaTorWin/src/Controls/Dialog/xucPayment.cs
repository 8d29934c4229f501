/*
 * Builds a payment dialog for one transactor. The constructor loads its installments (or the
 * single one asked for), applies a member's stored credit, and shows them in a grid. Each change
 * to the amount runs CalculatePayment, which fills `_allocation`, `_creditUsed` and `_newCredit`,
 * and then RefreshRows rebuilds the grid rows from that shared state. On close, DialogClose passes
 * the same session and installment list to the transactor's CalculatePayment and commits the
 * session. It can then print a receipt for the transactions it created.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.XPO;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Dialog;

/// <summary>
/// Ödeme formu: seçili carinin taksitlerine ödemeyi dağıtır. Cari üyeyse borcu aşan tutar kredi bakiyesine yazılır.
/// Yüklemeden önce üyenin kredisi taksitlerine yansıtılır.
/// </summary>
public partial class xucPayment : DialogUserControl
  {
  /// <summary>
  /// One session backs every load and the commit in DialogClose; credit applied in UseCredit is
  /// saved only by that commit.
  /// </summary>
  readonly DBItemSession _session;
  readonly TransactorBase _transactor;
  /// <summary>
  /// When set, only this installment is loaded, and its remaining amount is preset as the payment.
  /// </summary>
  readonly int? _installmentId;
  List<Installment> _installments = new List<Installment>();
  /// <summary>
  /// Starts empty, so the first RefreshRows shows zero payment on every row.
  /// </summary>
  List<(Installment Installment, decimal Amount)> _allocation = new List<(Installment Installment, decimal Amount)>();

  /// <summary>
  /// Bound as the grid's DataSource; RefreshRows clears and refills it rather than replacing it.
  /// </summary>
  readonly BindingList<PaymentRow> _rows = new BindingList<PaymentRow>();
  ToggleSwitch _tsShowPaid;
  LookUpEdit _lueBank;
  LabelControl _lblCredit;
  LayoutControlItem _lciCredit;
  /// <summary>
  /// Non-zero also forces a commit when the dialog closes with no cash entered.
  /// </summary>
  decimal _creditUsed;
  /// <summary>
  /// The part of the amount above the total debt; it stays 0 for non-members because `charged`
  /// equals `amount`.
  /// </summary>
  decimal _newCredit;
  CheckEdit _ceReceipt;

  /// <summary>Makbuz yazdırma tercihi için kişisel ayar anahtarı.</summary>
  const string ReceiptSetting = "receipt-after-payment";

  public xucPayment(int transactorId, int? installmentId = null)
    {
    _installmentId = installmentId;
    InitializeComponent();
    _session = XPOHelper.CreateSession();
    _transactor = _session.GetObjectByKey<TransactorBase>(transactorId);
    LayoutControl = layoutControl;
    lciTransactionDate.Text = typeof(Transaction).GetDBItemPropertyCaption(nameof(Transaction.TransactionDate)) + ":";
    lciAmount.Text = typeof(Transaction).GetDBItemPropertyCaption(nameof(Transaction.Amount)) + ":";
    lciNotes.Text = typeof(Transaction).GetDBItemPropertyCaption(nameof(Transaction.Notes)) + ":";
    Initialize();
    GridViewHelper.Init(gridView, true);
    deTransactionDate.EditValue = DateTime.Now;
    // Buffered with a 400 ms delay, the allocation is recomputed after typing pauses, not on every
    // keystroke.
    seAmount.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
    seAmount.Properties.EditValueChangedDelay = 400;

    _tsShowPaid = new ToggleSwitch();
    _tsShowPaid.Properties.OffText = Generic.OnlyUnpaid;
    _tsShowPaid.Properties.OnText = Generic.IncludingPaid;
    _tsShowPaid.StyleController = layoutControl;
    _tsShowPaid.Toggled += (s, e) => { RefreshRows(); };
    Root.AddItem(string.Empty, _tsShowPaid, lciOverdue, InsertType.Right).TextVisible = false;

    _lueBank = BankChoiceHelper.Create(_session, layoutControl, false);
    var lciBank = Root.AddItem(BankChoiceHelper.Caption, _lueBank, lciAmount, InsertType.Bottom);

    _ceReceipt = new CheckEdit { StyleController = layoutControl, Checked = LocalSetting.GetBool(ReceiptSetting, false) };
    _ceReceipt.Properties.Caption = Generic.ReceiptAfterPayment;
    _ceReceipt.CheckedChanged += (s, e) => { LocalSetting.SetBool(ReceiptSetting, _ceReceipt.Checked); };
    Root.AddItem(string.Empty, _ceReceipt, lciBank, InsertType.Right).TextVisible = false;

    _lblCredit = new LabelControl { StyleController = layoutControl };
    // Placed above the grid and hidden until UpdateCreditText has something to say.
    _lciCredit = Root.AddItem(string.Empty, _lblCredit, layoutControlItem1, InsertType.Top);
    _lciCredit.TextVisible = false;
    _lciCredit.Visibility = LayoutVisibility.Never;
    // Keeps the notes box between 50 and 70 pixels high so the grid gets the freed space.
    lciNotes.SizeConstraintsType = SizeConstraintsType.Custom;
    lciNotes.MinSize = new System.Drawing.Size(1, 50);
    lciNotes.MaxSize = new System.Drawing.Size(0, 70);
    Width = Math.Max(Width, 760);
    Height += lciBank.Height + 200;

    CreateColumns();
    gridControl.DataSource = _rows;

    // The finally closes the wait form even if loading or credit application throws.
    Functions.ShowWaitForm(null, Framework.Win.Localization.Generic.LoadingData);
    try
      {
      LoadInstallments();
      UseCredit();
      }
    finally
      {
      Functions.CloseWaitForm();
      }
    // Runs after LoadInstallments and UseCredit, so the first grid reads Remain values as they
    // stand after credit.
    RefreshRows();

    // Belirli taksitten açıldıysa, kalan tutar varsayılan ödeme olarak gelir.
    if (_installmentId != null)
      {
      // With an installment id, the criteria match at most one row, so FirstOrDefault is that
      // installment or null. Setting EditValue fires the buffered change handler, which allocates
      // this amount.
      Installment installment = _installments.FirstOrDefault();
      if (installment != null && installment.Remain > 0)
        seAmount.EditValue = installment.Remain;
      }
    }

  void CreateColumns()
    {
    // Clearing first keeps a repeated call from adding duplicate columns.
    gridView.Columns.Clear();
    gridView.Columns.AddVisible(nameof(PaymentRow.Header), Framework.Win.Localization.Generic.Description);
    AddAmountColumn(nameof(PaymentRow.Amount), typeof(Installment).GetDBItemPropertyCaption(nameof(Installment.Amount)));
    AddAmountColumn(nameof(PaymentRow.Remain), typeof(Installment).GetDBItemPropertyCaption(nameof(Installment.Remain)));
    AddAmountColumn(nameof(PaymentRow.Payment), Generic.Payment);
    AddAmountColumn(nameof(PaymentRow.RemainAfter), Generic.RemainAfterPayment);

    gridView.OptionsBehavior.Editable = false;
    gridView.OptionsView.ShowFooter = true;
    gridView.OptionsView.ColumnAutoWidth = true;
    gridView.Columns.ColumnByFieldName(nameof(PaymentRow.Header)).Width = 260;
    foreach (string columnName in new string[] { nameof(PaymentRow.Amount), nameof(PaymentRow.Remain), nameof(PaymentRow.Payment), nameof(PaymentRow.RemainAfter) })
      gridView.Columns.ColumnByFieldName(columnName).Width = 100;
    }

  void AddAmountColumn(string fieldName, string caption)
    {
    var column = gridView.Columns.AddVisible(fieldName, caption);
    column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
    column.DisplayFormat.FormatString = "#,##0.00";
    // Adds a footer sum per amount column; CreateColumns turns the footer on.
    column.Summary.Add(DevExpress.Data.SummaryItemType.Sum, fieldName, "{0:#,##0.00}");
    }

  void LoadInstallments()
    {
    CriteriaOperator criteria;
    if (_installmentId != null)
      {
      // A single-installment load ignores the transactor's type.
      criteria = new BinaryOperator(nameof(Installment.InstallmentId), _installmentId.Value);
      }
    else
      {
      // Members own installments directly; other transactors reach theirs through the voucher
      // packet. Any other type returns with `_installments` left empty.
      if (_transactor is Member member)
        criteria = CriteriaOperator.Parse("TransactorId.TransactorId = ? ", member.TransactorId);
      else if (_transactor is Transactor transactorContract)
        criteria = CriteriaOperator.Parse("VoucherPacketId.TransactorId.TransactorId = ? ", transactorContract.TransactorId);
      else
        return;
      }

    // Ascending due-date order is the order in which the list is passed to allocation and payment
    // calculation and shown in the grid.
    _installments = new XPCollection<Installment>(_session, criteria, new SortProperty(nameof(Installment.DateDue), DevExpress.Xpo.DB.SortingDirection.Ascending)).ToList();
    Installment.LoadPayments(_session, _installments);
    }

  /// <summary>
  /// Cari üye ise, biriken fazla ödeme (kredi) önce taksitlere dağıtılır; değişiklik form kapanırken kaydedilir.
  /// </summary>
  void UseCredit()
    {
    // Non-members keep `_creditUsed` at 0, so no credit text appears and no extra commit happens.
    if (!(_transactor is Member member))
      return;

    _creditUsed = member.ApplyCredit(null);
    UpdateCreditText();
    }

  /// <summary>Ödeme fazlası kredi bakiyesine yazılabilir (yalnız cari üye için).</summary>
  bool KeepsCredit => _transactor is Member;

  /// <summary>Girilen tutarı borçlara dağıtır; üyede taksit bitince fazla kredi bakiyesine düşer.</summary>
  void CalculatePayment()
    {
    // A null editor value counts as 0.
    decimal amount = Convert.ToDecimal(seAmount.EditValue ?? 0m);
    // Overpaid installments (negative Remain) count as 0 so they don't lower the debt.
    decimal debt = _installments.Sum(i => Math.Max(i.Remain, 0m));
    // Example: debt 300, amount 500. A member is charged 300, and 200 becomes new credit. A
    // non-member is charged 500, and new credit is Max(0, 0) = 0.
    decimal charged = KeepsCredit ? Math.Min(amount, debt) : amount;
    _newCredit = Math.Max(amount - charged, 0m);
    // A null allocation becomes an empty list so RefreshRows can still build its lookup.
    _allocation = TransactorBase.AllocatePayment(_installments, charged) ?? new List<(Installment, decimal)>();
    UpdateCreditText();
    }

  void UpdateCreditText()
    {
    var parts = new List<string>();
    if (_creditUsed > 0)
      parts.Add(string.Format(Generic.CreditUsedFirst, _creditUsed));
    if (_newCredit > 0)
      parts.Add(string.Format(Generic.PaymentBecomesCredit, _newCredit));

    _lblCredit.Text = string.Join(" ", parts);
    // With no credit used and none created, the whole layout item is hidden, not just emptied.
    _lciCredit.Visibility = parts.Count > 0 ? LayoutVisibility.Always : LayoutVisibility.Never;
    }

  /// <summary>Ödeme tutarının taksitlere nasıl dağıldığını gösterir.</summary>
  void RefreshRows()
    {
    var allocation = _allocation.ToDictionary(a => a.Installment, a => a.Amount);

    DateTime today = DateTime.Today;
    // EndDataUpdate in the finally keeps the grid from staying locked if a row throws.
    gridView.BeginDataUpdate();
    try
      {
      _rows.Clear();
      foreach (Installment installment in _installments)
        {
        decimal payment = allocation.TryGetValue(installment, out decimal amount) ? amount : 0m;
        decimal remain = installment.Remain;
        // Rows receiving payment are always shown. Otherwise, rows due after today appear only
        // with the overdue switch on, and settled rows only with the show-paid switch on.
        if (payment == 0m)
          {
          if (!tsOverdue.IsOn && installment.DateDue.Date > today)
            continue;
          if (!_tsShowPaid.IsOn && remain <= 0m)
            continue;
          }

        // Example: remain 150, payment 100 gives RemainAfter 50.
        _rows.Add(new PaymentRow
        {
        Header = installment.Header,
        Amount = installment.Amount,
        Remain = remain,
        Payment = payment,
        RemainAfter = remain - payment
        });
        }
      }
    finally
      {
      gridView.EndDataUpdate();
      }
    }

  void seAmount_EditValueChanged(object sender, EventArgs e)
    {
    // CalculatePayment must run first because RefreshRows reads the `_allocation` it produces.
    CalculatePayment();
    RefreshRows();
    }

  void tsOverdue_Toggled(object sender, EventArgs e)
    {
    RefreshRows();
    }

  public override void DialogClose()
    {
    decimal cash = Convert.ToDecimal(seAmount.EditValue ?? 0m);
    // With no cash or no transactor, nothing is paid; the session is committed only to save credit
    // already applied.
    if (cash <= 0 || _transactor == null)
      {
      if (_creditUsed > 0)
        _session.CommitChanges();
      base.DialogClose();
      return;
      }

    Functions.ShowWaitForm(FindForm(), Framework.Localization.Generic.Saving);
    List<Transaction> paymentTransactions;
    try
      {
      // The grid preview is not reused. The transactor recalculates from cash, date, trimmed notes
      // or null, the credit flag and the chosen bank against the same installment list.
      var (transactions, _, errors) = _transactor.CalculatePayment(
      cash,
      deTransactionDate.DateTime,
      null,
      _session,
      _installments,
      string.IsNullOrWhiteSpace(meNotes.Text) ? null : meNotes.Text.Trim(),
      KeepsCredit,
      BankChoiceHelper.Selected(_lueBank, _session)
      );
      paymentTransactions = transactions;
      // On errors the method returns before the commit, so the dialog stays open and nothing is
      // saved; the finally calls CloseWaitForm again.
      if (errors.Count > 0)
        {
        Functions.CloseWaitForm();
        Functions.ShowMessage(string.Join(Environment.NewLine, errors), Framework.Localization.Generic.Error, MessageBoxIcon.Warning);
        return;
        }

      // Saves the payment transactions and any credit change in one commit.
      _session.CommitChanges();
      }
    finally
      {
      Functions.CloseWaitForm();
      }
    base.DialogClose();

    // Onay kutusu işaretliyse oluşan mali işlemler için makbuz yazdırılır.
    if (_ceReceipt.Checked && paymentTransactions?.Count > 0)
      ReceiptReport.Show(Receipt.ForTransactions(_session, paymentTransactions.Select(payment => payment.TransactionId), true));
    }

  /// <summary>
  /// Grid row for one installment; the columns bind to these property names through nameof.
  /// </summary>
  class PaymentRow
    {
    public string Header { get; set; }
    public decimal Amount { get; set; }
    public decimal Remain { get; set; }
    public decimal Payment { get; set; }
    public decimal RemainAfter { get; set; }
    }
  }
