/*
 * Provides the desktop commands for a board meeting: invitation, minutes, extract of a single
 * agenda item, filing the minutes in the registry, and the list of linked benefits. The document
 * commands share one pattern: load the meeting or item in a short-lived XPO session, ask
 * BoardMinutes for the document bytes and file name, close the session, and then pass the bytes to
 * AssemblyCommands.SaveAndOpen. Filing works differently: it opens a Registry edit form, either on
 * the entry already linked to the meeting or on a new entry built from the minutes, which is
 * linked afterwards. MinutesMenu wires these commands to bar items and resolves the owner form and
 * meeting id through a target delegate each time an item is clicked.
 */
using DevExpress.Data.Filtering;
using DevExpress.XtraBars;
using Framework;
using Framework.Entities.Filters;
using Framework.Enums;
using Framework.Functions;
using Framework.Win;
using Framework.XPO;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Services;
using MelsaTor.Win.Forms;
using MelsaTor.Win.Localization;
using MelsaTor.Win.Properties;
using DevExpress.Xpo;

namespace MelsaTor.Win.Helpers;

/// <summary>
/// Позив, записник и извод седнице већа, и завођење записника у спис.
/// </summary>
public static class BoardMeetingCommands
{
    /// <summary>
    /// SVG image paths for bar items; of these, only MinutesImage is read in this class.
    /// </summary>
    public const string FillImage = "SvgImages/Business Objects/BO_Employee.svg";
    public const string InvitationImage = "SvgImages/Scheduling/Appointment.svg";
    public const string MinutesImage = "SvgImages/Business Objects/BO_Contract.svg";
    public const string ExtractImage = "SvgImages/Business Objects/BO_Document.svg";
    public const string UnanimousImage = "SvgImages/Icon Builder/Actions_CheckCircled.svg";
    public const string BenefitsImage = "SvgImages/Icon Builder/Shopping_Gift.svg";

    /// <summary>
    /// Позив члановима већа са дневним редом.
    /// </summary>
    public static void Invitation(Form owner, int meetingId)
    {
        // Content and name are declared outside the using block so that the session is disposed
        // before the file is saved and opened; the document is fully built while the entities are
        // still reachable.
        byte[] content;
        string name;
        using (DBItemSession session = XPOHelper.CreateSession())
        {
            BoardMeeting meeting = Read(session, meetingId);
            if (meeting == null)
            {
                // Read has already shown the not-found warning, so the command simply stops.
                return;
            }
            content = BoardMinutes.Invitation(meeting, GlobalVariables.Customer?.Name);
            name = BoardMinutes.InvitationFileName(meeting);
        }
        AssemblyCommands.SaveAndOpen(owner, content, name, Generic.BoardMeetingInvitation);
    }

    /// <summary>
    /// Записник седнице.
    /// </summary>
    public static void Minutes(Form owner, int meetingId)
    {
        byte[] content;
        string name;
        using (DBItemSession session = XPOHelper.CreateSession())
        {
            BoardMeeting meeting = Read(session, meetingId);
            if (meeting == null)
            {
                return;
            }
            content = BoardMinutes.Minutes(session, meeting, GlobalVariables.Customer?.Name);
            name = BoardMinutes.MinutesFileName(meeting);
        }
        AssemblyCommands.SaveAndOpen(owner, content, name, Generic.BoardMeetingMinutes);
    }

    /// <summary>
    /// Files the meeting minutes in the registry; the filed action receives the registry id through
    /// the callback handed to the edit form.
    /// </summary>
    public static void FileMinutes(Form owner, int meetingId, Action<int> filed)
    {
        DBItemSession session = XPOHelper.CreateSession();
        BoardMeeting meeting = Read(session, meetingId);
        if (meeting == null)
        {
            return;
        }
        // If the minutes were filed before, the existing entry is reopened instead of a duplicate
        // being created.
        Registry existingEntry = meeting.MinutesRegistryId;
        if (existingEntry != null)
        {
            Functions.OpenEditForm(existingEntry.ClassInfo, existingEntry, out _, null, () => filed?.Invoke(existingEntry.RegistryId), null, null);
            return;
        }

        // The new entry is built from freshly generated minutes bytes on the same session that
        // loaded the meeting.
        Registry entry = BoardMinutes.ForRegistry(session, meetingId, BoardMinutes.Minutes(session, meeting, GlobalVariables.Customer?.Name));
        Functions.OpenEditForm(entry.ClassInfo, entry, out _, null, () =>
        {
            // The link is written through a separate session, using only the meeting id and the
            // entry's RegistryId, and filed is called after that.
            using (var linkSession = XPOHelper.CreateSession())
            {
                BoardMinutes.Link(linkSession, meetingId, entry.RegistryId);
            }
            filed?.Invoke(entry.RegistryId);
        }, null, null);
    }

    /// <summary>
    /// Извод из записника за тачку седнице: <see cref="BoardMinutes.Extract"/>.
    /// </summary>
    public static void Extract(Form owner, int itemId)
    {
        byte[] content;
        string name;
        using (DBItemSession session = XPOHelper.CreateSession())
        {
            // The single null check covers both a missing item and an item with no meeting
            // attached, and either case shows the same warning.
            BoardMeetingItem item = session.GetObjectByKey<BoardMeetingItem>(itemId, true);
            if (item?.BoardMeetingId == null)
            {
                Functions.ShowMessage(Generic.BoardMeetingNotFound, Framework.Localization.Generic.Error, System.Windows.Forms.MessageBoxIcon.Warning, Array.Empty<System.Windows.Forms.DialogResult>());
                return;
            }
            content = BoardMinutes.Extract(session, item, GlobalVariables.Customer?.Name);
            name = BoardMinutes.ExtractFileName(item);
        }
        AssemblyCommands.SaveAndOpen(owner, content, name, Generic.BoardMeetingExtract);
    }

    /// <summary>
    /// Мени записника: отварање у Word-у и, уз лиценцу списа, завођење у спис.
    /// </summary>
    public static BarSubItem MinutesMenu(Func<object, (Form Owner, int? Id)> target, Action<int> filed)
    {
        // The top-level minutes menu; its sub-items decide what to act on only when clicked, not
        // when the menu is built.
        var menu = new BarSubItem { Caption = Generic.BoardMeetingMinutes, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(MinutesImage) } };
        var menuMinutes = new BarButtonItem { Caption = Generic.BoardMeetingMinutesWord };
        menuMinutes.ItemClick += (s, e) =>
        {
            // The target delegate maps the clicked item to an owner form and meeting id; a null id
            // means nothing is selected, so the click is ignored.
            var (owner, id) = target(s);
            if (id.HasValue)
            {
                Minutes(owner, id.Value);
            }
        };
        menu.AddItem(menuMinutes);
        // The licence is checked once, when the menu is built, so the filing item is either
        // present for the menu's whole lifetime or absent.
        if (GlobalVariables.IsLicensed(typeof(Registry)))
        {
            var menuSend = new BarButtonItem { Caption = Generic.BoardMeetingMinutesFile };
            menuSend.ItemClick += (s, e) =>
            {
                var (owner, id) = target(s);
                if (id.HasValue)
                {
                    FileMinutes(owner, id.Value, filed);
                }
            };
            menu.AddItem(menuSend);
        }
        return menu;
    }

    /// <summary>
    /// Отвара списак признања везаних за одлуку ове тачке.
    /// </summary>
    public static void OpenBenefits(int itemId, string decisionText)
    {
        // Selects benefits whose decision belongs to this agenda item; decisionText is used only
        // in the list's caption.
        var filter = CriteriaOperator.Parse("[BoardDecisionId.BoardMeetingItemId] = ?", itemId);
        var item = new GridViewFilterItem(string.Format(Generic.BoardItemBenefitsList, decisionText), string.Empty, filter);
        (GlobalVariablesWin.MainForm as frmFluentMain)?.OpenList(typeof(Core.Entities.Benefits.Benefit), item, null);
    }

    /// <summary>
    /// Loads a meeting from the database and warns the user when it is missing, so callers only
    /// need to test for null.
    /// </summary>
    static BoardMeeting Read(Session session, int meetingId)
    {
        BoardMeeting meeting = session.GetObjectByKey<BoardMeeting>(meetingId, true);
        if (meeting == null)
        {
            Functions.ShowMessage(Generic.BoardMeetingNotFound, Framework.Localization.Generic.Error, System.Windows.Forms.MessageBoxIcon.Warning, Array.Empty<System.Windows.Forms.DialogResult>());
        }
        return meeting;
    }
}
