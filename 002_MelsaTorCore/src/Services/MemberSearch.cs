using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Xpo;
using MelsaTor.Core.Entities.Transactors;
namespace MelsaTor.Core.Services;

/// <summary>An in-memory index over every member, built for the quick-find box on the member list.</summary>
/// <remarks>
/// The <see cref="XPServerModeView"/> driving the grid filters its criteria to SQL, and a name is stored
/// accented and in either case -- a criterion written against it would have to reproduce both, which only the
/// same normalisation done twice could promise. Loading the full projection instead (a handful of strings and a
/// date per member) keeps the filtering in one place, where every keystroke can afford it.
///
/// Members are few enough for that: an association of the size Velvonia is sold to has in the hundreds, not the tens
/// of thousands. If that assumption ever breaks the fix is to keep the indexing and tokenise inside SQL, not to
/// grow this any further.
/// </remarks>
public sealed class MemberSearch
{
  /// <summary>Matches are capped: filtering a twenty-member club and a two-thousand-member one are the same gesture, and a result set nobody can read is worse than one that was cut short.</summary>
  public const int MaxResults = 50;

  /// <summary>
  /// Filled once by the constructor and never changed afterwards; every Find reads this same
  /// snapshot, so members added later show up only after another Load.
  /// </summary>
  private readonly List<MemberSearchEntry> _entries;

  /// <summary>
  /// The entries are copied into a list of their own, so a lazy sequence is enumerated only once
  /// and the index never changes under a search.
  /// </summary>
  public MemberSearch(IEnumerable<MemberSearchEntry> entries)
    => _entries = [.. entries];

  /// <summary>How many members were indexed; shown so a box that matches nothing is still explainable.</summary>
  public int Count => _entries.Count;

  /// <remarks>Read-only, like the grid it serves, so that filtering never opens a transaction that has to be resolved.</remarks>
  public static MemberSearch Load(Session session)
  {
    // Only the listed columns are fetched and no Member object is built, which keeps the load to
    // one projection query.
    var view = new XPView(session, typeof(Member));
    foreach (var property in new[] { nameof(Member.TransactorId), nameof(Member.LastName), nameof(Member.FirstName), nameof(Member.FatherName), nameof(Member.RegCode), nameof(Member.TaxNumber), nameof(Member.AMKA), nameof(Member.Mobile), nameof(Member.Phone), nameof(Member.UnRegisterDate) })
      view.AddProperty(property);
    // The key is converted with Convert.ToInt32 because a view record holds it as an object; the
    // leaving date is reduced to a flag here, so the date itself is never kept.
    return new(from ViewRecord record in view
               select new MemberSearchEntry(Convert.ToInt32(record[nameof(Member.TransactorId)]), record[nameof(Member.LastName)] as string, record[nameof(Member.FirstName)] as string, record[nameof(Member.FatherName)] as string, record[nameof(Member.RegCode)] as string, record[nameof(Member.TaxNumber)] as string, record[nameof(Member.AMKA)] as string, record[nameof(Member.Mobile)] as string, record[nameof(Member.Phone)] as string, Member.HasLeft(record[nameof(Member.UnRegisterDate)] as DateTime?)));
  }

  /// <summary>Every member matching <paramref name="text"/> -- all of its words, in any of its fields -- with exact codes first, then names that BEGIN with a word, then the rest, so that prefix matching only ever outranks the looser substring match and never hides it.</summary>
  public (IReadOnlyList<MemberSearchEntry> Matches, int Matched) Find(string text)
  {
    var tokens = Tokens(text);
    // Blank, whitespace-only or comma-only text matches nothing, rather than everything.
    if (tokens.Length == 0) return ([], 0);

    // Every word has to match, either as typed or in its Greek re-reading; the two spellings are
    // alternatives for the same word, so neither one adds a requirement.
    var matches = _entries.Where(entry => tokens.All(token => entry.Matches(token.Typed) || (token.Greek is not null && entry.Matches(token.Greek)))).ToList();
    // A lone membership number is an identity lookup, and should resolve to the member rather than to anyone who happens to share its digits.
    var identity = tokens[0];
    // The ranking uses the first word only, and an exact code wins only when it was typed alone.
    // Members who left sort after current ones even before the prefix rank, and Matched counts
    // every hit, not just the fifty that are kept.
    return ([.. matches.OrderBy(entry => tokens.Length == 1 && entry.HasCode(identity.Typed) ? 0 : 1)
                       .ThenBy(entry => entry.HasLeft)
                       .ThenBy(entry => entry.LastNameStartsWith(identity.Typed) || (identity.Greek is not null && entry.LastNameStartsWith(identity.Greek)) ? 0 : 1)
                       .ThenBy(entry => entry.Name, StringComparer.Create(CultureInfo.GetCultureInfo("el-GR"), ignoreCase: true))
                       .Take(MaxResults)],
            matches.Count);
  }

  /// <summary>A typed word held in two spellings: as it was typed, and re-read from the other keyboard layout (<see cref="FromEnglishKeyboard"/>). A surname is matched against both, since whoever types it is most likely in their OWN layout; a code is looked up as an exact match against the typed one only.</summary>
  private sealed record Token(string Typed, string? Greek);

  /// <summary>
  /// Whole words are split on space, tab and comma. A Greek spelling equal to the typed one is
  /// dropped, so digits and Greek text are never compared twice.
  /// </summary>
  private static Token[] Tokens(string? text)
    => [.. (text ?? string.Empty).Split([' ', '\t', ','], StringSplitOptions.RemoveEmptyEntries)
                                 .Select(word => (Typed: Normalize(word), Greek: FromEnglishKeyboard(word)))
                                 .Where(word => word.Typed.Length > 0)
                                 .Select(word => new Token(word.Typed, word.Greek == word.Typed ? null : word.Greek))];

  /// <summary>Lower case, no accents and a single Σ, so that comparison survives both; codes and phone numbers are left to the caller, which knows which of them to strip.</summary>
  public static string Normalize(string? text)
  {
    if (string.IsNullOrWhiteSpace(text))
      return string.Empty;

    var builder = new StringBuilder(text.Length);
    // FormD splits each accent into a separate mark so that the next check can drop it. For
    // example, "Ά" becomes "α" after lowering.
    foreach (var character in text.Trim().Normalize(NormalizationForm.FormD))
    {
      if (CharUnicodeInfo.GetUnicodeCategory(character) == UnicodeCategory.NonSpacingMark)
        continue;

      var lowered = char.ToLowerInvariant(character);
      // A final ς is folded into σ, so a surname typed in mid-word form still matches its stored
      // ending.
      builder.Append(lowered == 'ς' ? 'σ' : lowered);
    }

    // This recomposes whatever FormD split and no mark removal took away, so the result compares
    // the same way as text that was stored precomposed.
    return builder.ToString().Normalize(NormalizationForm.FormC);
  }

  /// <summary>
  /// Any run of characters that is not a letter or a digit separates words, so hyphenated or
  /// apostrophed names become separate searchable parts.
  /// </summary>
  internal static string[] Words(string? text)
    => Regex.Split(Normalize(text), @"[^\p{L}\p{Nd}]+").Where(word => word.Length > 0).ToArray();

  /// <summary>
  /// Only ASCII digits are kept, so "+30 210-123" becomes "30210123".
  /// </summary>
  internal static string Digits(string? text) => new([.. (text ?? string.Empty).Where(char.IsAsciiDigit)]);

  /// <summary>What a word typed in the OTHER keyboard layout stands for here, letter for letter as the Greek layout places them.</summary>
  internal static string FromEnglishKeyboard(string word)
  {
    // The two strings pair up letter for letter and must keep the same length and order; "q" has
    // no pair, so it stays as typed.
    const string latin = "abcdefghijklmnoprstuvwxyz";
    const string greek = "αβψδεφγηιξκλμνοπρστθωσχυζ";
    var builder = new StringBuilder(word.Length);
    foreach (var character in Normalize(word))
    {
      // A semicolon is dropped because on the Greek layout it is the accent key, not a letter.
      if (character == ';')
        continue;
      // The input is normalised first, so only lower case reaches this lookup.
      var index = latin.IndexOf(character);
      builder.Append(index < 0 ? character : greek[index]);
    }
    return builder.ToString();
  }
}

/// <summary>One member, as it is searched; deliberately nothing but plain values, so a keystroke never has to open a transaction.</summary>
public sealed class MemberSearchEntry
{
  private readonly string[] _names;
  private readonly string _lastName;
  private readonly string[] _codes;
  private readonly string[] _phones;

  public int MemberId { get; }
  public string Name { get; }
  public string FatherName { get; }
  public string RegCode { get; }
  public string TaxNumber { get; }
  public string Phone { get; }

  /// <summary>Set when the membership has ended; ranked last.</summary>
  public bool HasLeft { get; }

  public MemberSearchEntry(int memberId, string? lastName, string? firstName, string? fatherName, string? regCode, string? taxNumber, string? amka, string? mobile, string? phone, bool hasLeft)
  {
    MemberId = memberId;
    // The two names are joined by a space and trimmed, so a missing first or last name leaves no
    // stray blank.
    Name = $"{lastName} {firstName}".Trim();
    FatherName = fatherName?.Trim() ?? string.Empty;
    RegCode = regCode?.Trim() ?? string.Empty;
    TaxNumber = taxNumber?.Trim() ?? string.Empty;
    // Mobile takes precedence for display; the landline is shown only when no mobile is stored.
    Phone = (string.IsNullOrWhiteSpace(mobile) ? phone : mobile)?.Trim() ?? string.Empty;
    HasLeft = hasLeft;

    _names     = [.. MemberSearch.Words($"{lastName} {firstName} {fatherName}"), .. new[] { lastName, firstName, fatherName }.Select(MemberSearch.Normalize).Where(name => name.Length > 0)];
    _lastName  = MemberSearch.Normalize(lastName);
    // Codes lose their internal spaces so that a number typed without spacing still matches; empty
    // codes are dropped, so a blank field never matches.
    _codes     = new[] { regCode, taxNumber, amka }.Select(code => MemberSearch.Normalize(code).Replace(" ", string.Empty)).Where(code => code.Length > 0).ToArray();
    // Phone numbers are kept as digits only, so separators in the stored number never block a
    // match.
    _phones    = new[] { mobile, phone }.Select(MemberSearch.Digits).Where(digits => digits.Length > 0).ToArray();
  }

  internal bool Matches(string token)
    => _names.Any(name => name.StartsWith(token, StringComparison.Ordinal))
    || _codes.Any(code => code.StartsWith(token, StringComparison.Ordinal))
    || token.Length >= 4 && token.All(char.IsAsciiDigit) && _phones.Any(digits => digits.Contains(token, StringComparison.Ordinal));

  /// <summary>
  /// This is an exact match against the normalised codes, unlike the prefix test in Matches.
  /// </summary>
  internal bool HasCode(string token) => _codes.Contains(token);

  internal bool LastNameStartsWith(string token) => _lastName.StartsWith(token, StringComparison.Ordinal);

  public override string ToString() => Name;
}
