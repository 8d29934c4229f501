/*
 * Builds the attendance edit form in code with CodeLayout rows, each bound to a property by name,
 * and numbers a new entry. Index 0 is taken as unset, so a number is assigned only when the entry
 * also belongs to a meeting.
 */
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win;
using MelsaTor.Win.Helpers;
using Framework.Win.Controls.Base;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit
{
	/// <summary>
	/// Επεξεργασία παρουσιών συμμετεχόντων / μελών εταιρικού συμβουλίου
	/// </summary>
	public class xucBoardAttendance : EditUserControl
	{
		public xucBoardAttendance(BoardAttendance attendance) : base(attendance)
		{
			Name = "xucBoardAttendance";

			var cl = new CodeLayout(this, new System.Drawing.Size(700, 320), "layoutBoardAttendance");
			cl.Row(("TransactorId", CodeLayout.Lookup()));
			cl.Row(("Role", CodeLayout.Choice()), ("Title", CodeLayout.Text()));
			// Keeps this row's layout items; index 1 is the Present check, whose caption is made
			// visible after Initialize.
			var items = cl.Row(("Index", CodeLayout.Count(1, false)), ("Present", CodeLayout.Check()));
			cl.Row(("Notes", CodeLayout.Text()));

			Initialize();

			items[1].TextVisible = true;
			// Αν είναι νέο στιγμιότυπο, υπολόγισε τον επόμενο αύξοντα αριθμό
			if (attendance.Index == 0 && attendance.BoardMeetingId != null)
				attendance.Index = attendance.BoardMeetingId.NextAttendanceIndex(attendance);
		}
	}
}
