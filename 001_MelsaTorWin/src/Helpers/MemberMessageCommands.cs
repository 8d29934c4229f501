using DevExpress.XtraBars;
using DevExpress.Xpo;
using Framework.Enums;
using Framework.Functions;
using Framework.Win;
using Framework.XPO;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Win.Controls.Menus;
using MelsaTor.Win.Localization;
using Message = MelsaTor.Core.Entities.Messages.Message;

namespace MelsaTor.Win.Helpers;

/// <summary>
/// E-mail and text messages to members: a send menu, the active members as recipients,
/// the new-message form and a fixed prefill.
/// </summary>
public static class MemberMessageCommands
{
  /// <summary>The send icon.</summary>
  public const string SvgImage = "SvgImages/Icon Builder/Actions_Send.svg";

  /// <summary>
  /// A send menu with one entry per caption and click. An entry with a visibility
  /// predicate is hidden whenever the predicate returns <c>false</c> as the menu opens.
  /// </summary>
  public static BarSubItem Menu(string hint, params (string Caption, Action Click, Func<bool>? Visible)[] entries)
  {
    BarSubItem button = new() { Caption = Generic.MemberMessagesSend, Hint = hint, ImageOptions = { SvgImage = ImageFunctions.GetDevExpressSVGImage(SvgImage) } };
    List<(BarButtonItem Item, Func<bool>? Visible)> items = [];
    foreach ((string caption, Action click, Func<bool>? visible) in entries)
    {
      BarButtonItem item = new() { Caption = caption };
      item.ItemClick += (_, _) => click();
      button.AddItem(item);
      items.Add((item, visible));
    }

    // The predicates run each time the menu opens, so entries follow the current state; an entry
    // without a predicate is always shown.
    button.Popup += (_, _) => { foreach ((BarButtonItem item, Func<bool>? visible) in items) item.Visibility = visible?.Invoke() != false ? BarItemVisibility.Always : BarItemVisibility.Never; };
    return button;
  }

  /// <summary>The active members in a session.</summary>
  public static List<Member> ActiveMembers(Session session) => [.. new XPCollection<Member>(session, Member.GetActiveMemberCriteria())];

  /// <summary>
  /// Opens the new-message form for the recipients, prefilled by <paramref name="fill"/>;
  /// tells the user when there is nobody to send to.
  /// </summary>
  public static void Send(Form owner, MessageType type, Func<DBItemSession, List<Member>> recipients, Action<Message> fill)
  {
    // The session is not disposed here when there are recipients, because the message form keeps
    // using it along with members loaded through it.
    DBItemSession session = XPOHelper.CreateSession();
    List<Member> members = recipients(session);
    if (members.Count == 0)
    {
      // With nobody to send to, the session is released before the warning since no form will take
      // it over.
      session.Dispose();
      Functions.ShowMessage(Generic.MemberMessagesNobody, Generic.MemberMessagesSend, MessageBoxIcon.Warning);
      return;
    }

    GridMenus.ShowNewMessageForm(session, members, type, owner, fill: fill);
  }

  /// <summary>
  /// The prefill of a message without substitutions: the SMS text, or the e-mail's
  /// subject and body.
  /// </summary>
  public static Action<Message> Text(string sms, (string Subject, string Body) email) => message =>
  {
    // An e-mail gets its own subject and body; every other message type gets the SMS text in its
    // Subject.
    if (message is Email mail)
    {
      mail.Subject = email.Subject;
      mail.Body = email.Body;
    }
    else
      message.Subject = sms;
  };
}
