/*
 * Builds the edit form for a filing kind in code: order index and day count, name, recipient and a
 * notes memo. A grey hint label goes at the end of the layout. The size scales with
 * UserConfiguration.TextScale, e.g. 1.5 gives 1050 by 570, with the cast dropping any fraction.
 */
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win;
using MelsaTor.Win.Helpers;
using Localization = MelsaTor.Win.Localization;
using Framework.Win.Controls.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework.Win.Objects;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit
{
	/// <summary>
	/// Επεξεργασία έντυπης αποστολής/ενέργειας ανά συμβούλιο
	/// </summary>
	public class xucBoardFilingKind : EditUserControl
	{
		public xucBoardFilingKind(BoardFilingKind kind) : base(kind)
		{
			Name = "xucBoardFilingKind";

			var cl = new CodeLayout(this, new Size((int)(700 * UserConfiguration.TextScale), (int)(380 * UserConfiguration.TextScale)),
				"layoutBoardFilingKind");
			cl.Row(("Index", CodeLayout.Integer()), ("Days", CodeLayout.Count(0, true)));
			cl.Row(("Name", CodeLayout.Text()));
			cl.Row(("Recipient", CodeLayout.Text()));
			cl.Fill("Notes", CodeLayout.Memo(), 60);

            // Vertical auto-size makes the label grow in height to wrap the hint text at the
            // layout's width.
            var label = new LabelControl() { Name = "labelHint", Text = Localization.Generic.BoardFilingKindHint, AutoSizeMode = LabelAutoSizeMode.Vertical };
            label.Appearance.ForeColor = SystemColors.GrayText;
            // Added to the root group after the notes memo, so it sits below it; the empty caption
            // with TextVisible off leaves only the label showing.
            var li = cl.Layout.Root.AddItem(string.Empty, label);
            li.Name = "lciHint";
            li.TextVisible = false;

			Initialize();
		}

	}
}
