/*
 * Builds the edit form for a board filing in code: a term lookup, name and recipient text, due and
 * done dates side by side, a registry lookup and a notes memo. The form size scales with
 * UserConfiguration.TextScale, e.g. 1.25 gives 875 by 500.
 */
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win;
using MelsaTor.Win.Helpers;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;

namespace MelsaTor.Win.Controls.Edit
{
	/// <summary>
	/// Επεξεργασία καταγραφής διαχείρισης/παρακολούθησης αποφάσεων εταιρικού συμβουλίου
	/// </summary>
	public class xucBoardFiling : EditUserControl
	{
		public xucBoardFiling(BoardFiling filing) : base(filing)
		{
			Name = "xucBoardFiling";

			var cl = new CodeLayout(this, new Size((int)(700 * UserConfiguration.TextScale), (int)(400 * UserConfiguration.TextScale)),
				"layoutBoardFiling");
			cl.Row(("BoardTermId", CodeLayout.Lookup()));
			cl.Row(("Name", CodeLayout.Text()));
			cl.Row(("Recipient", CodeLayout.Text()));
			cl.Row(("DueDate", CodeLayout.Date()), ("DoneDate", CodeLayout.Date()));
			cl.Row(("RegistryId", CodeLayout.Lookup()));
			cl.Fill("Notes", CodeLayout.Memo(), 60);

			Initialize();
		}
	}
}
