// Stand-in for the club web service's own records: accounts, clubs, messages, vouchers, payments, kept in one JSON file.
using System.IO;
using System.Text.Json;
using Framework.WebApi.Client;

namespace ClubService;

/// <summary>
/// Keeps all of this service's records in one JSON file. Load reads that file; if it does not
/// exist, Load writes the seeded state (one owner, one user, one club, one plan) and returns it.
/// Save writes to a ".tmp" file first and then replaces the target, so a failed serialization or
/// write leaves the previous file untouched.
/// </summary>
public sealed class State
{
    public Owner Owner { get; set; } = new();
    public List<Account> Users { get; set; } = [];
    public List<Club> Clubs { get; set; } = [];
    public List<OfferedPlan> Plans { get; set; } = [];
    public BankAccount Transfer { get; set; }
    public decimal VatRate { get; set; }

    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static State Load(string path)
    {
        if (File.Exists(path)) return JsonSerializer.Deserialize<State>(File.ReadAllText(path), Json);
        var seed = Seed();
        seed.Save(path);
        return seed;
    }

    public void Save(string path)
    {
        var temp = path + ".tmp";
        File.WriteAllText(temp, JsonSerializer.Serialize(this, Json));
        if (File.Exists(path)) File.Delete(path);
        File.Move(temp, path);
    }

    /// <summary>One administrator, member of the club "MelsaTor" whose database is the local SQL Server stand-in's.</summary>
    public static State Seed() => new()
    {
        Owner = new Owner { Login = "owner", Password = "Owner!2345" },
        Users = [new Account { Email = "admin@club.local", Password = "Admin!2345", Clubs = ["MelsaTor"] }],
        Clubs =
        [
            new Club
            {
                Name = "MelsaTor", Database = "MelsaTor", DataSource = "localhost", Login = "melsator", Password = "MelsaTor!2345",
                CustomerGuid = new Guid("5b0c8a4e-3f7d-4c61-9a2e-1d6f0b7c9e21"),
                Portal = new ClubPortal(new Guid("0d6e2a91-7c4b-4f3a-8e15-6a9b3c2d1f40"), "https://portal.clubservice.example/melsator", "<iframe src=\"https://portal.clubservice.example/melsator\"></iframe>"),
            }
        ],
        Plans = [new OfferedPlan(new Guid("7a1f3c52-9e84-4b0d-a6c2-3d5e8f1b2c70"), "Βασικό", 120m, 300, ["secretariat", "benefits", "vouchers"])],
        Transfer = new BankAccount("Τράπεζα", "GR0000000000000000000000000", "Club service"),
        VatRate = 0.24m,
    };
}

public sealed class Owner
{
    public string Login { get; set; }
    public string Password { get; set; }
}

public sealed class Account
{
    public string Email { get; set; }
    public string Password { get; set; }
    public List<string> Clubs { get; set; } = [];
    public string Code { get; set; }
    public DateTimeOffset? CodeExpiresAt { get; set; }
}

public sealed class Club
{
    public string Name { get; set; }
    public string Database { get; set; }
    public string DataSource { get; set; }
    public string Login { get; set; }
    public string Password { get; set; }
    public Guid CustomerGuid { get; set; }
    public decimal Balance { get; set; }
    public ClubPortal Portal { get; set; }
    public List<string> VerifiedDomains { get; set; } = [];
    public List<VoucherCode> Vouchers { get; set; } = [];
    public List<Sent> Sms { get; set; } = [];
    public List<Sent> Emails { get; set; } = [];
    public List<Topup> Topups { get; set; } = [];
    public List<SubscriptionOrder> Orders { get; set; } = [];
}

/// <summary>One message of a send (SMS or e-mail): its stage moves on each time its log is asked for.</summary>
public sealed class Sent
{
    public string MessageId { get; set; }
    public string BulkId { get; set; }
    public string To { get; set; }
    public int Parts { get; set; }
    public decimal Price { get; set; }
    public int Stage { get; set; }
    public DateTimeOffset? DoneAt { get; set; }
}

public sealed class VoucherCode
{
    public int VoucherId { get; set; }
    public string Mobile { get; set; }
    public string Code { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
    public bool Cancelled { get; set; }
    public bool Used { get; set; }
}
