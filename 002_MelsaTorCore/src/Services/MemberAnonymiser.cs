/*
 * Lists former members who left on or before a cutoff a given number of years back and are not yet
 * anonymised, and anonymises one member at a time. Candidates runs a single SQL query that returns
 * each member's amount owed and three open-item flags, and turns these into a list of reasons to
 * hold. Anonymise hands the actual work to the AnonymiseMember stored procedure and maps its
 * single scalar result to Result. Neither method checks the other's output, so a member with
 * reasons to hold can still be anonymised if the caller asks.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;

namespace MelsaTor.Core.Services
{
    /// <summary>
    /// Ανωνυμοποίηση πρώην μελών που αποχώρησαν πριν από την περίοδο διατήρησης.
    /// </summary>
    public static class MemberAnonymiser
    {
        public const int DefaultYears = 10;

        /// <summary>
        /// Values match the integer returned by AnonymiseMember through the cast in Anonymise; any
        /// other number casts without error to an undefined Result.
        /// </summary>
        public enum Result
        {
            Done = 0,
            NotFormerMember = 1,
            AlreadyDone = 2,
        }

        /// <summary>Τι θα γίνει — με το γιατί, για να το δει ο γραμματέας πριν το εκτελέσει.</summary>
        public sealed record Candidate(int TransactorId, string Name, string RegCode, DateTime LeftOn, decimal Owed, string Hold)
        {
            /// <summary>Προτείνεται μόνο όποιος δεν έχει τίποτε εκκρεμές· οι άλλοι φαίνονται αλλά ο γραμματέας αποφασίζει.</summary>
            public bool Suggested => Hold == null;
        }

        /// <summary>
        /// Columns are read by position 0–7 in Candidates, so their order must stay as it is. Owed
        /// adds only positive remainders per installment, so an overpaid installment does not
        /// offset another: 100 paid 120 (−20) plus 50 unpaid gives 50, not 30. A lawsuit counts as
        /// open when it has no result or the joined lawsuit row is missing. A request counts as
        /// open when it has no status row or a status Type other than 99. Rows with a NULL
        /// UnRegisterDate fail the cutoff comparison, so they never appear.
        /// </summary>
        private const string CandidatesSql = @"SELECT t.[TransactorId],
       LTRIM(RTRIM(CONCAT(t.[LastName], N' ', t.[FirstName]))) AS [Name],
       t.[RegCode],
       t.[UnRegisterDate],
       ISNULL((SELECT SUM(CASE WHEN u.[Remain] > 0 THEN u.[Remain] ELSE 0 END)
               FROM (SELECT i.[Amount] - ISNULL((SELECT SUM(ISNULL(it.[Amount], tr.[Amount]))
                                                 FROM [dbo].[tblInstallmentTransaction] it
                                                 JOIN [dbo].[tblTransaction] tr ON tr.[TransactionId] = it.[TransactionId]
                                                 WHERE it.[InstallmentId] = i.[InstallmentId]), 0) AS [Remain]
                     FROM [dbo].[tblInstallment] i
                     WHERE i.[TransactorId] = t.[TransactorId]) u), 0) AS [Owed],
       CASE WHEN EXISTS (SELECT 1 FROM [dbo].[tblLawsuitApplication] a
                         LEFT JOIN [dbo].[tblLawsuit] l ON l.[LawsuitId] = a.[LawsuitId]
                         WHERE a.[TransactorId] = t.[TransactorId] AND l.[LawsuitResultId] IS NULL) THEN 1 ELSE 0 END AS [OpenLawsuit],
       CASE WHEN EXISTS (SELECT 1 FROM [dbo].[tblBenefit] b
                         WHERE b.[TransactorId] = t.[TransactorId]
                           AND (b.[Status] = 0 OR (b.[Status] = 1 AND b.[TransactionId] IS NULL AND b.[HandedOver] IS NULL))) THEN 1 ELSE 0 END AS [OpenBenefit],
       CASE WHEN EXISTS (SELECT 1 FROM [dbo].[tblRequest] q
                         LEFT JOIN [dbo].[tblRequestStatus] s ON s.[RequestStatusId] = q.[RequestStatusId]
                         WHERE q.[TransactorId] = t.[TransactorId] AND (s.[RequestStatusId] IS NULL OR s.[Type] <> 99)) THEN 1 ELSE 0 END AS [OpenRequest]
FROM [dbo].[tblTransactor] t
JOIN [dbo].[XPObjectType] o ON o.[OID] = t.[ObjectType] AND o.[TypeName] = N'MelsaTor.Core.Entities.Transactors.Member'
WHERE t.[UnRegisterDate] <= @Cutoff AND t.[Anonymised] IS NULL
ORDER BY t.[UnRegisterDate], t.[LastName], t.[FirstName], t.[TransactorId];";

        public static List<Candidate> Candidates(Session session, int years, DateTime? today = null)
        {
            // Negative years clamp to 0, which makes the cutoff today; with 10, the cutoff is
            // today's date ten calendar years back.
            DateTime cutoff = (today ?? DateTime.Today).Date.AddYears(-Math.Max(years, 0));
            return session.ExecuteQuery(CandidatesSql, new[] { "@Cutoff" }, new QueryParameterCollection { cutoff }).ResultSet[0].Rows
                .Select(row =>
                {
                    object[] values = row.Values;
                    // The SQL already wraps Owed in ISNULL, and this test keeps the value at 0
                    // even if a null still arrives.
                    decimal owed = values[4] == null || values[4] is DBNull ? 0m : Convert.ToDecimal(values[4]);

                    // When no reason applies, Hold is null and the candidate is Suggested;
                    // otherwise the reasons are joined with " · ".
                    var hold = new List<string>();
                    if (owed > 0) hold.Add(string.Format(Localization.Entities.Transactors.Member.AnonymiseHoldOwed, owed));
                    // Each flag column is 0 or 1 from its CASE expression.
                    if (Convert.ToInt32(values[5]) == 1) hold.Add(Localization.Entities.Transactors.Member.AnonymiseHoldLawsuit);
                    if (Convert.ToInt32(values[6]) == 1) hold.Add(Localization.Entities.Transactors.Member.AnonymiseHoldBenefit);
                    if (Convert.ToInt32(values[7]) == 1) hold.Add(Localization.Entities.Transactors.Member.AnonymiseHoldRequest);

                    // A null name becomes empty but RegCode may stay null. UnRegisterDate cannot
                    // be null here because of the cutoff filter.
                    return new Candidate(Convert.ToInt32(values[0]), values[1] as string ?? string.Empty, values[2] as string,
                        Convert.ToDateTime(values[3]), owed, hold.Count == 0 ? null : string.Join(" · ", hold));
                })
                .ToList();
        }

        /// <summary>
        /// Passes the localized anonymous name and child texts plus the optional user id to the
        /// procedure. The result is read from the first column of the first row.
        /// </summary>
        public static Result Anonymise(Session session, int transactorId, int? userId)
            => (Result)Convert.ToInt32(session.ExecuteSproc("AnonymiseMember",
                new OperandValue(transactorId),
                new OperandValue(Localization.Entities.Transactors.Member.AnonymousName),
                new OperandValue(Localization.Entities.Transactors.Member.AnonymousChild),
                new OperandValue(userId))
                .ResultSet[0].Rows[0].Values[0]);
    }
}
