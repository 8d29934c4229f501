/*
 * BankStatement.Read loads a statement file into a sheet. Guess finds the header row and the date,
 * amount or credit and debit, and description columns. Lines turns the data rows into dated,
 * signed amounts with fingerprints and collects the rows it cannot read. BankImport.Prepare
 * matches those lines to members or accounts, and Record books the ticked ones. Sheet writes the
 * text to a temporary file because Read takes a path.
 */
using System.IO;
using System.Text;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class BankTests
{
    /// <summary>
    /// Writes UTF-8 with a byte order mark, lets the extension choose the reader, and deletes the
    /// file even when Read throws.
    /// </summary>
    internal static BankStatement.Sheet Sheet(string text, string extension = ".csv")
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        File.WriteAllText(path, text, new UTF8Encoding(true));
        try { return BankStatement.Read(path); } finally { File.Delete(path); }
    }

    [Fact]
    public void StatementSheetIsReadThroughTheGuessedColumns()
    {
        // A bank title row, then the header, semicolon separators, amounts with dot thousands and
        // comma decimals, a quoted description holding a semicolon, a blank line, a repeat of the
        // first line and a row whose date does not parse.
        var sheet = Sheet("Τράπεζα Δοκιμών;;;\nΗμερομηνία;Αιτιολογία;Πίστωση;Χρέωση\n05/03/2025;ΚΑΤΑΘΕΣΗ ΜΜ-0042;1.234,50;\n06/03/2025;\"Προμήθεια; τράπεζας\";;2,00\n\n07/03/2025;ΚΑΤΑΘΕΣΗ ΜΜ-0042;1.234,50;\nχθες;λάθος;5;\n");
        var columns = BankStatement.Guess(sheet);
        var unrecognised = new List<string>();
        var lines = BankStatement.Lines(sheet, columns, unrecognised);

        // HeaderRow counts from 0, so 1 is the header line after the title.
        Assert.Equal((1, "Ημερομηνία", "Πίστωση", "Χρέωση", "Αιτιολογία"), (columns.HeaderRow, columns.Date, columns.Credit, columns.Debit, columns.Description));
        // Row counts file lines from 1, blank line included, so the rows are 3, 4 and 6. A debit
        // comes out negative: 2,00 gives -2. The text 1.234,50 gives 1234.50.
        Assert.Equal([(3, new DateTime(2025, 3, 5), 1234.50m), (4, new DateTime(2025, 3, 6), -2m), (6, new DateTime(2025, 3, 7), 1234.50m)],
            lines.Select(l => (l.Row, l.Date, l.Amount)));
        Assert.Equal("Προμήθεια; τράπεζας", lines[1].Description);
        Assert.NotEqual(lines[0].Fingerprint, lines[2].Fingerprint);
        // Only row 7, whose date does not parse, is reported, and its message carries the row
        // number.
        Assert.Contains("7", Assert.Single(unrecognised));
    }

    [Fact]
    public void SameLineTwiceInOneFileGetsTwoFingerprintsThatRepeatOnRereading()
    {
        // Comma-separated with ISO dates. The quoted "10,00" still reads as 10.
        const string text = "Date,Amount,Description\n2025-01-10,\"10,00\",Dues\n2025-01-10,\"10,00\",Dues\n";
        List<BankStatement.Line> Read() { var s = Sheet(text); return BankStatement.Lines(s, BankStatement.Guess(s), []); }
        var (first, second) = (Read(), Read());

        Assert.Equal([10m, 10m], first.Select(l => l.Amount));
        Assert.NotEqual(first[0].Fingerprint, first[1].Fingerprint);
        // Fingerprints differ between repeats within one file yet come out the same on every
        // reading, which lets a later import recognise lines it has already booked.
        Assert.Equal(first.Select(l => l.Fingerprint), second.Select(l => l.Fingerprint));
    }

    [Fact]
    public void ColumnsWithoutDateAreIncompleteAndOldXlsIsRefused()
    {
        // Without a date column the guess is incomplete. The .xls extension is refused by Read,
        // and malformed JSON yields null rather than an exception.
        Assert.False(BankStatement.Guess(Sheet("Ποσό;Περιγραφή\n5;x\n")).IsComplete);
        Assert.Throws<NotSupportedException>(() => Sheet("x", ".xls"));
        Assert.Null(BankStatement.Columns.FromJson("{oops"));
    }
}

public class BankImportTests : DbTest
{
    [Fact]
    public void StatementLinesAreMatchedToMembersAndBookedOnce()
    {
        using var s = Session();
        var byCode = NewMember(s, "Αλεξίου", "Νίκος", "1042");
        var byTax = NewMember(s, "Βασιλείου", "Άννα", "7");
        byTax.TaxNumber = "123456789";
        var byName = NewMember(s, "Παπαδόπουλος", "Γιώργος", "8");
        NewMember(s, "Κωνσταντίνου", "Ελένη", "9");
        NewMember(s, "Κωνσταντίνου", "Ελένη", "10");
        var debt = Debt(s, byCode, 30m, new DateTime(2025, 1, 1));
        var bank = new Bank(s) { Name = "Τράπεζα" };
        bank.Save();
        s.CommitChanges();

        // The lines match in turn by member code in the description, by tax number, and by the
        // name column. A name shared by two members matches both. No match is found for the fifth
        // line, and the last line is a negative charge.
        var sheet = BankTests.Sheet("Ημερομηνία;Ποσό;Αιτιολογία;Επωνυμία\n03/02/2025;30,00;ΣΥΝΔΡΟΜΗ 1042;\n04/02/2025;20,00;ΚΑΤΑΘΕΣΗ ΑΦΜ 123456789;\n" +
            "05/02/2025;15,00;ΕΙΣΦΟΡΑ;ΠΑΠΑΔΟΠΟΥΛΟΣ ΓΙΩΡΓΟΣ\n06/02/2025;10,00;ΕΙΣΦΟΡΑ;ΚΩΝΣΤΑΝΤΙΝΟΥ ΕΛΕΝΗ\n07/02/2025;5,00;ΑΓΝΩΣΤΟΣ;\n08/02/2025;-2,00;ΠΡΟΜΗΘΕΙΑ;\n");
        var lines = BankStatement.Lines(sheet, BankStatement.Guess(sheet), []);
        var entries = BankImport.Prepare(s, bank.BankId, lines);

        Assert.Equal([(byCode.TransactorId, true), (byTax.TransactorId, true), (byName.TransactorId, true)],
            entries.Take(3).Select(e => (e.MemberId!.Value, e.Ticked)));
        // With two candidates, the line is left unticked for the user to choose.
        Assert.Equal((2, false), (entries[3].Candidates.Count, entries[3].Ticked));
        // An unmatched deposit still expects a member but has none, so it is incomplete. The
        // negative line is booked against an account instead.
        Assert.Equal((BankImport.Action.Member, null, false), (entries[4].Action, entries[4].MemberId, entries[4].IsComplete));
        Assert.Equal(BankImport.Action.Account, entries[5].Action);

        var result = BankImport.Record(s, bank.BankId, entries);
        // Only the three ticked member lines are booked: 30 + 20 + 15 = 65.
        Assert.Equal((3, 65m, 0), (result.Payments, result.PaymentsAmount, result.Skipped));
        Assert.Equal(0m, debt.Remain);
        // The member matched by tax number had no debt, so the 20 stays as credit.
        Assert.Equal(20m, byTax.GetCredit());

        var again = BankImport.Prepare(s, bank.BankId, BankStatement.Lines(sheet, BankStatement.Guess(sheet), []));
        // Preparing the same lines again marks the three booked lines as imported.
        Assert.Equal([true, true, true, false, false, false], again.Select(e => e.Imported));
    }
}
