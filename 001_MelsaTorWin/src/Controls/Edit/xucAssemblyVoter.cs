/*
 * Read-only view of one member on the roll-call, built in code as rows of lookup, check, count,
 * amount, date and memo editors. After Initialize it shows the captions of the two check items.
 * Every editor except those tagged "CanVote" or "Notes" is then made read-only.
 */
namespace MelsaTor.Win.Controls.Edit;

using Framework;
using Framework.Win.Controls.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System;
using System.Drawing;
using System.Linq;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win.Helpers;

/// <summary>One member on the roll-call.</summary>
public class xucAssemblyVoter : EditUserControl {
    private static readonly string[] Editable = ["CanVote", "Notes"];

    public xucAssemblyVoter(AssemblyVoter voter) : base(voter) {
        Name = nameof(xucAssemblyVoter);
        var layout = new CodeLayout(this, new Size(720, 460), "layoutAssemblyVoter");
        layout.Row(("TransactorId", CodeLayout.Lookup()));
        // Row returns the row's layout items, and index 0 is the CanVote check item.
        var suspension = layout.Row(("CanVote", CodeLayout.Check()), ("Section", CodeLayout.Count(1, false)));
        layout.Row(("Owed", CodeLayout.Amount(true)), ("NewMember", CodeLayout.Check()));
        // Taken right after that row is added, so Last is the row's final item, NewMember.
        var newMember = layout.Layout.Root.Items.OfType<LayoutControlItem>().Last();
        layout.Row(("Qualified", CodeLayout.Date()), ("PresentFirstCall", CodeLayout.Date()));
        layout.Row(("PresentSecondCall", CodeLayout.Date()), ("PresentThirdCall", CodeLayout.Date()));
        layout.Fill("Notes", CodeLayout.Memo(), 60);
        Initialize();
        suspension[0].TextVisible = true;
        newMember.TextVisible = true;
        // Only the voting right and the notes are editable.
        foreach (var control in Framework.Win.Functions.GetAllControls(layout.Layout).OfType<BaseEdit>()) {
            // An editor whose Tag is not a string gives null, which is not in the list, so it also
            // becomes read-only.
            if (Array.IndexOf(Editable, control.Tag as string) < 0) {
                control.Properties.ReadOnly = true;
            }
        }
    }
}
