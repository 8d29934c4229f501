using System.Globalization;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using MelsaTor.Core.Entities.Transactors;
using Texts = MelsaTor.Core.Localization.Entities.Accounting.BankStatementLine;

namespace MelsaTor.Core.Services;

/// <summary>
/// Finds the members a statement line may come from: by registration code, tax number or bank account
/// in its texts (strong grounds), or by the member's full name (weaker). Anonymised members are left out.
/// </summary>
public sealed class BankMatcher
{
    /// <summary>A member the line may belong to, with the ground as text; a higher Score is a stronger ground.</summary>
    public sealed record Candidate(int MemberId, string Name, string Reason, int Score, bool Active);

    private sealed record Known(int Id, string Name, string? RegCode, string? TaxNumber, string? Account, string[] Names, bool Active);

    private readonly List<Known> _members;

    public BankMatcher(Session session, DateTime? today = null)
    {
        var day = (today ?? DateTime.Today).Date;
        _members = new XPCollection<Member>(session, CriteriaOperator.Parse("[Anonymised] Is Null"))
            .Select(m => new Known(m.TransactorId, $"{m.LastName} {m.FirstName}".Trim(), Clean(m.RegCode), Digits(m.TaxNumber),
                Digits(m.BankAccountNumber), [Plain(m.LastName), Plain(m.FirstName)], m.IsMemberOn(day)))
            .ToList();
    }

    /// <summary>The candidates, strongest ground first, members of today before former ones.</summary>
    public List<Candidate> Find(BankStatement.Line line)
    {
        var text = string.Join(" ", line.Description, line.Payer, line.Reference);
        var words = new HashSet<string>(Plain(text).Split([' ', ',', ';', ':', '/', '-', '.', '(', ')', '#', '*', '|', '·'], StringSplitOptions.RemoveEmptyEntries));
        var digits = Digits(text) ?? string.Empty;
        var candidates = new List<Candidate>();
        foreach (var member in _members)
        {
            (string Reason, int Score)? ground =
                member.RegCode is { Length: >= 3 } code && words.Contains(Plain(code)) ? (string.Format(Texts.ReasonRegCode, code), 3)
                : member.TaxNumber is { Length: 9 } tax && digits.Contains(tax) ? (string.Format(Texts.ReasonTaxNumber, tax), 3)
                : member.Account is { Length: >= 10 } account && digits.Contains(account) ? (Texts.ReasonAccount, 3)
                : member.Names.All(n => n.Length > 1 && n.Split(' ').All(words.Contains)) ? (string.Format(Texts.ReasonName, member.Name), 2)
                : null;
            if (ground is { } g) candidates.Add(new Candidate(member.Id, member.Name, g.Reason, g.Score, member.Active));
        }
        return candidates.OrderByDescending(c => c.Score).ThenByDescending(c => c.Active).ThenBy(c => c.Name, StringComparer.CurrentCulture).ToList();
    }

    /// <summary>Certain when one candidate alone has the strongest ground.</summary>
    public static bool IsCertain(List<Candidate> candidates)
        => candidates.Count == 1 || candidates.Count > 1 && candidates[0].Score > candidates[1].Score;

    private static string? Clean(string? text) => string.IsNullOrWhiteSpace(text) ? null : text!.Trim();

    private static string? Digits(string? text)
        => text == null ? null : new string(text.Where(char.IsDigit).ToArray()) is { Length: > 0 } d ? d : null;

    /// <summary>Upper case without accents, so ΠΑΠΑΔΟΠΟΥΛΟΣ matches Παπαδόπουλος (the final sigma made plain first: Mono leaves ς as it is).</summary>
    private static string Plain(string? text)
        => new string((text ?? string.Empty).Trim().Normalize(NormalizationForm.FormD)
            .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray())
            .Replace('ς', 'σ').ToUpperInvariant();
}
