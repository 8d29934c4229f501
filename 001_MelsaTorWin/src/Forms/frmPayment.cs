/*
 * Lets the current customer top up their balance by card. The Pay button starts a background
 * worker that creates a topup through the web API, opens its payment URL, and polls every three
 * seconds until the topup is paid, expired or cancelled. A paid topup is saved as a customer
 * order, together with the new balance, in one XPO session. The customer is then reloaded and the
 * dialog closes with OK. While the worker runs, the button reads Cancel, and cancelling or closing
 * the form signals the shared token source, which makes the worker ask the service to cancel the
 * topup.
 */
using DevExpress.Xpo;

using Framework;
using Framework.Attributes;
using Framework.Entities.Customers;
using Framework.WebApi.Client;
using Framework.Win.Objects;
using Framework.XPO;

using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;

using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json;

namespace MelsaTor.Win.Forms;

[HelpPage("message", "balance")]
public partial class frmPayment : DevExpress.XtraBars.Ribbon.RibbonForm
{

    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(3);

    private CancellationTokenSource? _tokenSource;

    private BackgroundWorker? _worker;

    /// <summary>
    /// Bound to the Pay button's Enabled state, so an amount of 0.49 leaves it disabled and 0.50
    /// enables it.
    /// </summary>
    public bool AmountIsCorrect => seAmount.Value >= 0.50M;

    public frmPayment()
    {
        InitializeComponent();
        _worker = new BackgroundWorker
        {
            WorkerSupportsCancellation = true
        };
        _worker.DoWork += (s, e) =>
        {
            // A service failure while creating the topup is rethrown with a readable message and
            // reaches RunWorkerCompleted as e.Error.
            if (e.Argument is not PaymentRequest request)
            {
                return;
            }
            WebApiClient client = WebApiClient.Required;
            CancellationToken token = request.Token;
            Topup topup;
            try
            {
                topup = client.CreateTopup(request.Amount, request.Description, token);
            }
            catch (Exception ex) when (ServiceConnection.IsServiceFailure(ex))
            {
                throw new Exception(ServiceConnection.Describe(ex));
            }
            Framework.Functions.GenericFunctions.ShellOpen(topup.Url);
            while (!topup.IsPaid)
            {
                // WaitOne returns true as soon as the token is cancelled during the wait, so a
                // cancel takes effect without waiting out the three seconds.
                if (token.IsCancellationRequested || token.WaitHandle.WaitOne(PollInterval))
                {
                    try
                    {
                        // The cancel call can race with a payment that just completed; if the
                        // returned topup is paid, the loop exits and the payment is still
                        // recorded. If the call fails, the last known topup is kept.
                        topup = client.CancelTopup(topup.TopupId);
                    }
                    catch (Exception ex) when (ServiceConnection.IsServiceFailure(ex))
                    {
                    }
                    if (topup.IsPaid)
                    {
                        break;
                    }
                    e.Cancel = true;
                    return;
                }
                try
                {
                    // A failed poll keeps the last known topup, so a short outage only delays the
                    // next check.
                    topup = client.GetTopup(topup.TopupId);
                }
                catch (Exception ex) when (ServiceConnection.IsServiceFailure(ex))
                {
                }
                if (topup.IsExpired)
                {
                    throw new Exception(Generic.PaymentNotCompleted);
                }
            }
            e.Result = RecordPayment(topup, request);
        };
        _worker.RunWorkerCompleted += (s, e) =>
        {
            if (e.Error == null && !e.Cancelled && e.Result is decimal)
            {
                // Runs before the IsDisposed check, so the customer is reloaded even if the form
                // was closed while the payment went through.
                GlobalVariables.Customer.Reload();
            }
            if (IsDisposed)
            {
                return;
            }
            EndPayment();
            if (e.Error != null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(e.Error.Message, Framework.Localization.Generic.Error);
                return;
            }
            if (e.Cancelled || e.Result is not decimal)
            {
                return;
            }
            DevExpress.XtraEditors.XtraMessageBox.Show(Generic.PaymentSuccessful, Generic.Payment, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
            Close();
        };
        FormClosing += (s, e) =>
        {
            if (_worker.IsBusy)
            {
                // Only the token is cancelled, so the worker can still finish after the form
                // closes.
                _tokenSource?.Cancel();
            }
        };
        DialogResult = DialogResult.None;
        RibbonControlHelper.Init(ribbonControl1);
        sbPay.Text = Generic.PayWithCard;
        sbPay.DataBindings.Add("Enabled", this, nameof(AmountIsCorrect), true, DataSourceUpdateMode.OnPropertyChanged);
    }

    private static decimal RecordPayment(Topup topup, PaymentRequest request)
    {
        using DBItemSession session = XPOHelper.CreateSession();
        // Records the amount actually paid when the service reports one, and otherwise the
        // requested amount.
        CustomerOrder order = new(session)
        {
            Date = DateTime.Now,
            Amount = topup.Paid ?? topup.Amount,
            OrderJson = JsonSerializer.Serialize(topup)
        };
        order.Save();
        ServiceConnection.StoreBalance(session.GetObjectByKey<Customer>(request.CustomerId), topup.Balance);
        session.CommitChanges();
        return order.Amount;
    }

    /// <summary>
    /// Re-reads the Enabled binding so AmountIsCorrect is evaluated again whenever the amount
    /// changes.
    /// </summary>
    private void SeAmount_EditValueChanged(object sender, EventArgs e) => sbPay.DataBindings.Cast<Binding>().FirstOrDefault()?.ReadValue();

    private void EndPayment()
    {
        sbPay.Text = Generic.PayWithCard;
        lciProgress.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
    }

    private void sbPay_Click(object sender, EventArgs e)
    {
        if (!AmountIsCorrect)
        {
            return;
        }
        // While a payment is running, the button acts as Cancel: the UI resets at once and the
        // worker cancels the topup when it sees the token.
        if (_worker.IsBusy)
        {
            EndPayment();
            _tokenSource.Cancel();
            _worker.CancelAsync();
            return;
        }
        sbPay.Text = Framework.Localization.Generic.Cancel;
        lciProgress.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        _tokenSource = new CancellationTokenSource();
        Customer? customer = GlobalVariables.Customer;
        _worker.RunWorkerAsync(new PaymentRequest(seAmount.Value, Application.ProductName + " - " + customer.Name, customer.CustomerId, _tokenSource.Token));
    }

    private sealed record PaymentRequest(decimal Amount, string Description, int CustomerId, CancellationToken Token);
}
