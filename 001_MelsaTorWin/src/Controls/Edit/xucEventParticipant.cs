/*
 * Lays out the edit form for one event participant: member lookup, seats, single rooms, admitted
 * and completed ticks, and notes.
 */
using System;
using System.Drawing;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework.Win.Controls.Base;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit;

public class xucEventParticipant : EditUserControl
{
	public xucEventParticipant(EventParticipant participant) : base(participant)
	{
		Name = "xucEventParticipant";

		var layout = new CodeLayout(this, new Size(640, 280), "layoutEventParticipant");
		var rooms = layout.Row(("TransactorId", CodeLayout.Lookup()), ("Seats", CodeLayout.Count(1, false)), ("SingleRooms", CodeLayout.Count(0, false)))[2];
		var presence = layout.Row(("Admitted", CodeLayout.Check()), ("Completed", CodeLayout.Check()));
		layout.Fill("Notes", CodeLayout.Memo(), 60);

		Initialize();
		foreach (var check in presence) check.TextVisible = true;

		// The single rooms field shows when the event uses single rooms, when there is no event,
		// or when the participant already has some, so an existing value stays visible.
		rooms.Visibility = (participant.EventId?.UsesSingleRooms ?? true) || participant.SingleRooms > 0 ? LayoutVisibility.Always : LayoutVisibility.Never;
	}
}
