// Stand-in for the club web service: answers on 127.0.0.1 every endpoint 006's WebApiClient calls, from its State file.
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.Functions;
using Framework.Objects;
using Framework.WebApi.Client;

namespace ClubService;

public sealed class Server : IDisposable
{
    private const int MaxFailures = 5;
    private static readonly TimeSpan LockTime = TimeSpan.FromMinutes(15);
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private readonly HttpListener _listener = new();
    private readonly string _statePath;
    private readonly State _state;
    private readonly Action<string> _log;
    private readonly Dictionary<string, (string Kind, string Key, DateTimeOffset ExpiresAt)> _tokens = [];
    private readonly Dictionary<string, (int Count, DateTimeOffset? LockedUntil)> _failures = [];

    public Uri Address { get; }

    public Server(string statePath, int port, Action<string> log = null)
    {
        _statePath = statePath;
        _state = State.Load(statePath);
        _log = log ?? Console.WriteLine;
        Address = new Uri($"http://127.0.0.1:{port}/");
        _listener.Prefixes.Add(Address.ToString());
    }

    public void Start()
    {
        _listener.Start();
        new Thread(() =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }) { IsBackground = true }.Start();
        _log($"Club service on {Address} (state {_statePath})");
    }

    public void Dispose() => _listener.Close();

    private sealed class Answer(int status, object body) : Exception
    {
        public int Status { get; } = status;
        public object Body { get; } = body;
    }

    private static Answer Problem(int status, string title, decimal? balance = null, decimal? needed = null)
        => new(status, new { title, status, balance, needed });

    private void Handle(HttpListenerContext context)
    {
        int status = 200;
        object body;
        string contentType = "application/json; charset=utf-8";
        try
        {
            JsonElement request = default;
            if (context.Request.HasEntityBody)
            {
                using var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8);
                var text = reader.ReadToEnd();
                if (text.Length > 0) request = JsonDocument.Parse(text).RootElement;
            }
            var path = context.Request.Url.AbsolutePath.Trim('/');
            lock (_state)
            {
                body = Route(context.Request.HttpMethod, path.Split('/').Select(Uri.UnescapeDataString).ToArray(), request, context.Request.Headers["Authorization"]);
                if (context.Request.HttpMethod != "GET") _state.Save(_statePath);
            }
            if (body is string page) contentType = "text/html; charset=utf-8";
        }
        catch (Answer answer)
        {
            status = answer.Status;
            body = answer.Body;
        }
        catch (Exception exception) when (exception is JsonException or InvalidOperationException or FormatException or KeyNotFoundException)
        {
            status = 400;
            body = new { title = "Μη έγκυρο αίτημα: " + exception.Message, status };
        }
        var bytes = body is string html ? Encoding.UTF8.GetBytes(html) : JsonSerializer.SerializeToUtf8Bytes(body, body.GetType(), Json);
        try
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception exception) when (exception is HttpListenerException or IOException) { }
    }

    private object Route(string method, string[] p, JsonElement b, string authorization)
    {
        string route = method + " " + string.Join("/", p.Select((part, i) => i > 0 && (Guid.TryParse(part, out _) || int.TryParse(part, out _) || p[i - 1] is "domains" or "accounts") ? "*" : part));
        switch (route)
        {
            case "POST auth/token": return ClubSignIn(b);
            case "POST auth/user": return UserSignIn(b);
            case "POST auth/user/connect": return Connect(b, authorization);
            case "POST auth/user/code": return SendCode(b);
            case "POST auth/user/code/confirm": return ConfirmCode(b);
            case "POST auth/user/password": return ChangePassword(b);
            case "POST admin/token": return OwnerSignIn(b);
            case "POST admin/accounts/*/adjust": Authorize(authorization, "owner"); return Adjust(p[2], b);
            case "GET pay/orders/*" or "GET pay/topups/*": return "<html><body><h1>Πληρωμή</h1><p>Εδώ δεν γίνονται πληρωμές με κάρτα: η πληρωμή μένει ανοιχτή.</p></body></html>";
        }
        var club = ClubOf(authorization);
        switch (route)
        {
            case "GET balance": return new { balance = club.Balance };
            case "GET subscription" or "GET licence": throw Problem(403, "Η άδεια χρήσης δεν δίνεται από αυτή την υπηρεσία.");
            case "GET portal": return club.Portal ?? throw Problem(404, "Ο σύλλογος δεν έχει πύλη.");
            case "POST subscription/quote": return Quote(Text(b, "kind"), Plan(b));
            case "POST subscription/orders": return PlaceOrder(club, b);
            case "GET subscription/orders/*": return Placed(Order(club, p[2]));
            case "POST subscription/orders/*/cancel":
                var order = Order(club, p[2]);
                if (order.IsOpen) club.Orders[club.Orders.IndexOf(order)] = order = order with { Status = "cancelled" };
                return Placed(order);
            case "POST sms/send": return SendSms(club, b);
            case "POST sms/logs": return SmsLogs(club, b);
            case "POST email/send": return SendEmail(club, b);
            case "POST email/logs": return EmailLogs(club, b);
            case "POST email/validate": return Validate(club, b);
            case "GET email/domains/*": return Domain(club, p[2]);
            case "POST topups": return CreateTopup(club, b);
            case "GET topups/*": return Topup(club, p[1]);
            case "POST topups/*/cancel":
                var topup = Topup(club, p[1]);
                if (topup.Status == TopupStatus.Open) club.Topups[club.Topups.IndexOf(topup)] = topup = topup with { Status = TopupStatus.Expired };
                return topup;
            case "POST vouchers/issue": return IssueVoucher(club, b.GetProperty("voucherId").GetInt32());
            case "POST vouchers/cancel": return CancelVoucher(club, b.GetProperty("voucherId").GetInt32());
            case "GET vouchers/*/code": return VoucherStatus(club, int.Parse(p[1]));
            case "POST users": return AddUser(club, Text(b, "email"));
        }
        throw Problem(404, "Άγνωστη διεύθυνση: " + method + " " + string.Join("/", p));
    }

    // ── sign-in doors ─────────────────────────────────────────────────────────

    private object ClubSignIn(JsonElement b)
    {
        var database = Text(b, "database");
        var club = _state.Clubs.FirstOrDefault(c => Same(c.Database, database));
        CheckAttempt("club:" + database, club != null && club.Login == Text(b, "login") && club.Password == Text(b, "password"));
        var (token, expiresAt) = Token("club", club.Database);
        return new { token, expiresAt, balance = club.Balance };
    }

    private object OwnerSignIn(JsonElement b)
    {
        CheckAttempt("owner", _state.Owner.Login == Text(b, "login") && _state.Owner.Password == Text(b, "password"));
        var (token, expiresAt) = Token("owner", _state.Owner.Login);
        return new { token, expiresAt, balance = 0m };
    }

    private object UserSignIn(JsonElement b)
    {
        var user = User(Text(b, "email"));
        CheckAttempt("user:" + Text(b, "email")?.ToLowerInvariant(), user?.Password != null && user.Password == Text(b, "password"));
        return SignedIn(user);
    }

    private UserSignIn SignedIn(Account user)
    {
        var clubs = ClubsOf(user).Select(c => new UserClub(c.Database, c.Name)).ToList();
        if (clubs.Count == 0) throw Problem(403, "Ο λογαριασμός δεν είναι ενεργός σε κανέναν σύλλογο.");
        var (token, expiresAt) = Token("user", user.Email);
        // Pending: the user's clubs whose database keeps another password for this email (the program offers to unify them).
        var pending = InClubDatabases(user, session => session.ExecuteScalar("SELECT [Password] FROM dbo.tblUser WHERE LOWER([Email]) = LOWER(@email)", ["@email"], [user.Email]) as string)
            .Count(stored => stored != null && !Same(stored.TrimEnd(), user.Password?.EncryptString()));
        return new UserSignIn(token, expiresAt, user.Email, clubs, pending);
    }

    private object Connect(JsonElement b, string authorization)
    {
        var user = User(Authorize(authorization, "user"));
        var database = Text(b, "database");
        var club = _state.Clubs.FirstOrDefault(c => Same(c.Database, database) && user.Clubs.Any(d => Same(d, c.Database)))
            ?? throw Problem(403, "Ο λογαριασμός δεν ανήκει σε αυτόν τον σύλλογο.");
        return new ClubConnection(club.Name, club.DataSource, club.Database, club.Login, club.Password, club.CustomerGuid);
    }

    private object SendCode(JsonElement b)
    {
        var email = Text(b, "email");
        if (!IsAddress(email)) throw Problem(400, "Μη έγκυρη διεύθυνση e-mail.");
        var user = User(email);
        // An unknown address gets the same answer, so the door tells nobody which addresses exist.
        if (user != null) IssueCode(user, "Κωδικός");
        return new { sent = true };
    }

    private void IssueCode(Account user, string what)
    {
        user.Code = RandomDigits(6);
        user.CodeExpiresAt = DateTimeOffset.UtcNow.AddMinutes(30);
        _log($"{what} για {user.Email}: {user.Code}");
    }

    private object ConfirmCode(JsonElement b)
    {
        var email = Text(b, "email");
        var user = User(email);
        CheckAttempt("user:" + email?.ToLowerInvariant(), user?.Code != null && user.Code == Text(b, "code") && user.CodeExpiresAt > DateTimeOffset.UtcNow);
        user.Password = Text(b, "password");
        user.Code = null;
        user.CodeExpiresAt = null;
        WritePassword(user);
        return SignedIn(user);
    }

    private object ChangePassword(JsonElement b)
    {
        var email = Text(b, "email");
        var user = User(email);
        CheckAttempt("user:" + email?.ToLowerInvariant(), user?.Password != null && user.Password == Text(b, "password"));
        user.Password = Text(b, "newPassword");
        WritePassword(user);
        return new { changed = true };
    }

    /// <summary>
    /// The service keeps its clubs' databases: a new password goes into the user's row of each of the user's clubs (on the
    /// SQL Server stand-in's store), encrypted as the program keeps it, since the program's login checks it there.
    /// </summary>
    private void WritePassword(Account user)
        => InClubDatabases(user, session => session.ExecuteNonQuery("UPDATE dbo.tblUser SET [Password] = @password WHERE LOWER([Email]) = LOWER(@email)",
            ["@password", "@email"], [user.Password.EncryptString(), user.Email])).ToList();

    private IEnumerable<Club> ClubsOf(Account user) => _state.Clubs.Where(c => user.Clubs.Any(d => Same(d, c.Database)));

    /// <summary>Runs the call on the database of each of the user's clubs.</summary>
    private IEnumerable<T> InClubDatabases<T>(Account user, Func<Session, T> call) => ClubsOf(user).Select(club => InClubDatabase(club, call));

    /// <summary>Runs the call on the club's database; a club with no database yet gives the default.</summary>
    private static T InClubDatabase<T>(Club club, Func<Session, T> call)
    {
        var connection = new DatabaseConfigurationCore { DataSource = club.DataSource, InitialCatalog = club.Database, UserId = club.Login, Password = club.Password }.ConnectionString;
        if (!File.Exists(MSSqlConnectionProvider.DatabaseFile(connection))) return default;
        var store = XpoDefault.GetConnectionProvider(connection, AutoCreateOption.None);
        using (store as IDisposable)
            return call(new Session(new SimpleDataLayer(store)));
    }

    private (string Token, DateTimeOffset ExpiresAt) Token(string kind, string key)
    {
        var token = RandomDigits(32);
        var expiresAt = DateTimeOffset.UtcNow.AddHours(1);
        _tokens[token] = (kind, key, expiresAt);
        return (token, expiresAt);
    }

    /// <summary>Counts failed attempts per door and name: after five in a row the door stays shut for 15 minutes (429).</summary>
    private void CheckAttempt(string key, bool accepted)
    {
        var now = DateTimeOffset.UtcNow;
        _failures.TryGetValue(key, out var failures);
        if (failures.LockedUntil > now) throw Problem(429, "Πολλές αποτυχημένες προσπάθειες· δοκιμάστε ξανά σε 15 λεπτά.");
        if (accepted) { _failures.Remove(key); return; }
        var count = failures.Count + 1;
        _failures[key] = count >= MaxFailures ? (0, now + LockTime) : (count, null);
        throw Problem(401, "Λάθος στοιχεία σύνδεσης.");
    }

    private string Authorize(string authorization, string kind)
    {
        var token = authorization?.StartsWith("Bearer ") == true ? authorization.Substring(7).Trim() : null;
        if (token != null && _tokens.TryGetValue(token, out var session) && session.Kind == kind && session.ExpiresAt > DateTimeOffset.UtcNow) return session.Key;
        throw Problem(401, "Η σύνδεση έληξε ή δεν έγινε.");
    }

    private Club ClubOf(string authorization)
    {
        var database = Authorize(authorization, "club");
        return _state.Clubs.First(c => Same(c.Database, database));
    }

    private object Adjust(string account, JsonElement b)
    {
        var club = _state.Clubs.FirstOrDefault(c => Same(c.Database, account)) ?? throw Problem(404, "Άγνωστος λογαριασμός.");
        club.Balance += b.GetProperty("amount").GetDecimal();
        _log($"Υπόλοιπο {club.Database}: {club.Balance:0.00} ({Text(b, "reason")})");
        return new { balance = club.Balance };
    }

    // ── billing: quotes, orders and top-ups stay unpaid ───────────────────────

    private OfferedPlan Plan(JsonElement b)
    {
        var id = b.GetProperty("planId").GetGuid();
        return _state.Plans.FirstOrDefault(p => p.PlanId == id) ?? throw Problem(404, "Άγνωστο πρόγραμμα.");
    }

    private SubscriptionQuote Quote(string kind, OfferedPlan plan)
    {
        var start = DateOnly.FromDateTime(DateTime.Today);
        var end = DateOnly.FromDateTime(DateTime.Today.AddYears(1).AddDays(-1));
        var vat = Math.Round(plan.Price * _state.VatRate, 2);
        return new SubscriptionQuote(kind, plan.PlanId, plan.Name, plan.Price, start, end, plan.Modules, [new QuoteLine(plan.Name, plan.Price, plan.Price)], plan.Price, vat, plan.Price + vat);
    }

    private PlacedOrder PlaceOrder(Club club, JsonElement b)
    {
        var quote = Quote(Text(b, "kind"), Plan(b));
        var id = Guid.NewGuid();
        var order = new SubscriptionOrder(id, club.Database, quote.Kind, quote.PlanId, quote.PlanName, quote.PlanPrice, quote.Modules, quote.PeriodStart, quote.PeriodEnd,
            quote.Net, quote.Vat, quote.Total, Text(b, "method"), "open", null, "ORD-" + id.ToString("N").Substring(0, 8).ToUpperInvariant(), null, null, null, DateTimeOffset.Now, null);
        club.Orders.Add(order);
        return Placed(order);
    }

    private PlacedOrder Placed(SubscriptionOrder order)
        => new(order, order.Method == "card" ? new Uri(Address, "pay/orders/" + order.OrderId).ToString() : null, order.Method == "transfer" ? _state.Transfer : null);

    private static SubscriptionOrder Order(Club club, string id)
        => club.Orders.FirstOrDefault(o => o.OrderId == Guid.Parse(id)) ?? throw Problem(404, "Άγνωστη παραγγελία.");

    private Topup CreateTopup(Club club, JsonElement b)
    {
        var amount = b.GetProperty("amount").GetDecimal();
        if (amount < Estimates.MinimumTopup) throw Problem(400, $"Το ελάχιστο ποσό είναι {Estimates.MinimumTopup:0.00} €.");
        var id = Guid.NewGuid();
        var topup = new Topup(id, TopupStatus.Open, amount, null, new Uri(Address, "pay/topups/" + id).ToString(), club.Balance);
        club.Topups.Add(topup);
        return topup;
    }

    private static Topup Topup(Club club, string id)
    {
        var topup = club.Topups.FirstOrDefault(t => t.TopupId == Guid.Parse(id)) ?? throw Problem(404, "Άγνωστη ανανέωση υπολοίπου.");
        return topup with { Balance = club.Balance };
    }

    private static void Charge(Club club, decimal needed)
    {
        if (club.Balance < needed) throw Problem(402, "Το υπόλοιπο δεν φτάνει.", club.Balance, needed);
        club.Balance -= needed;
    }

    // ── SMS and e-mail ────────────────────────────────────────────────────────

    /// <summary>Parts of a text: 160/153 characters in the plain alphabet, 70/67 when it needs Unicode (Greek).</summary>
    private static int Parts(string text)
    {
        text ??= "";
        var unicode = text.Any(c => c > 126);
        int single = unicode ? 70 : 160, part = unicode ? 67 : 153;
        return text.Length <= single ? 1 : (text.Length + part - 1) / part;
    }

    private object SendSms(Club club, JsonElement b)
    {
        var recipients = List(b, "recipients");
        var parts = Parts(Text(b, "text"));
        var price = parts * Estimates.SmsPart;
        Charge(club, price * recipients.Count);
        var bulkId = Guid.NewGuid().ToString("N");
        var sent = recipients.Select(r => new Sent { MessageId = Guid.NewGuid().ToString("N"), BulkId = bulkId, To = r, Parts = parts, Price = price }).ToList();
        club.Sms.AddRange(sent);
        var messages = sent.Select(s => new SmsMessage(s.MessageId, s.To, SmsStatus(s).Status, SmsStatus(s).Group)).ToList();
        return new SmsSendResponse([new SmsSendResult(bulkId, messages)], price * recipients.Count, club.Balance);
    }

    private static (string Status, string Group) SmsStatus(Sent s) => s.Stage switch
    {
        0 => ("PENDING_ACCEPTED", "PENDING"),
        1 => ("PENDING_ENROUTE", "PENDING"),
        _ => ("DELIVERED_TO_HANDSET", "DELIVERED"),
    };

    private static (string Status, string Group) EmailStatus(Sent s) => s.Stage switch
    {
        0 => ("PENDING_ACCEPTED", "PENDING"),
        1 => ("PENDING_DELIVERY", "PENDING"),
        _ => ("DELIVERED", "DELIVERED"),
    };

    /// <summary>The messages of the asked bulks, each moved one stage on: accepted, en route, delivered.</summary>
    private static List<Sent> Advance(List<Sent> sent, JsonElement b)
    {
        var ids = new HashSet<string>(List(b, "bulkIds"));
        var asked = sent.Where(s => ids.Contains(s.BulkId)).ToList();
        foreach (var s in asked.Where(s => s.Stage < 2))
            if (++s.Stage == 2) s.DoneAt = DateTimeOffset.Now;
        return asked;
    }

    private object SmsLogs(Club club, JsonElement b)
    {
        var asked = Advance(club.Sms, b);
        var logs = asked.Select(s => new SmsLog(s.MessageId, s.BulkId, s.To, SmsStatus(s).Status, SmsStatus(s).Group, null, Estimates.SmsPart, "EUR", s.Parts, s.DoneAt)).ToList();
        return new SmsLogsResponse(logs, club.Balance, asked.ToDictionary(s => s.MessageId, s => s.Price));
    }

    private object SendEmail(Club club, JsonElement b)
    {
        var recipients = List(b, "recipients");
        Charge(club, Estimates.Email * recipients.Count);
        var fromAddress = Text(b, "fromAddress");
        var verified = IsAddress(fromAddress) && club.VerifiedDomains.Any(d => Same(d, fromAddress.Split('@')[1]));
        var bulkId = Guid.NewGuid().ToString("N");
        var sent = recipients.Select(r => new Sent { MessageId = Guid.NewGuid().ToString("N"), BulkId = bulkId, To = r, Parts = 1, Price = Estimates.Email }).ToList();
        club.Emails.AddRange(sent);
        var messages = sent.Select(s => new EmailMessage(s.MessageId, s.To, EmailStatus(s).Status)).ToList();
        return new EmailSendResponse([new EmailSendResult(bulkId, messages)], Estimates.Email * recipients.Count, club.Balance,
            verified ? fromAddress : "no-reply@clubservice.local", !verified && !string.IsNullOrEmpty(fromAddress));
    }

    private object EmailLogs(Club club, JsonElement b)
    {
        var asked = Advance(club.Emails, b);
        var logs = asked.Select(s => new EmailLog(s.MessageId, s.BulkId, s.To, EmailStatus(s).Status, EmailStatus(s).Group, null, s.Price, "EUR", s.DoneAt)).ToList();
        return new EmailLogsResponse(logs, club.Balance, asked.ToDictionary(s => s.MessageId, s => s.Price));
    }

    private object Validate(Club club, JsonElement b)
    {
        var addresses = List(b, "addresses");
        Charge(club, Estimates.AddressCheck * addresses.Count);
        var results = addresses.Select(a => new AddressCheckResult(a, IsAddress(a) ? AddressStatus.Valid : AddressStatus.InvalidSyntax)).ToList();
        return new AddressCheckResponse(results, Estimates.AddressCheck * addresses.Count, club.Balance);
    }

    private static EmailDomain Domain(Club club, string domain)
    {
        var active = club.VerifiedDomains.Any(d => Same(d, domain));
        return new EmailDomain(domain, active,
        [
            new EmailDnsRecord("TXT", domain, "v=spf1 include:clubservice.local ~all", active),
            new EmailDnsRecord("CNAME", "mail._domainkey." + domain, "dkim.clubservice.local", active),
        ]);
    }

    // ── vouchers ──────────────────────────────────────────────────────────────

    private static VoucherCode LiveCode(Club club, int voucherId)
        => club.Vouchers.LastOrDefault(v => v.VoucherId == voucherId && !v.Cancelled && v.ExpiresAt > DateTimeOffset.UtcNow);

    private object IssueVoucher(Club club, int voucherId)
    {
        // The mobile of the voucher's member, from the club's database.
        var mobile = (InClubDatabase(club, session => session.ExecuteScalar(
            "SELECT t.[Mobile] FROM dbo.tblVoucher v JOIN dbo.tblTransactor t ON t.[TransactorId] = v.[TransactorId] WHERE v.[VoucherId] = @voucherId",
            ["@voucherId"], [voucherId])) as string)?.Trim();
        if (string.IsNullOrEmpty(mobile)) throw Problem(400, "Το μέλος του κουπονιού δεν έχει κινητό.");
        var live = LiveCode(club, voucherId);
        if (live != null) throw Problem(409, live.Used ? "Ο κωδικός του κουπονιού έχει ήδη χρησιμοποιηθεί." : "Ο κωδικός του κουπονιού έχει ήδη σταλεί· ακυρώστε τον πρώτα.");
        Charge(club, Estimates.SmsPart);
        var code = new VoucherCode { VoucherId = voucherId, Mobile = mobile, Code = RandomDigits(8), ExpiresAt = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(31), TimeSpan.Zero) };
        club.Vouchers.Add(code);
        _log($"Κουπόνι {voucherId} προς {mobile}: {code.Code}");
        return new VoucherIssued(mobile, code.ExpiresAt, Estimates.SmsPart, club.Balance);
    }

    private static object CancelVoucher(Club club, int voucherId)
    {
        var live = LiveCode(club, voucherId);
        if (live == null || live.Used) return new VoucherCancelled(false, live?.Used == true);
        live.Cancelled = true;
        return new VoucherCancelled(true, false);
    }

    private static object VoucherStatus(Club club, int voucherId)
    {
        var live = LiveCode(club, voucherId);
        return new VoucherCodeStatus(live != null, live?.Used == true, live?.Mobile, live?.ExpiresAt);
    }

    // ── users ─────────────────────────────────────────────────────────────────

    private object AddUser(Club club, string email)
    {
        if (!IsAddress(email)) return new UserAdded(UserAddedStatus.NotInvited);
        var user = User(email);
        if (user != null)
        {
            if (!user.Clubs.Any(d => Same(d, club.Database))) user.Clubs.Add(club.Database);
            return new UserAdded(UserAddedStatus.Linked);
        }
        user = new Account { Email = email.Trim(), Clubs = [club.Database] };
        _state.Users.Add(user);
        IssueCode(user, "Πρόσκληση: κωδικός πρώτου κωδικού πρόσβασης");
        return new UserAdded(UserAddedStatus.Invited);
    }

    // ── helpers ───────────────────────────────────────────────────────────────

    private Account User(string email) => _state.Users.FirstOrDefault(u => Same(u.Email, email?.Trim()));

    private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static string Text(JsonElement b, string name)
        => b.ValueKind == JsonValueKind.Object && b.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

    private static List<string> List(JsonElement b, string name)
        => b.ValueKind == JsonValueKind.Object && b.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.Array
            ? value.EnumerateArray().Select(v => v.GetString()?.Trim()).Where(v => !string.IsNullOrEmpty(v)).ToList()
            : [];

    private static bool IsAddress(string address)
    {
        if (string.IsNullOrWhiteSpace(address)) return false;
        try { var parsed = new MailAddress(address.Trim()); return parsed.Address == address.Trim() && parsed.Host.Contains('.'); }
        catch (FormatException) { return false; }
    }

    private static string RandomDigits(int count)
    {
        var bytes = new byte[count];
        using (var random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
        return new string(bytes.Select(x => (char)('0' + x % 10)).ToArray());
    }
}
