/*
 * A dialog that reads the club's subscription from the web service, lets the user choose a renewal
 * or an upgrade and a plan, gets a price quote and places an order paid by card or bank transfer.
 * Control runs from Shown through LoadAsync, Display, FillPlans and QuoteAsync, and every later
 * action ends by calling LoadAsync again to refresh the view. The _filling flag stops the radio
 * groups' change handlers from firing while code fills them, and _quoteVersion discards quote
 * replies that arrive late. A card payment opens the payment page in the browser and polls the
 * order every few seconds; _paying and _payingOrder are shared with the closing handler so it can
 * stop the polling and cancel the order on the server.
 */
using System.Diagnostics;
using MelsaTor.Core.Services;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework.WebApi.Client;

namespace MelsaTor.Win.Forms;

/// <summary>
/// Paid becomes true once a payment completes, whether through card polling or through a cancel
/// attempt that finds the order already paid.
/// </summary>
public sealed class frmSubscription : XtraForm
{
    /// <summary>
    /// Wait between GetOrder calls while PayByCardAsync polls a card order.
    /// </summary>
    private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(3);

    /// <summary>
    /// When true, the upgrade option is never added, the close button reads as exit, the border is
    /// fixed, and a completed payment closes the form with OK instead of reloading.
    /// </summary>
    private readonly bool _locked;
    private readonly LabelControl _state = new() { AutoSizeMode = LabelAutoSizeMode.Vertical };
    private readonly LabelControl _size = new() { AutoSizeMode = LabelAutoSizeMode.Vertical };
    private readonly RadioGroup _kind;
    private readonly RadioGroup _plans;
    /// <summary>
    /// Kept so FillPlans can resize this item's height to the number of plans; BuildLayout assigns
    /// it before any load can call FillPlans.
    /// </summary>
    private LayoutControlItem? _plansItem;
    private readonly MemoEdit _quote;
    private readonly RadioGroup _method;
    private readonly SimpleButton _pay;
    private readonly GridControl _ordersGrid;
    private readonly GridView _ordersView;
    private readonly SimpleButton _cancelOrder;
    private readonly MemoEdit _transfer;

    /// <summary>
    /// Subscription from the last successful load; while it is null, FillPlans and QuoteAsync
    /// return at once.
    /// </summary>
    private ClubSubscription? _subscription;
    /// <summary>
    /// Quote from the latest completed QuoteAsync; it is cleared when each new request starts, so
    /// Pay stays disabled until a fresh reply arrives.
    /// </summary>
    private SubscriptionQuote? _quoted;
    /// <summary>
    /// Each quote request takes the next number, and a reply is applied only if the number still
    /// matches; for example, if request 3 is pending and the user picks another plan, that starts
    /// request 4, so the reply to 3 is dropped.
    /// </summary>
    private int _quoteVersion;
    /// <summary>
    /// Set while code fills the radio groups, so their EditValueChanged handlers don't start
    /// FillPlans or QuoteAsync halfway through a fill.
    /// </summary>
    private bool _filling;
    /// <summary>
    /// Non-null only while PayByCardAsync polls; while it is set, Pay acts as a cancel button and
    /// order cancellation is disabled.
    /// </summary>
    private CancellationTokenSource? _paying;
    /// <summary>
    /// Order being paid by card, so that closing the form can cancel it on the server.
    /// </summary>
    private Guid? _payingOrder;

    /// <summary>Πληρώθηκε αυτό που ζητήθηκε.</summary>
    public bool Paid { get; private set; }

    public frmSubscription() : this(locked: false) { }

    /// <param name="locked">Κατάργησε η διοίκηση: ο χρήστης δεν προχωρά αλλού, μόνο πληρώνει ή φεύγει.</param>
    public frmSubscription(bool locked)
    {
        // All controls are created before BuildLayout, which wires their events and places them in
        // the layout.
        _locked = locked;
        _kind = new RadioGroup();
        _plans = new RadioGroup();
        _quote = new MemoEdit();
        _method = new RadioGroup();
        _pay = new SimpleButton();
        _ordersGrid = new GridControl();
        _ordersView = new GridView();
        _cancelOrder = new SimpleButton();
        _transfer = new MemoEdit();

        Text = "Συνδρομή";
        StartPosition = FormStartPosition.CenterScreen;
        Size = new System.Drawing.Size(720, 860);
        MinimumSize = new System.Drawing.Size(600, 640);
        if (locked)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
        }

        BuildLayout();
        // Loading waits until the form is shown, so the busy text and wait cursor are visible
        // during the first service call.
        Shown += async (_, _) => await LoadAsync();
        FormClosing += (_, _) =>
        {
            // Cancelling the token ends the polling loop; the server cancel runs on a background
            // task so closing doesn't wait, and CancelQuietly ignores its service failures.
            if (_paying is { } paying)
            {
                paying.Cancel();
                if (_payingOrder is { } orderId)
                {
                    _ = Task.Run(() => CancelQuietly(orderId));
                }
            }
        };
    }

    private void BuildLayout()
    {
        var layout = new LayoutControl { Dock = DockStyle.Fill };
        layout.Root.GroupBordersVisible = false;

        // With no customer set, the title shows the text without a name.
        var title = new LabelControl { Text = $"Συνδρομή · {Framework.GlobalVariables.Customer?.Name}", AutoSizeMode = LabelAutoSizeMode.Vertical };
        title.Appearance.Font = new System.Drawing.Font(title.Appearance.Font.FontFamily, 13, System.Drawing.FontStyle.Bold);

        // Renewal is item 0 in both modes; the upgrade item exists only when unlocked, which is
        // why Display checks the item count before touching index 1.
        _kind.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("renewal", "Ανανέωση για την επόμενη χρονιά"));
        if (!_locked)
        {
            _kind.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("change", "Αλλαγή σε μεγαλύτερο πακέτο τώρα, για το υπόλοιπο της χρονιάς"));
        }
        _kind.Properties.Columns = 1;
        _kind.EditValueChanged += (_, _) => { if (!_filling) { FillPlans(); } };

        _plans.Properties.Columns = 1;
        _plans.EditValueChanged += async (_, _) => { if (!_filling) { await QuoteAsync(); } };

        _quote.Properties.ReadOnly = true;
        _quote.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
        _quote.Properties.Appearance.Font = new System.Drawing.Font(_quote.Properties.Appearance.Font.FontFamily, 10);
        _method.Properties.Columns = 2;

        _pay.Text = "Πληρωμή";
        _pay.Enabled = false;
        _pay.Click += async (_, _) => await PayAsync();

        var close = new SimpleButton { Text = _locked ? "Έξοδος" : "Κλείσιμο" };
        close.Click += (_, _) => Close();

        _ordersGrid.MainView = _ordersView;
        _ordersGrid.ViewCollection.Add(_ordersView);
        _ordersView.GridControl = _ordersGrid;
        _ordersView.OptionsBehavior.Editable = false;
        _ordersView.OptionsView.ShowGroupPanel = false;
        _ordersView.OptionsView.ShowIndicator = false;
        _ordersView.OptionsView.ColumnAutoWidth = true;
        _ordersView.Columns.AddRange([
            Column(nameof(OrderRow.Date), "Ημερομηνία", "g"),
            Column(nameof(OrderRow.Kind), "Είδος"),
            Column(nameof(OrderRow.Total), "Ποσό", "#,##0.00 €"),
            Column(nameof(OrderRow.Method), "Πληρωμή"),
            Column(nameof(OrderRow.Reference), "Αιτιολογία"),
        ]);
        _ordersView.FocusedRowChanged += (_, _) => ShowSelectedOrder();

        _cancelOrder.Text = "Ακύρωση παραγγελίας";
        _cancelOrder.Enabled = false;
        _cancelOrder.Click += async (_, _) => await CancelSelectedAsync();
        _transfer.Properties.ReadOnly = true;
        _transfer.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;

        var titleItem = layout.Root.AddItem(string.Empty, title);
        titleItem.TextVisible = false;

        var stateItem = layout.Root.AddItem(string.Empty, _state);
        stateItem.TextVisible = false;
        var sizeItem = layout.Root.AddItem(string.Empty, _size);
        sizeItem.TextVisible = false;

        // 52 fits the single renewal option of a locked form, 78 fits both options.
        Fixed(TextAbove(layout.Root.AddItem("Τι θέλετε να κάνετε", _kind)), _locked ? 52 : 78);
        _plansItem = Fixed(TextAbove(layout.Root.AddItem("Πακέτο", _plans)), 60);
        Fixed(TextAbove(layout.Root.AddItem("Κόστος", _quote)), 140);
        Fixed(TextAbove(layout.Root.AddItem("Τρόπος πληρωμής", _method)), 52);
        var payItem = layout.Root.AddItem(string.Empty, _pay);
        var closeItem = layout.Root.AddItem(string.Empty, close, payItem, InsertType.Right);
        // Both buttons are pinned to fixed sizes, 160×34 for Pay and 120×34 for Close.
        foreach (var (item, width) in new[] { (payItem, 160), (closeItem, 120) })
        {
            item.TextVisible = false;
            item.SizeConstraintsType = SizeConstraintsType.Custom;
            item.MinSize = item.MaxSize = new System.Drawing.Size(width, 34);
        }
        // Δεξιά στήνουν και τα δύο, έτσι ώστε το κύριο κουμπί να είναι σταθερό πάντα στην ίδια θέση.
        layout.Root.AddItem(new EmptySpaceItem(), payItem, InsertType.Left);
        // Takes up the leftover height so the fixed-height items above keep their sizes.
        layout.Root.AddItem(new EmptySpaceItem());

        var group = layout.Root.AddGroup("Παραγγελίες σε αναμονή πληρωμής");
        // The grid and the transfer text get fixed heights; the cancel button is pinned to 180×30
        // and pushed right by an empty item.
        Fixed(group.AddItem(string.Empty, _ordersGrid), 96).TextVisible = false;
        Fixed(group.AddItem(string.Empty, _transfer), 112).TextVisible = false;
        var cancelItem = group.AddItem(string.Empty, _cancelOrder);
        cancelItem.TextVisible = false;
        cancelItem.SizeConstraintsType = SizeConstraintsType.Custom;
        cancelItem.MinSize = cancelItem.MaxSize = new System.Drawing.Size(180, 30);
        group.AddItem(new EmptySpaceItem(), cancelItem, InsertType.Left);

        Controls.Add(layout);
    }

    /// <summary>
    /// Returns the same item so calls can chain inside Fixed.
    /// </summary>
    private static LayoutControlItem TextAbove(LayoutControlItem item)
    {
        item.TextLocation = DevExpress.Utils.Locations.Top;
        return item;
    }

    // Όλα τα πεδία είναι δεμένα σε ύψος, διαφορετικά το LayoutControl τα απλώνει ισότιμα μέχρι να γεμίσει το ύψος του παραθύρου και αυτά κάποια μετατρέπονται σε ασφυκτικά κελιά.
    private static LayoutControlItem Fixed(LayoutControlItem item, int height)
    {
        // Min and max heights are equal, so the height is pinned; a zero max width leaves the
        // width unlimited in the LayoutControl, with 100 as its minimum.
        item.SizeConstraintsType = SizeConstraintsType.Custom;
        item.MinSize = new System.Drawing.Size(100, height);
        item.MaxSize = new System.Drawing.Size(0, height);
        return item;
    }

    /// <summary>
    /// The format type follows the field name: the Date column gets DateTime and any other
    /// formatted column gets Numeric, so "#,##0.00 €" turns a total of 1234.5 into 1,234.50 € under
    /// an English culture.
    /// </summary>
    private static GridColumn Column(string field, string caption, string? format = null)
    {
        var column = new GridColumn { FieldName = field, Caption = caption, Visible = true };
        if (format != null)
        {
            column.DisplayFormat.FormatType = field == nameof(OrderRow.Date)
                ? DevExpress.Utils.FormatType.DateTime : DevExpress.Utils.FormatType.Numeric;
            column.DisplayFormat.FormatString = format;
        }
        return column;
    }

    private async Task LoadAsync()
    {
        // Without a client the form stays empty and Pay stays disabled, since no subscription is
        // ever displayed.
        if (WebApiClient.Current is null)
        {
            _state.Text = "Δεν υπάρχει σύνδεση με την υπηρεσία, γι' αυτό η συνδρομή δεν μπορεί να διαβαστεί τώρα. Κλείστε την εφαρμογή και ανοίξτε την ξανά όταν υπάρχει σύνδεση στο διαδίκτυο.";
            return;
        }
        SetBusy(true, "Ανάγνωση της συνδρομής…");
        try
        {
            // The call runs on the thread pool; only failures that ServiceConnection classes as
            // service failures are caught and shown, and any other exception propagates.
            Display(await Task.Run(() => WebApiClient.Required.GetSubscription()));
            SetBusy(false);
        }
        catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
        {
            _state.Text = ServiceConnection.Describe(exception);
            SetBusy(false);
        }
    }

    private void Display(ClubSubscription subscription)
    {
        _subscription = subscription;
        _state.Text = SubscriptionText.State(subscription);
        // The state text is drawn in the critical colour for the grace and expired states.
        _state.Appearance.ForeColor = subscription.State is "grace" or "expired"
            ? DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical
            : DevExpress.LookAndFeel.DXSkinColors.ForeColors.ControlText;
        _size.Text = SubscriptionText.Size(subscription);

        _filling = true;
        if (_kind.Properties.Items.Count > 1)
        {
            // The upgrade option can be picked only when WhyNoChange gives no reason against it.
            _kind.Properties.Items[1].Enabled = SubscriptionText.WhyNoChange(subscription) is null;
        }
        // Upgrade is preselected only when the form is unlocked, renewal is blocked and upgrade is
        // allowed; for example, WhyNoRenewal returning a reason and WhyNoChange returning null
        // selects "change".
        _kind.EditValue = _locked || SubscriptionText.WhyNoRenewal(subscription) is null || SubscriptionText.WhyNoChange(subscription) is not null ? "renewal" : "change";

        // The method list is rebuilt on each load: card if the club takes cards, transfer if an
        // account is given. The first entry is selected, and with no entries the value is null,
        // which keeps Pay disabled in QuoteAsync.
        _method.Properties.Items.Clear();
        if (subscription.TakesCards)
        {
            _method.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("card", "Κάρτα"));
        }
        if (subscription.Transfer is not null)
        {
            _method.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("transfer", "Τραπεζική μεταφορά"));
        }
        _method.EditValue = _method.Properties.Items.Count > 0 ? _method.Properties.Items[0].Value : null;
        _filling = false;

        // Creation times are shown in local time; each row keeps the full order for cancelling and
        // for the transfer text.
        _ordersGrid.DataSource = subscription.OpenOrders.Select(o => new OrderRow(
            o, o.DateCreated.LocalDateTime, SubscriptionText.Kind(o.Kind), o.Total,
            SubscriptionText.Method(o.Method), o.Reference)).ToList();
        ShowSelectedOrder();

        // Runs last, after _filling is cleared, so the plan list and quote reflect the new
        // subscription.
        FillPlans();
    }

    /// <summary>
    /// Async void because it also serves as an event handler. Renewal lists every plan and an
    /// upgrade only the dearer ones. For renewal the current plan is preselected if it is listed,
    /// otherwise the first plan is; with an empty list the value is null and QuoteAsync asks the
    /// user to choose a plan.
    /// </summary>
    private async void FillPlans()
    {
        if (_subscription is not { } subscription)
        {
            return;
        }
        bool renewal = object.Equals(_kind.EditValue, "renewal");
        var plans = renewal ? subscription.Plans : subscription.DearerPlans;
        _filling = true;
        _plans.Properties.Items.Clear();
        foreach (var plan in plans)
        {
            _plans.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(plan.PlanId, SubscriptionText.Plan(plan)));
        }
        _plans.EditValue = (object?)plans.FirstOrDefault(p => renewal && p.PlanId == subscription.PlanId)?.PlanId
            ?? plans.FirstOrDefault()?.PlanId;
        // About 26 pixels per plan plus 30 for the caption; 3 plans give 108, and an empty list
        // still reserves one row, giving 56.
        int rows = Math.Max(1, plans.Count) * 26 + 30;
        _plansItem!.MinSize = new System.Drawing.Size(100, rows);
        _plansItem.MaxSize = new System.Drawing.Size(0, rows);
        _filling = false;
        await QuoteAsync();
    }

    private async Task QuoteAsync()
    {
        if (_subscription is not { } subscription)
        {
            return;
        }
        int version = ++_quoteVersion;
        _quoted = null;
        _pay.Enabled = false;

        // The kind value is one of the strings set when the radio items were created.
        string kind = (string)_kind.EditValue;
        string? why = kind == "renewal" ? SubscriptionText.WhyNoRenewal(subscription) : SubscriptionText.WhyNoChange(subscription);
        // Plan values are Guid ids, so a missing selection shows as a non-Guid value.
        if (why is null && _plans.EditValue is not Guid)
        {
            why = "Διαλέξτε πακέτο.";
        }
        if (why is not null)
        {
            _quote.Text = why;
            return;
        }
        _quote.Text = "Υπολογισμός…";
        try
        {
            var planId = (Guid)_plans.EditValue!;
            var quoted = await Task.Run(() => WebApiClient.Required.QuoteSubscription(kind, planId));
            // A reply that arrives after a newer request started, or after the form was disposed,
            // is ignored.
            if (version != _quoteVersion || IsDisposed)
            {
                return; // Ο χρήστης προχώρησε σε άλλη επιλογή στο μεταξύ.
            }
            _quoted = quoted;
            _quote.Text = SubscriptionText.Quote(quoted, subscription.VatRate);
            // Pay stays off during a card payment and when no payment method exists.
            _pay.Enabled = _paying is null && _method.EditValue is not null;
        }
        catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
        {
            if (version == _quoteVersion && !IsDisposed)
            {
                _quote.Text = ServiceConnection.Describe(exception);
            }
        }
    }

    private void ShowSelectedOrder()
    {
        // Null when the grid is empty or no row has focus.
        var order = (_ordersView.GetFocusedRow() as OrderRow)?.Order;
        _cancelOrder.Enabled = order is not null && _paying is null;
        // Bank details appear only for a transfer order while the subscription still offers a
        // transfer account; otherwise the text explains why there is nothing to show.
        _transfer.Text = order?.Method == "transfer" && _subscription?.Transfer is { } account
            ? SubscriptionText.Transfer(order, account)
            : order is null
                ? "Δεν υπάρχουν παραγγελίες σε αναμονή."
                : "Πληρωμή με κάρτα που δεν ολοκληρώθηκε. Ακυρώστε την για να πληρώσετε ξανά.";
    }

    /// <summary>
    /// After a load, Pay is enabled only if a quote is held. Since Display starts a new quote that
    /// clears _quoted before this runs, Pay normally waits for that quote's reply.
    /// </summary>
    private void SetBusy(bool busy, string? state = null)
    {
        UseWaitCursor = busy;
        if (state is not null)
        {
            _state.Text = state;
        }
        _kind.Enabled = !busy;
        _pay.Enabled = !busy && _quoted is not null;
    }

    private async Task PayAsync()
    {
        // While a card payment is polling, Pay acts as cancel: it signals the token and returns,
        // and the earlier PayAsync call carries the flow on.
        if (_paying is not null)
        {
            _paying.Cancel();
            return;
        }
        if (_quoted is not { } quote || _method.EditValue is not string method)
        {
            return;
        }

        // The client is captured once, so the order is placed, polled and cancelled through the
        // same instance.
        var service = WebApiClient.Required;
        PlacedOrder placed;
        try
        {
            // Kind and plan come from the quote, not from the current selections, so the order
            // matches the price shown.
            placed = await Task.Run(() => service.PlaceOrder(quote.Kind, quote.PlanId, method));
        }
        catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
        {
            XtraMessageBox.Show(this, ServiceConnection.Describe(exception), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            await LoadAsync();
            return;
        }

        // A transfer order stays open on the server; the user gets the bank details, and after the
        // reload the order appears in the pending grid.
        if (method == "transfer")
        {
            XtraMessageBox.Show(this, SubscriptionText.Transfer(placed.Order, placed.Transfer!), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            await LoadAsync();
            return;
        }

        var final = await PayByCardAsync(service, placed);
        // Closing the form during polling disposes it, and nothing more is touched.
        if (IsDisposed)
        {
            return;
        }
        if (final?.IsPaid == true)
        {
            await PaidAsync(final);
        }
        else
        {
            await LoadAsync();
        }
    }

    /// <summary>
    /// Opens the payment page, then polls until the order is no longer open or the token is
    /// cancelled. Service failures during a poll are ignored and the last known order is kept, so a
    /// brief outage doesn't end the payment. An order still open after the loop is cancelled on the
    /// server, and the reply replaces it, so an order that turns out paid reaches PayAsync as paid.
    /// </summary>
    private async Task<SubscriptionOrder?> PayByCardAsync(WebApiClient service, PlacedOrder placed)
    {
        _paying = new CancellationTokenSource();
        _payingOrder = placed.Order.OrderId;
        _pay.Text = "Ακύρωση";
        _pay.Enabled = true;
        _kind.Enabled = _method.Enabled = _cancelOrder.Enabled = false;
        _state.Text = "Ολοκληρώστε την πληρωμή στη σελίδα που άνοιξε στον περιηγητή.";
        Framework.Functions.GenericFunctions.ShellOpen(placed.Url);

        var order = placed.Order;
        try
        {
            while (order.IsOpen)
            {
                try
                {
                    // Task.Delay throws when the token is cancelled, which is how Pay-as-cancel
                    // and closing end the loop.
                    await Task.Delay(PollInterval, _paying.Token);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                try
                {
                    order = (await Task.Run(() => service.GetOrder(order.OrderId))).Order;
                }
                catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
                {
                }
            }

            if (order.IsOpen && !IsDisposed)
            {
                try
                {
                    order = (await Task.Run(() => service.CancelOrder(order.OrderId))).Order;
                }
                catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
                {
                    XtraMessageBox.Show(this, ServiceConnection.Describe(exception), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            return order;
        }
        finally
        {
            // The state reset runs on every exit path; the cancel-order button is re-evaluated by
            // the reload that PayAsync runs next.
            _paying.Dispose();
            _paying = null;
            _payingOrder = null;
            if (!IsDisposed)
            {
                _pay.Text = "Πληρωμή";
                _kind.Enabled = _method.Enabled = true;
            }
        }
    }

    /// <summary>
    /// The licence is reloaded only when a database name is configured.
    /// </summary>
    private async Task PaidAsync(SubscriptionOrder order)
    {
        Paid = true;
        if (Framework.Win.GlobalVariablesWin.DatabaseConfiguration?.InitialCatalog is { } database)
        {
            await Task.Run(() => ServiceConnection.LoadLicence(WebApiClient.Required, database, Framework.GlobalVariables.SettingsPath));
        }
        string message = order.Kind == "renewal"
            ? $"Η πληρωμή ολοκληρώθηκε. Η συνδρομή με το πακέτο «{order.PlanName}» ισχύει έως {SubscriptionText.Date(order.PeriodEnd)}."
            : $"Η πληρωμή ολοκληρώθηκε. Το πακέτο «{order.PlanName}» ισχύει από σήμερα έως {SubscriptionText.Date(order.PeriodEnd)}.";
        if (!_locked) // Η φόρμα αυτή είναι του ήδη ανοιγμένου προγράμματος: το νέο πακέτο ζητά να ανοίξει ξανά, όχι ν' αλλάξει τρόπο μέσα στη μνήμη.
        {
            message += Environment.NewLine + Environment.NewLine + "Κλείστε και ανοίξτε ξανά την εφαρμογή για να ισχύσουν οι ενότητες του πακέτου.";
        }
        XtraMessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        // A locked form returns OK to its caller; an unlocked one stays open and shows the
        // refreshed subscription.
        if (_locked)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        else
        {
            await LoadAsync();
        }
    }

    private async Task CancelSelectedAsync()
    {
        if (_ordersView.GetFocusedRow() is not OrderRow row)
        {
            return;
        }
        // The confirmation shows the order's reference and amount.
        if (XtraMessageBox.Show(this, $"Ακύρωση της παραγγελίας {row.Order.Reference} ({SubscriptionText.Money(row.Order.Total)});", Text,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        try
        {
            var cancelled = (await Task.Run(() => WebApiClient.Required.CancelOrder(row.Order.OrderId))).Order;
            // The server's reply can show the order as already paid, for example when a card
            // payment finished meanwhile, and it is then handled as a completed payment.
            if (cancelled.IsPaid)
            {
                await PaidAsync(cancelled);
            }
            else
            {
                await LoadAsync();
            }
        }
        catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
        {
            XtraMessageBox.Show(this, ServiceConnection.Describe(exception), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Uses Current rather than Required, so with no client nothing is sent; service failures are
    /// ignored because the form is already closing.
    /// </summary>
    private static void CancelQuietly(Guid orderId)
    {
        try
        {
            WebApiClient.Current?.CancelOrder(orderId);
        }
        catch (Exception exception) when (ServiceConnection.IsServiceFailure(exception))
        {
        }
    }

    /// <summary>
    /// Keeps the original order for cancelling and for the transfer text, next to flat display
    /// values whose property names the grid columns bind to through nameof.
    /// </summary>
    private sealed record OrderRow(SubscriptionOrder Order, DateTime Date, string Kind, decimal Total, string Method, string Reference);
}
