using DevExpress.Xpo;
using Framework.XPO;
using MelsaTor.Core.Entities.Assemblies;

namespace MelsaTor.Core.Services;

/// <summary>Facts about a <see cref="GeneralAssembly"/> a CRM user should see: whether it calls today, the next call, and how attendance stands.</summary>
public sealed record AssemblySummary(int AssemblyId, string Title, DateTime NextCall, bool IsToday, AssemblyAttendance Attendance)
{
    /// <summary>The most relevant assembly &mdash; the one calling today, or the first one called after today.</summary>
    public static AssemblySummary? Next(Session session, DateTime today)
    {
        // GeneralAssembly.Next picks the assembly; this method only works out its dates and
        // attendance, and returns null when there is none, so callers must handle the missing
        // summary.
        var assembly = GeneralAssembly.Next(session);
        if (assembly is null)
            return null;

        // every call's date: the first call uses the assembly's FirstCall, the following ones their own Date
        var callDates = assembly.Calls.Select(call => assembly.CallDate(call)!.Value).ToList();

        // the assembly calls today, otherwise the first call after today (the assembly's first call once they are all over)
        var next = callDates.Where(date => date.Date >= today.Date).DefaultIfEmpty(assembly.FirstCall).Min();

        // attendance of the assembly's current call, once its roll is closed
        var attendance = assembly.IsRollClosed ? AssemblyRoll.Attendance(session, assembly.GeneralAssemblyId, assembly.CurrentCall) : null;

        // IsToday checks every call, not just next, and compares dates only, so a call at any time
        // of day today counts; Attendance stays null until the roll is closed, and HasQuorum is
        // then Present >= Required, e.g. 40 present against 40 required reaches it.
        return new AssemblySummary(assembly.GeneralAssemblyId, assembly.Header, next, callDates.Any(date => date.Date == today.Date), attendance);
    }
}

/// <summary>The attendance of a general assembly at its current call.</summary>
public sealed record AssemblyAttendance(int Call, int Voters, int WithoutVote, int Present, decimal? Quorum, int Required)
{
    /// <summary>Whether the present persons reach the required quorum.</summary>
    public bool HasQuorum => Present >= Required;
}
