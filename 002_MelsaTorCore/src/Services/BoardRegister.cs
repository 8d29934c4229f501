using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Common.Enums;
using Framework.Functions;

namespace MelsaTor.Core.Services
{
    /// <summary>
    /// Συγκρότηση του δ.σ. από την εκλογοαπογραφή της τρέχουσας συνέλευσης
    /// και παραγωγή του πρωτοκόλλου συγκρότησης.
    /// </summary>
    public static class BoardRegister
    {
        /// <summary>
        /// Συγκροτεί το δ.σ. από την εκλογοαπογραφή της τρέχουσας συνέλευσης:
        /// μέλη (με τη σειρά επιτυχίας) και αναπληρωτές. Δεν γίνονται καταχωρίσεις·
        /// τις επιβεβαιώνει ο χρήστης από την εμφανιζόμενη οθόνη.
        /// </summary>
        public static BoardTerm FromElection(Session session, int electionId)
        {
            var election = session.GetObjectByKey<Election>(electionId, true)
                ?? throw new Objects.Exceptions.AssemblyRollException(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.ElectionNotFound);

            // Αν υπάρχει ήδη δ.σ. από την ίδια εκλογοαπογραφή, επιστρέφεται αυτό.
            var existing = new XPCollection<BoardTerm>(session, CriteriaOperator.Parse("[ElectionId.ElectionId] = ?", electionId)).FirstOrDefault();
            // Returning the existing term makes the call repeatable for the same election without
            // creating a second board or adding positions twice.
            if (existing != null) return existing;

            var assembly = election.GeneralAssemblyId;
            var term = new BoardTerm(session)
            {
                Body = election.Body,
                DateFrom = (assembly?.CallDate(assembly.CurrentCall) ?? assembly?.FirstCall ?? DateTime.Today).Date,
                ElectionId = election
            };

            // The count is computed once and reused for every candidate's result, which gives each
            // candidate its outcome and rank.
            var count = election.Count();
            // Candidates with no linked person are left out, since a position needs a holder.
            var candidates = election.CurrentCandidates
                .Where(c => c.TransactorId != null)
                .Select(c => (Candidate: c, Result: count.Of(c)))
                .ToList();

            // Μέλη: με τους περισσότερους σταυρούς πρώτα, έπειτα με τη σειρά κατάταξης.
            // Αναπληρωτές: με τη σειρά του ψηφοδελτίου, έπειτα με τη σειρά κατάταξης.
            var members = candidates
                .Where(c => c.Result.Outcome == ElectionOutcome.Elected)
                .OrderByDescending(c => c.Candidate.Crosses ?? 0)
                .ThenBy(c => c.Result.Rank)
                .ToList();

            var alternates = candidates
                .Where(c => c.Result.Outcome == ElectionOutcome.Alternate)
                .OrderBy(c => c.Candidate.ElectionListId?.Index ?? 0)
                .ThenBy(c => c.Result.Rank)
                .ToList();

            // One counter runs across both loops, so alternates continue the numbering after the
            // last member: with 7 members, the first alternate gets Index 8.
            int index = 0;
            foreach (var (candidate, result) in members)
            {
                term.Positions.Add(new BoardPosition(session)
                {
                    TransactorId = candidate.TransactorId,
                    Role = BoardRole.Member,
                    Index = ++index
                });
            }
            foreach (var (candidate, result) in alternates)
            {
                term.Positions.Add(new BoardPosition(session)
                {
                    TransactorId = candidate.TransactorId,
                    Role = BoardRole.Alternate,
                    Index = ++index
                });
            }

            // Με τη συγκρότηση του νέου δ.σ. κλείνει κάθε προηγούμενο ανοικτό δ.σ. του ίδιου σώματος.
            foreach (var previous in OpenTermsOf(session, election.Body, term.DateFrom))
            {
                // The earlier term ends the day before the new one starts, so two terms of one
                // body never overlap: a new term from 10 March closes the old one on 9 March.
                previous.DateTo = term.DateFrom.AddDays(-1);
            }

            // Filings are filled only for bodies that IsBoard accepts; other bodies get positions
            // but no filings.
            if (BoardFilings.IsBoard(term.Body))
                BoardFilings.Fill(term);

            return term;
        }

        /// <summary>
        /// Τα ανοικτά δ.σ. του ίδιου σώματος που άρχισαν πριν από την ημερομηνία.
        /// </summary>
        private static IEnumerable<BoardTerm> OpenTermsOf(Session session, string body, DateTime date)
        {
            // Bodies are compared trimmed and case-insensitively in memory, so " Board" and
            // "board" count as the same body; the database filter only narrows to open terms
            // started before the date.
            var name = body?.Trim() ?? string.Empty;
            return new XPCollection<BoardTerm>(session,
                    CriteriaOperator.Parse("[DateTo] Is Null And [DateFrom] < ?", date))
                .Where(t => string.Equals(t.Body?.Trim(), name, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
        }

        /// <summary>
        /// Οι θέσεις «Πρόεδρος» και «Γενικός Γραμματέας» του ενεργού δ.σ. —τα
        /// πρόσωπα που συμπληρώνονται στο νομικό πρόσωπο όταν έχει οριστεί δ.σ.
        /// </summary>
        public static (Member? President, Member? SecretaryGeneral) Officers(BoardTerm term)
        {
            // The first current position of the role whose end date is empty, or today or later,
            // is taken; an expired holder is skipped.
            Member? Holder(BoardRole role) => term.CurrentPositions
                .Where(p => p.Role == role && p.TransactorId != null
                         && (p.Until == null || p.Until.Value.Date >= DateTime.Today))
                .Select(p => p.TransactorId)
                .FirstOrDefault();

            return (Holder(BoardRole.President), Holder(BoardRole.SecretaryGeneral));
        }

        /// <summary>
        /// Συμπληρώνει στο νομικό πρόσωπο τον Πρόεδρο και τον Γενικό Γραμματέα του
        /// ενεργού δ.σ. Δεν γίνεται τίποτα όταν το δ.σ. δεν βρεθεί ή δεν έχει
        /// πρόσωπα στις θέσεις αυτές.
        /// </summary>
        public static bool SetOfficers(Session session, int termId)
            => SetOfficers(session, termId, out _);

        public static bool SetOfficers(Session session, int termId, out List<Employee> created)
        {
            created = new List<Employee>();
            // Loaded through the session cache (second argument true); a missing term makes both
            // overloads return false and leaves the organisation unchanged.
            var term = session.GetObjectByKey<BoardTerm>(termId, true);
            if (term == null) return false;

            var (president, secretaryGeneral) = Officers(term);
            // With neither officer found, nothing is written, so a board without these posts never
            // clears existing officers.
            if (president == null && secretaryGeneral == null) return false;

            var customer = GenericFunctions.GetCustomer(session);
            // Each officer is set only when found, so a missing president keeps the organisation's
            // earlier president.
            if (president != null) customer.PresidentId = EmployeeOf(president, session, created);
            if (secretaryGeneral != null) customer.SecretaryGeneralId = EmployeeOf(secretaryGeneral, session, created);
            // The commit happens only when the session is a UnitOfWork; with a plain Session, the
            // caller decides when to persist the changes.
            customer.Save();
            (session as UnitOfWork)?.CommitChanges();
            return true;
        }

        /// <summary>
        /// Ο εργαζόμενος που αντιστοιχεί στο μέλος δ.σ. —υπάρχων με ίδιο ΑΦΜ·
        /// υπάρχων με ίδιο ονοματεπώνυμο, αν μονοσήμαντος· νέος, αλλιώς. Στον νέο
        /// μεταφέρονται τα στοιχεία του μέλους (τηλέφωνο, email).
        /// </summary>
        public static Employee EmployeeOf(Member member, Session session, List<Employee> created)
        {
            if (!string.IsNullOrWhiteSpace(member.TaxNumber))
            {
                var existing = new XPCollection<Employee>(session,
                    CriteriaOperator.Parse("TaxNumber = ?", member.TaxNumber.Trim())).FirstOrDefault();
                if (existing != null) return existing;
            }
            if (!string.IsNullOrWhiteSpace(member.LastName) && !string.IsNullOrWhiteSpace(member.FirstName))
            {
                var byName = new XPCollection<Employee>(session,
                    CriteriaOperator.Parse("LastName = ? AND FirstName = ?",
                        member.LastName.Trim(), member.FirstName.Trim()))
                    .Where(e => string.IsNullOrWhiteSpace(e.TaxNumber) || string.IsNullOrWhiteSpace(member.TaxNumber))
                    .ToList();
                // A name match counts only when exactly one employee qualifies and at least one
                // side has no tax number; two namesakes, or two different tax numbers, fall
                // through to a new employee.
                if (byName.Count == 1) return byName[0];
            }
            // Checks employees created earlier in this same call, so a person holding both
            // President and Secretary General is created once, not twice, before the commit.
            var already = created.FirstOrDefault(e => e.LastName == member.LastName
                                                   && e.FirstName == member.FirstName
                                                   && e.TaxNumber == member.TaxNumber);
            if (already != null) return already;

            var employee = new Employee(session)
            {
                LastName = member.LastName,
                FirstName = member.FirstName,
                FatherName = member.FatherName,
                Gender = member.Gender,
                TaxNumber = member.TaxNumber,
                TaxOffice = member.TaxOffice,
                Mobile = member.Mobile,
                Email = member.Email
            };
            employee.Save();
            created.Add(employee);
            return employee;
        }

        /// <summary>
        /// Παράγει το πρωτόκολλο συγκρότησης του δ.σ. (.docx). Το έγγραφο το
        /// υπογράφουν τα μέλη του δ.σ.
        /// </summary>
        public static byte[] ToDocx(BoardTerm term, string clubName)
            => WordWriter.Write(writer =>
            {
                if (!string.IsNullOrWhiteSpace(clubName))
                    writer.Paragraph(clubName.Trim(), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);
                writer.Paragraph(WordWriter.Capitals(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesTitle),
                    bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, size: 14, spaceAfter: 0.3f);

                var assembly = term.ElectionId?.GeneralAssemblyId;
                writer.Paragraph(assembly == null
                    ? string.Format(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesOpening, term.DateFrom, term.Body)
                    : string.Format(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesOpeningElected,
                        term.DateFrom, term.Body, assembly.CallDate(assembly.CurrentCall) ?? assembly.FirstCall));

                // Οι θέσεις του δ.σ. εκτός των αναπληρωτών· οι αναπληρωτές παρακάτω.
                var positions = term.CurrentPositions;
                // Roles of type Other sort together with members, and within a role the order
                // follows Index, so the table keeps the order of election.
                var board = positions
                    .Where(p => p.Role != BoardRole.Alternate)
                    .OrderBy(p => p.Role == BoardRole.Other ? BoardRole.Member : p.Role)
                    .ThenBy(p => p.Index)
                    .ToList();
                writer.Table(
                    new[] { MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesPost, MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesName },
                    new[] { 5f, 11f },
                    board.Select(p => new[] { p.RoleName, FullName(p.TransactorId) }).ToList());

                var alternates = positions.Where(p => p.Role == BoardRole.Alternate).ToList();
                if (alternates.Count > 0)
                {
                    writer.Paragraph(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesAlternates, spaceAfter: 0.3f);
                    // Alternates are numbered from 1 in the document, apart from their stored
                    // Index.
                    for (int i = 0; i < alternates.Count; i++)
                        writer.Paragraph($"{i + 1}. {FullName(alternates[i].TransactorId)}");
                }

                writer.Paragraph(term.DateTo != null
                    ? string.Format(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesTerm, term.DateFrom, term.DateTo.Value)
                    : string.Format(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesTermOpen, term.DateFrom),
                    spaceAfter: 0.3f);

                writer.Paragraph(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesMembers,
                    bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.6f);
                foreach (var position in board)
                {
                    // Κενή παράγραφος πριν από τη γραμμή υπογραφής.
                    writer.Paragraph(string.Empty);
                    // One signature line per non-alternate position; alternates do not sign.
                    writer.Signatures("\t" + FullName(position.TransactorId) + "\t……………………", [4.5f, 12f]);
                }
            });

        public static string FileName(BoardTerm term)
        {
            var raw = string.Format(MelsaTor.Core.Localization.Entities.Assemblies.BoardTerm.MinutesFileName, term.Body, term.DateFrom);
            var invalid = Path.GetInvalidFileNameChars();
            // Each character that is invalid in a file name becomes '-', so a body name with '/'
            // or ':' still gives a single valid file name.
            return new string(raw.Select(c => invalid.Contains(c) ? '-' : c).ToArray()).Trim() + ".docx";
        }

        private static string FullName(Member? member)
            => member == null ? "……………………" : $"{member.LastName} {member.FirstName}".Trim();
    }
}
