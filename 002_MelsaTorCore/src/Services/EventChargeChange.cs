using System;
using MelsaTor.Core.Entities.Events;

namespace MelsaTor.Core.Services;

/// <summary>
/// One member of a group charge that changed when the group did — his charge, the part of it the
/// group still owes, and the part he had already paid. A payment above what he owes frees the rest.
/// </summary>
public sealed record EventChargeChange(EventParticipant Participant, string Member, decimal Charged,
    decimal Owed, decimal Paid)
{
    /// <summary>
    /// The part of his payment above what he owes now — free for the group to spend.
    /// </summary>
    public decimal Freed => Math.Max(Paid - Math.Max(Owed, 0), 0);
}
