/*
 * Builds the edit form for one board meeting item, the debate and its decision, and keeps two
 * read-only labels under the fields up to date. The constructor lays out the fields, adds the
 * labels and calls Initialize. It then gives a missing index a value and subscribes to the item's
 * Changed event, so the state label is rebuilt whenever a vote count, the result or the decision
 * number changes. The benefits label is filled once, from a count and a sum evaluated through the
 * item's session. The toolbar adds a unanimous-vote button and an extract button, plus a benefits
 * button when benefits are licensed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Objects;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit;

public class xucBoardMeetingItem : EditUserControl
{
    private readonly LabelControl _state;
    private readonly LabelControl _benefits;
    private readonly CodeLayout _layout;

    /// <summary>
    /// This is null when the loaded object is not a BoardMeetingItem, and the helpers and click
    /// handlers below guard against that.
    /// </summary>
    private BoardMeetingItem Item => LoadedObject as BoardMeetingItem;

    public xucBoardMeetingItem(BoardMeetingItem item) : base(item)
    {
        Name = "xucBoardMeetingItem";
        // The field has to be set here because AddLabel reads _layout further down.
        CodeLayout layout = _layout = new CodeLayout(this, new Size(800, 640), "layoutBoardMeetingItem");
        layout.Row(("Index", CodeLayout.Count(1, nullable: false)), ("Result", CodeLayout.Choice()));
        layout.Row(("DecisionNumber", CodeLayout.Count(1)), ("DecisionYear", CodeLayout.Year(true)));
        // Height and maximum height follow the text scale: at scale 1.5 the title starts at 75
        // pixels and is capped at 120, while the zero width leaves the width unconstrained.
        layout.Fill("Title", CodeLayout.Memo(), (int)(50f * UserConfiguration.TextScale)).MaxSize = new Size(0, (int)(80f * UserConfiguration.TextScale));
        layout.Fill("Decision", CodeLayout.Memo(), 150);
        layout.Row(("VotesFor", CodeLayout.Count()), ("VotesAgainst", CodeLayout.Count()), ("VotesBlank", CodeLayout.Count()));
        layout.Row(("Minority", CodeLayout.Text()));

        _state = AddLabel("labelState");
        _state.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
        _benefits = AddLabel("labelBenefits");

        Initialize();

        // An item without an index yet gets the next one of its meeting.
        if (item.Index == 0 && item.BoardMeetingId != null)
            item.Index = item.BoardMeetingId.NextItemIndex(item);

        item.Changed += (s, e) =>
        {
            // The state follows the votes as they are recorded, and the decision
            // derived from them.
            if (e.PropertyName is nameof(BoardMeetingItem.VotesFor) or nameof(BoardMeetingItem.VotesAgainst)
                or nameof(BoardMeetingItem.VotesBlank) or nameof(BoardMeetingItem.Result)
                or nameof(BoardMeetingItem.DecisionNumber)) ShowState();
        };

        // Both labels are filled once here, but only the state is refreshed later, so the benefits
        // line shows the figures as they were when the form opened.
        ShowState();
        ShowBenefits();
    }

    private LabelControl AddLabel(string name)
    {
        LabelControl label = new() { Name = name, AutoSizeMode = LabelAutoSizeMode.None };
        LayoutControlItem lci = _layout.Layout.Root.AddItem(string.Empty, label);
        // Substring(5) drops the "label" prefix, so "labelState" becomes "lciState"; a name
        // shorter than five characters would throw.
        lci.Name = "lci" + name.Substring(5);
        lci.TextVisible = false;
        return label;
    }

    /// <summary>
    /// How the debate went: the quorum and the recorded vote, the outcome, and a
    /// note when a decision has no number yet.
    /// </summary>
    private void ShowState()
    {
        // The Changed handler stays attached to the item, so it can still fire after this control
        // is disposed, and this check stops it there.
        if (IsDisposed || Item == null) return;
        List<string> lines = new();
        // The vote line is null when no votes are recorded.
        string vote = Item.HasVotes ? string.Format(Generic.AssemblyItemCast, Item.VotesCast) : null;
        BoardQuorum quorum = Item.BoardMeetingId?.Quorum();
        // This branch runs only when a quorum exists with at least one seat. The majority and the
        // vote then share one line, for example "majority · vote"; without a quorum, only the vote
        // line is shown.
        if (quorum is { Seats: > 0 })
        {
            string majority = string.Format(Generic.BoardItemMajority, quorum.Present, AssemblyItem.AbsoluteMajority(quorum.Present));
            lines.Add(vote == null ? majority : majority + " · " + vote);
        }
        else if (vote != null) lines.Add(vote);
        string outcome = BoardMinutes.Outcome(Item);
        if (outcome != null) lines.Add(outcome);
        if (Item.IsDecision && !Item.DecisionNumber.HasValue) lines.Add(Generic.BoardItemNumberLater);
        // With nothing to report, the label is left empty.
        _state.Text = string.Join(Environment.NewLine, lines);
    }

    /// <summary>How many benefits this debate enacted, and their total amount.</summary>
    private void ShowBenefits()
    {
        int count = 0;
        decimal amount = 0;
        BoardMeetingItem item = Item;
        // The count and sum are skipped for unsaved items and when benefits are not licensed, so
        // the label stays hidden.
        if (item != null && !item.IsNew(null) && GlobalVariables.IsLicensed(typeof(Benefit)))
        {
            CriteriaOperator criteria = CriteriaOperator.Parse(
                "[BoardDecisionId.BoardMeetingItemId] = ?", item.BoardMeetingItemId);
            // Evaluate can return null, for example a sum over no rows, and the ?? turns that into
            // zero.
            count = Convert.ToInt32(item.Session.Evaluate<Benefit>(CriteriaOperator.Parse("Count()"), criteria) ?? 0);
            amount = Convert.ToDecimal(item.Session.Evaluate<Benefit>(CriteriaOperator.Parse("Sum([Amount])"), criteria) ?? 0m);
        }
        _benefits.Text = count == 0 ? string.Empty : string.Format(Generic.BoardItemBenefits, count, amount);
        LayoutControlItem lci = _layout.Layout.GetItemByControl(_benefits);
        // The layout item is shown only when at least one benefit exists.
        if (lci != null) lci.Visibility = count > 0 ? LayoutVisibility.Always : LayoutVisibility.Never;
    }

    public override List<BarItem> GetExtraToolbarButtons()
    {
        List<BarItem> buttons = base.GetExtraToolbarButtons();

        BarButtonItem unanimous = new() { Caption = Generic.BoardItemUnanimous,
            Hint = Generic.BoardItemUnanimousHint };
        unanimous.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_CheckCircled.svg");
        unanimous.ItemClick += (s, e) =>
        {
            BoardQuorum quorum = Item?.BoardMeetingId?.Quorum();
            // The button does nothing when there is no quorum or nobody is present.
            if (quorum is not { Present: > 0 }) return;
            // Everyone present votes for; a result already chosen is kept.
            Item.VotesFor = quorum.Present;
            Item.VotesAgainst = 0;
            Item.VotesBlank = 0;
            Item.Minority = null;
            if (Item.Result == AssemblyItemResult.None) Item.Result = AssemblyItemResult.Approved;
        };
        buttons.Add(unanimous);

        BarButtonItem extract = new() { Caption = Generic.BoardMeetingExtract,
            Hint = Generic.BoardMeetingExtractHint };
        extract.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Business Objects/BO_Document.svg");
        extract.ItemClick += (s, e) =>
        {
            // The button refuses while the item is new or the session holds any unsaved object,
            // not only this item.
            if (Item == null || Item.IsNew(null) || Item.Session.GetObjectsToSave().Count > 0)
            {
                Functions.ShowMessage(Generic.BoardItemSaveFirst, Generic.BoardMeetingExtract,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            BoardMeetingCommands.Extract(FindForm(), Item.BoardMeetingItemId);
        };
        buttons.Add(extract);

        // This is the same licence check that ShowBenefits uses.
        if (GlobalVariables.IsLicensed(typeof(Benefit)))
        {
            BarButtonItem benefits = new() { Caption = Generic.BoardItemBenefitsButton, RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText };
            benefits.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Shopping_Gift.svg");
            benefits.ItemClick += (s, e) =>
            {
                BoardMeetingItem current = Item;
                // The pattern also rejects a null DecisionText, so only saved items that have
                // decision text open the benefits.
                if (current != null && !current.IsNew(null) && current.DecisionText is string text)
                    BoardMeetingCommands.OpenBenefits(current.BoardMeetingItemId, text);
            };
            buttons.Add(benefits);
        }

        return buttons;
    }
}
