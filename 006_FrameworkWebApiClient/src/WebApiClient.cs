using System.Net.Http.Headers;
using System.Text.Json;

using Framework.WebApi;

namespace Framework.WebApi.Client;

public sealed class WebApiClient : IDisposable
{
    /// <summary>
    /// Current is settable shared state. Required throws when nothing has been set, instead of
    /// handing back null.
    /// </summary>
    public static WebApiClient? Current { get; set; }
    public static WebApiClient Required => Current ?? throw new InvalidOperationException("The connection to the service is not set up: sign in to a database first.");
    public WebApiClient(Uri address, string database, string login, string password, HttpMessageHandler? handler = null, TimeProvider? clock = null) : this(address, "auth/token", new SignInRequest(database, login, password), handler, clock) { }
    private readonly object _signInLock = new();

    public const int MaxRecipientsPerSend = 20000;
    public const int MaxAddressChecksPerCall = 1000;
    private readonly HttpClient _http;
    private readonly string _signInPath;
    private readonly object _signIn;
    private readonly TimeProvider _clock;
    private string? _token;
    private DateTimeOffset _tokenExpiresAt;

    private WebApiClient(Uri address, string signInPath, object signIn, HttpMessageHandler? handler, TimeProvider? clock)
    {
        // A handler that is passed in is not disposed along with this client, so its owner keeps
        // control of it.
        _http = handler is null ? new HttpClient() : new HttpClient(handler, false);
        _http.BaseAddress = address;
        // Batched sends of up to 20000 recipients can take long, so this client waits up to five
        // minutes. The anonymous doors use a 30-second limit instead.
        _http.Timeout = TimeSpan.FromMinutes(5);
        _signInPath = signInPath;
        _signIn = signIn;
        _clock = clock ?? TimeProvider.System;
    }

    /// <summary>Signs in as the service's owner through the owner's own door instead of a database login.</summary>
    public static WebApiClient ForOwner(Uri address, string login, string password, HttpMessageHandler? handler = null, TimeProvider? clock = null)
        => new(address, "admin/token", new AdminSignInRequest(login, password), handler, clock);
    /// <summary>The service's address, for a view that needs to name where it talked to.</summary>
    public Uri? Address => _http.BaseAddress;

    /// <summary>A user's own door: no database in the path — the user names one only once they connect. <see cref="ConnectToClub"/> attaches one.</summary>
    public static UserSignIn SignInUser(Uri address, string email, string password, HttpMessageHandler? handler = null, CancellationToken cancellationToken = default)
    {
        // A user's door needs no stored login, so a throwaway client without a token is used, and
        // it is disposed on return.
        using var http = Anonymous(address, handler);
        using var request = new HttpRequestMessage(HttpMethod.Post, "auth/user") { Content = JsonBody(new UserSignInRequest(email, password)) };
        using var response = http.Send(request, cancellationToken);
        ThrowIfFailed(response, cancellationToken);
        return Read<UserSignIn>(response, cancellationToken);
    }
    /// <summary>The club part of the same door: the user's standing against one database.</summary>
    public static ClubConnection ConnectToClub(Uri address, UserSignIn user, string database, HttpMessageHandler? handler = null, CancellationToken cancellationToken = default)
    {
        using var http = Anonymous(address, handler);
        using var request = new HttpRequestMessage(HttpMethod.Post, "auth/user/connect") { Content = JsonBody(new ConnectRequest(database)) };
        // The user's token is passed here only for this request, and none of this client's own
        // tokens are involved.
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", user.Token);
        using var response = http.Send(request, cancellationToken);
        ThrowIfFailed(response, cancellationToken);
        return Read<ClubConnection>(response, cancellationToken);
    }
    /// <summary>The forgotten-password request: asks the service to mail a code for the email.</summary>
    public static void RequestUserCode(Uri address, string email, HttpMessageHandler? handler = null, CancellationToken cancellationToken = default)
    {
        using var http = Anonymous(address, handler);
        using var request = new HttpRequestMessage(HttpMethod.Post, "auth/user/code") { Content = JsonBody(new UserCodeRequest(email)) };
        using var response = http.Send(request, cancellationToken);
        ThrowIfFailed(response, cancellationToken);
    }

    public static UserSignIn ConfirmUserCode(Uri address, string email, string code, string newPassword, HttpMessageHandler? handler = null, CancellationToken cancellationToken = default)
    {
        using var http = Anonymous(address, handler);
        using var request = new HttpRequestMessage(HttpMethod.Post, "auth/user/code/confirm") { Content = JsonBody(new UserCodeConfirmation(email, code, newPassword)) };
        using var response = http.Send(request, cancellationToken);
        ThrowIfFailed(response, cancellationToken);
        return Read<UserSignIn>(response, cancellationToken);
    }
    public static void ChangeUserPassword(Uri address, string email, string password, string newPassword, HttpMessageHandler? handler = null, CancellationToken cancellationToken = default)
    {
        using var http = Anonymous(address, handler);
        using var request = new HttpRequestMessage(HttpMethod.Post, "auth/user/password") { Content = JsonBody(new UserPasswordChange(email, password, newPassword)) };
        using var response = http.Send(request, cancellationToken);
        ThrowIfFailed(response, cancellationToken);
    }

    /// <summary>
    /// A handler that is passed in is left to its owner. Only a handler made here is disposed with
    /// the short-lived client.
    /// </summary>
    private static HttpClient Anonymous(Uri address, HttpMessageHandler? handler) => new(handler ?? new HttpClientHandler(), handler is null)
    {
        BaseAddress = address,
        Timeout = TimeSpan.FromSeconds(30),
    };

    public void Dispose() => _http.Dispose();

    /// <summary>The club's balance, as the service keeps it.</summary>
    public decimal GetBalance(CancellationToken cancellationToken = default)
        => Call<BalanceResponse>(HttpMethod.Get, "balance", null, cancellationToken).Balance;

    public ClubLicence GetLicence(CancellationToken cancellationToken = default) => Call<ClubLicence>(HttpMethod.Get, "licence", null, cancellationToken);
    public ClubSubscription GetSubscription(CancellationToken cancellationToken = default) => Call<ClubSubscription>(HttpMethod.Get, "subscription", null, cancellationToken);
    /// <summary>The club's stand within its paid period: one answered request, rendered wherever the stand is shown.</summary>
    public ClubPortal GetPortal(CancellationToken cancellationToken = default) => Call<ClubPortal>(HttpMethod.Get, "portal", null, cancellationToken);

    /// <summary>What the club may order for its period under the given kind and plan.</summary>
    public SubscriptionQuote QuoteSubscription(string kind, Guid planId, CancellationToken cancellationToken = default) => Call<SubscriptionQuote>(HttpMethod.Post, "subscription/quote", new QuoteRequest(kind, planId), cancellationToken);

    /// <summary>Ordering the period of the given kind and plan, paid by the given method.</summary>
    public PlacedOrder PlaceOrder(string kind, Guid planId, string method, CancellationToken cancellationToken = default) => Call<PlacedOrder>(HttpMethod.Post, "subscription/orders", new OrderRequest(kind, planId, method), cancellationToken);

    /// <summary>One order of the club, to await a transfer payment or to listen for the cancellation the managers may have made.</summary>
    public PlacedOrder GetOrder(Guid orderId, CancellationToken cancellationToken = default) => Call<PlacedOrder>(HttpMethod.Get, $"subscription/orders/{orderId}", null, cancellationToken);

    /// <summary>One's own order taken back.</summary>
    public PlacedOrder CancelOrder(Guid orderId, CancellationToken cancellationToken = default) => Call<PlacedOrder>(HttpMethod.Post, $"subscription/orders/{orderId}/cancel", null, cancellationToken);

    public SmsSendResponse SendSms(string text, string sender, IReadOnlyList<string> recipients, CancellationToken cancellationToken = default)
    {
        var results = new List<SmsSendResult>();
        decimal charged = 0;
        decimal? balance = null;
        // Each batch holds at most MaxRecipientsPerSend recipients. For example, 45000 recipients
        // go out as three calls of 20000, 20000 and 5000.
        foreach (var batch in recipients.Chunk(MaxRecipientsPerSend))
        {
            try
            {
                var response = Call<SmsSendResponse>(HttpMethod.Post, "sms/send", new SmsSendRequest(text, sender, [.. batch]), cancellationToken);
                results.AddRange(response.Results);
                charged += response.Charged;
                balance = response.Balance;
            }
            catch (Exception exception) when (results.Count > 0 && IsFailedCall(exception))
            {
                // The status is the service's code when the service answered, and 0 when the
                // transport failed with no answer.
                results.Add(new SmsSendResult(null, new List<SmsMessage>(), exception is WebApiException failure ? failure.StatusCode : 0, exception.Message));
                break;
            }
        }
        // Charged is the sum over the batches that answered, and the balance is the last one
        // reported. A run with no recipients sends nothing and reports a balance of 0.
        return new SmsSendResponse(results, charged, balance ?? 0);
    }
    /// <summary>
    /// The completing step swaps null Logs and Charged for empty ones, so callers and the count can
    /// use them without null checks.
    /// </summary>
    public SmsLogsResponse GetSmsLogs(IEnumerable<string> bulkIds, int? expectedCount = null, CancellationToken cancellationToken = default, int maxAttempts = 30) => PollLogs("sms/logs", bulkIds, expectedCount, maxAttempts, cancellationToken, static () => new SmsLogsResponse(new List<SmsLog>(), 0, new Dictionary<string, decimal>()), static response => response with { Logs = response.Logs ?? new List<SmsLog>(), Charged = response.Charged ?? new Dictionary<string, decimal>() }, static response => response.Logs.Count);

    /// <summary>Sending the mail in batches of at most <see cref="MaxRecipientsPerSend"/> recipients. The batches' results and charges add up, and the latest balance and sender ride back. A batch that fails after an earlier one has answered is recorded as a failed result and ends the run.</summary>
    public EmailSendResponse SendEmail(EmailSendRequest email, CancellationToken cancellationToken = default)
    {
        var results = new List<EmailSendResult>();
        decimal charged = 0;
        decimal? balance = null;
        string? from = null;
        var replaced = false;
        foreach (var batch in email.Recipients.Chunk(MaxRecipientsPerSend))
        {
            try
            {
                // Every batch carries the same mail, and only the recipients are swapped for that
                // batch's slice.
                var response = Call<EmailSendResponse>(HttpMethod.Post, "email/send", email with { Recipients = [.. batch] }, cancellationToken);
                results.AddRange(response.Results);
                charged += response.Charged;
                balance = response.Balance;
                from = response.From;
                // From and SenderReplaced come from the last batch that answered, not from the
                // first.
                replaced = response.SenderReplaced;
            }
            catch (Exception exception) when (results.Count > 0 && IsFailedCall(exception))
            {
                results.Add(new EmailSendResult(null, new List<EmailMessage>(), exception is WebApiException failure ? failure.StatusCode : 0, exception.Message));
                break;
            }
        }
        return new EmailSendResponse(results, charged, balance ?? 0, from, replaced);
    }
    public EmailLogsResponse GetEmailLogs(IEnumerable<string> bulkIds, int? expectedCount = null, CancellationToken cancellationToken = default, int maxAttempts = 30) => PollLogs("email/logs", bulkIds, expectedCount, maxAttempts, cancellationToken, static () => new EmailLogsResponse(new List<EmailLog>(), 0, new Dictionary<string, decimal>()), static response => response with { Logs = response.Logs ?? new List<EmailLog>(), Charged = response.Charged ?? new Dictionary<string, decimal>() }, static response => response.Logs.Count);
    public AddressCheckResponse CheckAddresses(IReadOnlyList<string> addresses, CancellationToken cancellationToken = default)
    {
        var results = new List<AddressCheckResult>();
        decimal charged = 0;
        decimal? balance = null;
        // Checks go in batches of at most MaxAddressChecksPerCall. For example, 2500 addresses
        // make three calls of 1000, 1000 and 500.
        foreach (var batch in addresses.Chunk(MaxAddressChecksPerCall))
        {
            var response = Call<AddressCheckResponse>(HttpMethod.Post, "email/validate", new AddressCheckRequest([.. batch]), cancellationToken);
            results.AddRange(response.Results);
            charged += response.Charged;
            balance = response.Balance;
        }
        return new AddressCheckResponse(results, charged, balance ?? 0);
    }
    public EmailDomain GetDomain(string domain, CancellationToken cancellationToken = default) => Call<EmailDomain>(HttpMethod.Get, "email/domains/" + Uri.EscapeDataString(domain), null, cancellationToken);
    public EmailDomain VerifyDomain(string domain, CancellationToken cancellationToken = default) => Call<EmailDomain>(HttpMethod.Post, "email/domains/" + Uri.EscapeDataString(domain) + "/verify", null, cancellationToken);
    public Topup CreateTopup(decimal amount, string description, CancellationToken cancellationToken = default) => Call<Topup>(HttpMethod.Post, "topups", new TopupRequest(amount, description), cancellationToken);
    public Topup GetTopup(Guid topupId, CancellationToken cancellationToken = default) => Call<Topup>(HttpMethod.Get, $"topups/{topupId}", null, cancellationToken);
    public Topup CancelTopup(Guid topupId, CancellationToken cancellationToken = default) => Call<Topup>(HttpMethod.Post, $"topups/{topupId}/cancel", null, cancellationToken);
    public VoucherIssued IssueVoucherCode(int voucherId, CancellationToken cancellationToken = default) => Call<VoucherIssued>(HttpMethod.Post, "vouchers/issue", new VoucherIssueRequest(voucherId), cancellationToken);
    public VoucherCancelled CancelVoucherCode(int voucherId, CancellationToken cancellationToken = default) => Call<VoucherCancelled>(HttpMethod.Post, "vouchers/cancel", new VoucherCancelRequest(voucherId), cancellationToken);
    public VoucherCodeStatus GetVoucherCode(int voucherId, CancellationToken cancellationToken = default) => Call<VoucherCodeStatus>(HttpMethod.Get, $"vouchers/{voucherId}/code", null, cancellationToken);
    public List<HistoryEntry> GetHistory(DateTimeOffset? since, DateTimeOffset? until, CancellationToken cancellationToken = default)
    {
        var query = new List<string>();
        // Bounds are written in the round-trip ISO 8601 form with invariant culture, including the
        // offset, and then escaped, so a '+' in the offset is not read as a space.
        if (since.HasValue) query.Add("since=" + Uri.EscapeDataString(since.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture)));
        if (until.HasValue) query.Add("until=" + Uri.EscapeDataString(until.Value.ToString("o", System.Globalization.CultureInfo.InvariantCulture)));
        return Call<List<HistoryEntry>>(HttpMethod.Get, query.Count == 0 ? "history" : "history?" + string.Join('&', query), null, cancellationToken);
    }
    public UserAdded AddUser(string email, CancellationToken cancellationToken = default) => Call<UserAdded>(HttpMethod.Post, "users", new AddUserRequest(email), cancellationToken);

    public List<ClubAccount> GetAccounts(CancellationToken cancellationToken = default) => Call<List<ClubAccount>>(HttpMethod.Get, "admin/accounts", null, cancellationToken);
    public List<LedgerEntry> GetLedger(string account, int take = 200, CancellationToken cancellationToken = default) => Call<List<LedgerEntry>>(HttpMethod.Get, $"admin/accounts/{Uri.EscapeDataString(account)}/ledger?take={take}", null, cancellationToken);
    /// <summary>Returns the account's balance after the entry.</summary>
    public decimal Adjust(string account, decimal amount, string reason, CancellationToken cancellationToken = default)
        => Call<AdjustResponse>(HttpMethod.Post, $"admin/accounts/{Uri.EscapeDataString(account)}/adjust", new AdjustRequest(amount, reason), cancellationToken).Balance;
    public List<ClubLicence> GetLicences(CancellationToken cancellationToken = default) => Call<List<ClubLicence>>(HttpMethod.Get, "admin/licences", null, cancellationToken);
    public ClubLicence GetLicence(string account, CancellationToken cancellationToken = default) => Call<ClubLicence>(HttpMethod.Get, $"admin/licences/{Uri.EscapeDataString(account)}", null, cancellationToken);
    /// <param name="modules">The licensed modules; null is sent as no list.</param>
    public ClubLicence SetLicence(string account, IReadOnlyCollection<string> modules, CancellationToken cancellationToken = default)
        => Call<ClubLicence>(HttpMethod.Put, $"admin/licences/{Uri.EscapeDataString(account)}", new SetLicenceRequest(modules?.ToList()), cancellationToken);
    public List<ClubSubscription> GetSubscriptions(CancellationToken cancellationToken = default) => Call<List<ClubSubscription>>(HttpMethod.Get, "admin/subscriptions", null, cancellationToken);
    public ClubSubscription GetSubscription(string account, CancellationToken cancellationToken = default) => Call<ClubSubscription>(HttpMethod.Get, $"admin/subscriptions/{Uri.EscapeDataString(account)}", null, cancellationToken);
    /// <param name="planId">The plan the club now runs on.</param>
    public ClubSubscription SetSubscription(string account, DateOnly? paidFrom, DateOnly? paidUntil, Guid? planId, CancellationToken cancellationToken = default)
        => Call<ClubSubscription>(HttpMethod.Put, $"admin/subscriptions/{Uri.EscapeDataString(account)}", new SetSubscriptionRequest(paidFrom, paidUntil, planId), cancellationToken);
    /// <summary>The subscription plans.</summary>
    public List<SubscriptionPlan> GetPlans(CancellationToken cancellationToken = default) => Call<List<SubscriptionPlan>>(HttpMethod.Get, "admin/plans", null, cancellationToken);
    /// <summary>Saves a plan: a new one has no id and is posted, an existing one is put under its id.</summary>
    public SubscriptionPlan SavePlan(Guid? planId, string name, decimal price, int? maxMembers, IReadOnlyCollection<string> modules, bool isPublic, IReadOnlyCollection<string> accounts, bool isActive, int sortOrder, CancellationToken cancellationToken = default)
    {
        var request = new PlanRequest(name, price, maxMembers, modules.ToList(), isPublic, accounts.ToList(), isActive, sortOrder);
        // A null id creates a plan. Any id given replaces the plan stored under that id.
        return planId is null
            ? Call<SubscriptionPlan>(HttpMethod.Post, "admin/plans", request, cancellationToken)
            : Call<SubscriptionPlan>(HttpMethod.Put, $"admin/plans/{planId}", request, cancellationToken);
    }
    public List<SubscriptionOrder> GetOrders(string? account = null, bool openOnly = false, int take = 200, CancellationToken cancellationToken = default)
    {
        // The open flag is always sent, with an explicit false, and the account is added only when
        // it is not blank.
        var path = $"admin/orders?take={take}&open={(openOnly ? "true" : "false")}";
        if (!string.IsNullOrWhiteSpace(account)) path += "&account=" + Uri.EscapeDataString(account);
        return Call<List<SubscriptionOrder>>(HttpMethod.Get, path, null, cancellationToken);
    }
    /// <summary>Confirms a transfer order as paid.</summary>
    public SubscriptionOrder ConfirmTransfer(Guid orderId, CancellationToken cancellationToken = default)
        => Call<SubscriptionOrder>(HttpMethod.Post, $"admin/orders/{orderId}/confirm", null, cancellationToken);
    public SubscriptionOrder CancelTransfer(Guid orderId, CancellationToken cancellationToken = default)
        => Call<SubscriptionOrder>(HttpMethod.Post, $"admin/orders/{orderId}/cancel", null, cancellationToken);
    public SubscriptionOrder SetInvoice(Guid orderId, string? invoiceNo, CancellationToken cancellationToken = default)
        => Call<SubscriptionOrder>(HttpMethod.Put, $"admin/orders/{orderId}/invoice", new InvoiceRequest(invoiceNo), cancellationToken);
    public UserAdded AddUser(string account, string email, CancellationToken cancellationToken = default) => Call<UserAdded>(HttpMethod.Post, "admin/users", new AdminAddUserRequest(account, email), cancellationToken);
    /// <summary>The logins the service manages.</summary>
    public ManagedUsers GetUsers(CancellationToken cancellationToken = default) => Call<ManagedUsers>(HttpMethod.Get, "admin/users", null, cancellationToken);

    /// <summary>Club administration: the staff of one club and the lists a view of them picks out of.</summary>
    public ClubStaff GetClubStaff(string account, CancellationToken cancellationToken = default)
        => Call<ClubStaff>(HttpMethod.Get, "admin/clubs/" + Uri.EscapeDataString(account) + "/staff", null, cancellationToken);
    /// <summary>A user's first way into one club: their login and, when an employee is given, one bookkeeper row — a transactor too when one is given besides.</summary>
    public UserAdded CreateUser(string account, string email, int? employeeId, string lastName, string firstName, int? roleId, int? transactorId = null, CancellationToken cancellationToken = default)
        => Call<UserAdded>(HttpMethod.Post, "admin/clubs/" + Uri.EscapeDataString(account) + "/users", new NewClubUser(email, employeeId, lastName, firstName, roleId, transactorId), cancellationToken);
    /// <summary>Changing how an existing bookkeeper may use the club: switching them off or on and changing the role; an absent part is left as it is.</summary>
    public void ChangeClubUser(string account, string email, bool? enabled, int? roleId, CancellationToken cancellationToken = default)
        => Call(HttpMethod.Put, "admin/clubs/" + Uri.EscapeDataString(account) + "/users", new ClubUserChange(email, enabled, roleId), cancellationToken);

    /// <summary>Linking a login to an employee or a transactor of the club.</summary>
    public void LinkClubUser(string account, string email, int? employeeId, int? transactorId, string lastName, string firstName, CancellationToken cancellationToken = default)
        => Call(HttpMethod.Put, "admin/clubs/" + Uri.EscapeDataString(account) + "/users/link", new ClubUserLink(email, employeeId, transactorId, lastName, firstName), cancellationToken);

    /// <summary>Starting recovery for another login: the service sends a code to that login's address; nothing comes back over the line.</summary>
    public void SendUserCode(string email, CancellationToken cancellationToken = default)
        => Call(HttpMethod.Post, "admin/users/code", new UserEmail(email), cancellationToken);

    /// <summary>Deleting logins, optionally moving their references to another login; the answer tells what happened to each.</summary>
    public LoginsDeleted DeleteLogins(IEnumerable<string> emails, string? moveReferencesTo = null, CancellationToken cancellationToken = default)
        => Call<LoginsDeleted>(HttpMethod.Post, "admin/users/logins/delete", new LoginDeletion(emails.ToList(), moveReferencesTo), cancellationToken);
    public void UnlockUser(string email, CancellationToken cancellationToken = default)
        => Call(HttpMethod.Post, "admin/users/unlock", new UserEmail(email), cancellationToken);
    /// <summary>Renaming a login: the service answers the identities it is newly unreachable under.</summary>
    public List<string> RenameUser(string email, string newEmail, CancellationToken cancellationToken = default)
        => Call<UserRenamed>(HttpMethod.Post, "admin/users/rename", new UserRename(email, newEmail), cancellationToken).Unreachable;

    /// <summary>Asks for delivery logs until the expected number of entries has arrived, or the attempt budget is spent.
    /// The host fills the log asynchronously, so a reply may precede the answer the caller waits for.
    /// Without an expected number the first answer is returned.</summary>
    private T PollLogs<T>(string path, IEnumerable<string> bulkIds, int? expectedCount, int maxAttempts, CancellationToken cancellationToken, Func<T> none, Func<T, T> complete, Func<T, int> count)
    {
        // Ids are trimmed, and blank ids and duplicates are dropped, so the service is asked once
        // per bulk. If no ids are left, the empty answer comes back without any call being made.
        var ids = bulkIds?.Select(id => id?.Trim()).Where(id => !string.IsNullOrEmpty(id)).Distinct().ToList() ?? [];
        if (ids.Count == 0) return none();
        for (var attempt = 1; ; attempt++)
        {
            var response = complete(Call<T>(HttpMethod.Post, path, new LogsRequest(ids), cancellationToken));
            // The loop stops on the first answer when no count is expected, once the count is
            // reached, or on the last attempt, whichever comes first. With maxAttempts of 1 or
            // less, it returns after a single call.
            if (expectedCount is null || count(response) >= expectedCount.Value || attempt >= maxAttempts) return response;
            // One second between the attempts, cancellable.
            if (cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(1))) return response;
        }
    }

    private T Call<T>(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
        => Exchange(method, path, body, response => Read<T>(response, cancellationToken), cancellationToken);

    private void Call(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
        => Exchange<object?>(method, path, body, _ => null, cancellationToken);

    private T Exchange<T>(HttpMethod method, string path, object? body, Func<HttpResponseMessage, T> read, CancellationToken cancellationToken)
    {
        // The token carries an expiry and the service may replace its signing key: one failed answer earns one fresh token and one more go.
        for (var attempt = 1; ; attempt++)
        {
            var token = Token(renew: attempt > 1, cancellationToken);
            using var request = new HttpRequestMessage(method, path);
            if (body is not null) request.Content = JsonBody(body);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            using var response = _http.Send(request, cancellationToken);
            // The first 401 is taken as a stale or re-keyed token: the loop goes round once more
            // and asks Token for a fresh sign-in. A second 401 falls through to ThrowIfFailed, so
            // a login that keeps failing never loops.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized && attempt == 1) continue;
            ThrowIfFailed(response, cancellationToken);
            return read(response);
        }
    }

    private string Token(bool renew, CancellationToken cancellationToken)
    {
        // The lock means that threads which all find the token stale or rejected at once renew it
        // one after another. A thread that was waiting can still sign in again after another
        // thread has renewed, because this check looks only at the renew flag and the expiry.
        lock (_signInLock)
        {
            // A cached token is reused only while more than five minutes of its life remain, so a
            // request sent near the expiry does not arrive with a token that has just lapsed. For
            // example, a token that expires at 12:00 is renewed from 11:55 on. A forced renewal
            // skips this check.
            if (!renew && _token is not null && _clock.GetUtcNow() < _tokenExpiresAt - TimeSpan.FromMinutes(5)) return _token;
            using var request = new HttpRequestMessage(HttpMethod.Post, _signInPath) { Content = JsonBody(_signIn) };
            using var response = _http.Send(request, cancellationToken);
            // A 401 at the sign-in door is reported as a refused login in its own words, not as
            // the service's problem body. This tells it apart from a 401 on an ordinary call,
            // which only earns a retry.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized) throw new WebApiException(401, _signIn is AdminSignInRequest ? "The service did not accept the login as one that controls the server." : "The service did not accept the database login.");
            ThrowIfFailed(response, cancellationToken);
            var signedIn = Read<SignInResponse>(response, cancellationToken);
            _token = signedIn.Token;
            _tokenExpiresAt = signedIn.ExpiresAt;
            return _token;
        }
    }

    // Serialised as the body's own runtime type, not as the declared object.
    private static StringContent JsonBody(object body) => new(JsonSerializer.Serialize(body, body.GetType(), Json), System.Text.Encoding.UTF8, "application/json");
    /// <summary>
    /// A JSON null body deserialises to null despite the non-null assertion.
    /// </summary>
    private static T Read<T>(HttpResponseMessage response, CancellationToken cancellationToken) { using var stream = response.Content.ReadAsStream(cancellationToken); return JsonSerializer.Deserialize<T>(stream, Json)!; }
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private static void ThrowIfFailed(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        if (response.IsSuccessStatusCode) return;
        // The service's problem body keeps the reason legible; non-JSON answers fall back to the status line.
        string? title = null;
        decimal? balance = null, needed = null;
        try
        {
            using var stream = response.Content.ReadAsStream(cancellationToken);
            using var problem = JsonDocument.Parse(stream);
            if (problem.RootElement.TryGetProperty("title", out var text) && text.ValueKind == JsonValueKind.String) title = text.GetString();
            if (problem.RootElement.TryGetProperty("balance", out var storedBalance) && storedBalance.ValueKind == JsonValueKind.Number) balance = storedBalance.GetDecimal();
            if (problem.RootElement.TryGetProperty("needed", out var requiredBalance) && requiredBalance.ValueKind == JsonValueKind.Number) needed = requiredBalance.GetDecimal();
        }
        catch (JsonException) { }
        // Without a problem title, the message names the status code and reason phrase. Balance
        // and needed are carried along only when the body held them as numbers.
        throw new WebApiException((int)response.StatusCode, title ?? $"The service answered {(int)response.StatusCode} {response.ReasonPhrase}.", balance, needed);
    }

    /// <summary>The failures an exchange of a batched send may turn into a recorded batch outcome: the service's (WebApiException) or the transport's (HttpRequestException, TaskCanceledException with a timeout origin). Programming errors and cancellations by the caller still break a run.</summary>
    private static bool IsFailedCall(Exception exception)
        => exception is WebApiException or HttpRequestException
            || exception is TaskCanceledException { InnerException: TimeoutException };
}
