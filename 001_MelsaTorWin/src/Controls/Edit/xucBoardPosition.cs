using Framework;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Win.Helpers;

namespace MelsaTor.Win.Controls.Edit;

/// <summary>
/// One holder of a board office: the person, the role and title, the order, and
/// the dates the office is held from and up to.
/// </summary>
public class xucBoardPosition : Framework.Win.Controls.Base.EditUserControl
{
    public xucBoardPosition(BoardPosition position) : base(position)
    {
        Name = "xucBoardPosition";
        CodeLayout layout = new(this, new System.Drawing.Size(700, 340), "layoutBoardPosition");
        layout.Row(("TransactorId", CodeLayout.Lookup()));
        layout.Row(("Role", CodeLayout.Choice()), ("Title", CodeLayout.Text()));
        layout.Row(("Index", CodeLayout.Count(1, nullable: false)));
        layout.Row(("DateFrom", CodeLayout.Date()), ("DateTo", CodeLayout.Date()));
        layout.Fill("Notes", CodeLayout.Memo(), 50);
        Initialize();

        // A position without an index yet gets the next one of its term.
        if (position.Index == 0 && position.BoardTermId != null)
            position.Index = position.BoardTermId.NextIndex(position);
    }
}
