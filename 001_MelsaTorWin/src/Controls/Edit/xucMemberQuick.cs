/*
 * Opens a small form for registering a new member quickly. The new Member gets its own session,
 * today's register date, a suggested registration code and the AfterLoad automations. Two extra
 * toolbar buttons save it, then open either another quick form or the full edit form for that
 * member. A save is started by closing the hosting frmEdit with OK. The close handlers are hooked
 * once, and they run the saved callback and any pending follow-up only when the form reports the
 * object saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using Framework;
using Framework.Attributes;
using Framework.Automations;
using Framework.Functions;
using Framework.Win;
using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using Framework.Win.Objects;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Helpers;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls.Edit;

[HelpPage("member", "new")]
public sealed class xucMemberQuick : EditUserControl
{
    /// <summary>
    /// Runs after every successful save, and is passed on to each further quick form opened from
    /// here.
    /// </summary>
    private readonly Action _saved;
    /// <summary>
    /// Follow-up for the current close, given the saved member's TransactorId; cleared when the
    /// close is cancelled or once it runs.
    /// </summary>
    private Action<int> _afterSave;
    private bool _hooked;

    public override bool ShowSaveAndNewMenuItem => false;

    public override bool PersistLayout => false;

    protected override bool HasFieldChecks => true;

    protected override string CheckFieldValue(string propertyName)
            => PersonChecks.Check(LoadedObject as Person, propertyName);

    /// <summary>
    /// The dues date-change confirmation is asked only after the base save succeeds, because
    /// &amp;&amp; short-circuits; both must return true.
    /// </summary>
    public override bool Save() => base.Save() && MemberDuesCommands.ConfirmDateChange(
        FindForm(), LoadedObject as Member);

    public xucMemberQuick(Action saved)
        : base(NewMember())
    {
        _saved = saved;
        LayoutControl l = new() { Dock = DockStyle.Fill };
        l.Root.GroupBordersVisible = false;
        (string, BaseEdit)[] rows =
        [
            ("LastName", new TextEdit()),
            ("FirstName", new TextEdit()),
            ("FatherName", new TextEdit()),
            ("RegCode", new TextEdit()),
            ("RegisterDate", new DateEdit()),
            ("Mobile", new TextEdit()),
            ("Email", new TextEdit()),
        ];
        foreach ((string property, BaseEdit edit) in rows)
        {
            edit.Tag = property;
            _ = l.Root.AddItem(string.Empty, edit);
        }
        Controls.Add(l);
        // Example: with TextScale 1.25 the control is 800 by 375.
        Size = new Size((int)(640 * UserConfiguration.TextScale),
            (int)(300 * UserConfiguration.TextScale));
        Initialize();
    }

    private static Member NewMember()
    {
        Framework.XPO.DBItemSession session = XPOHelper.CreateSession();
        Member member = new(session)
        {
            RegisterDate = DateTime.Today,
            RegCode = Member.SuggestRegCode(session),
        };
        _ = AutomationHelper.ExecuteAutomations(AutomationType.BeforeSave, member,
            AutomationEvent.AfterLoad);
        return member;
    }

    public override List<BarItem> GetExtraToolbarButtons()
    {
        List<BarItem> items = base.GetExtraToolbarButtons();
        BarButtonItem again = new()
        {
            Caption = Generic.QuickMemberSaveNew,
        };
        again.ImageOptions.SvgImage =
            ImageFunctions.GetDevExpressSVGImage("SvgImages/Icon Builder/Actions_AddCircled.svg");
        again.ItemClick += (_, _) =>
            SaveAndThen(_ => Open(new xucMemberQuick(_saved)));
        items.Add(again);
        BarButtonItem details = new()
        {
            Caption = Generic.QuickMemberAllDetails,
            RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText,
        };
        details.ImageOptions.SvgImage =
            ImageFunctions.GetDevExpressSVGImage("SvgImages/Outlook Inspired/Card.svg");
        details.ItemClick += (_, _) => SaveAndThen(memberId =>
        {
            // The saved member is loaded into a new session by its key; nothing opens if no member
            // is found.
            Member member = XPOHelper.CreateSession().GetObjectByKey<Member>(memberId);
            if (member != null)
                Framework.Win.Functions.OpenEditForm(member.ClassInfo, member, out _);
        });
        items.Add(details);
        return items;
    }

    public static void Open(Action saved) => Open(new xucMemberQuick(saved));

    private static void Open(xucMemberQuick control)
    {
        new frmEdit(control).Show();
    }

    private void SaveAndThen(Action<int> next)
    {
        // Nothing happens outside an frmEdit, since the save goes through that form's close.
        if (FindForm() is not frmEdit form)
            return;
        _afterSave = next;
        // next waits in _afterSave until FormClosed confirms the save.
        form.DialogResult = DialogResult.OK;
        form.Close();
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        if (_hooked || FindForm() is not frmEdit form)
            return;
        _hooked = true;
        form.FormClosing += (_, args) =>
        {
            // A cancelled close drops the pending action, so a later plain close won't run it.
            if (args.Cancel)
                _afterSave = null;
        };
        form.FormClosed += (_, args) =>
        {
            if (!form.ObjectSaved)
                return;
            _saved?.Invoke();
            // Cleared before the call so the follow-up runs at most once.
            Action<int> next = _afterSave;
            _afterSave = null;
            next?.Invoke(((Member)LoadedObject).TransactorId);
        };
    }
}
