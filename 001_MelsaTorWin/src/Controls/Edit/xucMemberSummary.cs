using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.Xpo;
using Framework;
using Framework.Entities.Transactors;
using Framework.Enums;
using static Framework.Extensions;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MelsaTor.Win.Controls.Edit
{
    /// <summary>
    /// A slim panel showing a member's identity and account status, with a few
    /// most-used actions. It reacts to the member as it changes and loads the
    /// account off the main thread.
    /// </summary>
    public sealed class xucMemberSummary: XtraUserControl
    {
        private static readonly Color Green = Color.FromArgb(39, 128, 84);

        private readonly Member _member;
        private readonly LabelControl _name = new LabelControl();
        private readonly LabelControl _details = new LabelControl();
        private readonly LabelControl _status = new LabelControl();
        private readonly LabelControl _owed = new LabelControl();
        private readonly LabelControl _more = new LabelControl();
        private readonly LabelControl _lastPayment = new LabelControl();
        private readonly SimpleButton _payment = new SimpleButton();
        private readonly SimpleButton _email = new SimpleButton();
        private readonly SimpleButton _sms = new SimpleButton();

        /// <summary>Each load takes the next number, and a reply that finds a later one
        /// already out writes nothing.</summary>
        private int _loads;

        /// <summary>
        /// Presents <paramref name="member"/>, acting through the two delegates. For an
        /// already saved <paramref name="member"/> the account is loaded through
        /// <see cref="LoadAccount"/> when the control loads.
        /// </summary>
        /// <param name="member">The member shown; it stays its single subject.</param>
        /// <param name="recordPayment">Called from the Payment button.</param>
        /// <param name="sendMessage">Called with the type of message to write for.</param>
        public xucMemberSummary(Member member,
                                Action recordPayment,
                                Action<MessageType> sendMessage)
        {
            _member = member;
            Padding = new Padding(12, 6, 12, 6);

            // A notch bigger than the body text so the eye lands on it first, and
            // measured, rather than hand-tuned, so the control keeps the identity's
            // whole face through every font scaling.
            Font body = WindowsFormsSettings.DefaultFont;
            _name.Appearance.Font = new Font(body.FontFamily, body.Size * 1.3F, FontStyle.Bold);
            _status.Appearance.Font = new Font(body.FontFamily, body.Size, FontStyle.Bold);
            _owed.Appearance.Font = new Font(body.FontFamily, body.Size * 1.3F, FontStyle.Bold);
            // The height is one name line plus two body lines, padding and spacing. For example, a
            // 21 px name font and a 13 px body give 21 + 26 + 12 + 14 = 73.
            Height = _name.Appearance.Font.Height + 2 * body.Height + Padding.Vertical + 14;

            // Secondary readings sit a tone back from the identity so the left column
            // does not all fight for the eye; _status already carries its own colour.
            foreach (LabelControl label in new[] { _details, _more, _lastPayment })
            {
                label.Appearance.ForeColor = DXSkinColors.ForeColors.DisabledText;
            }

            Button(_payment, Generic.Payment, "SvgImages/Icon Builder/Business_Cash.svg",
                   recordPayment);
            Button(_email, typeof(Email).GetCaption(CaptionType.Singular),
                   "SvgImages/Outlook Inspired/Glyph_Mail.svg",
                   () => sendMessage(MessageType.Email));
            Button(_sms, typeof(SMS).GetCaption(CaptionType.Singular),
                   "SvgImages/Icon Builder/Electronics_PhoneAndroid.svg",
                   () => sendMessage(MessageType.SMS));

            // A table rather than a splitter: both columns grow with the same
            // scaling, and the spare width falls to the identity column instead
            // of going missing between two fixed boundaries.
            var layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 3,
                RowCount = 1,
                BackColor = Color.Transparent
            };
            // The identity column takes all width the two auto-sized columns leave.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            TableLayoutPanel identity = Stack(_name, _details, _status);

            TableLayoutPanel account = Stack(_owed, _more, _lastPayment);

            var actions = new FlowLayoutPanel
            {
                AutoSize = true,
                WrapContents = false,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(24, 0, 0, 0),
                BackColor = Color.Transparent
            };
            // Added in this order, the buttons read Payment, Email, SMS from left to right.
            actions.Controls.AddRange(new Control[] { _payment, _email, _sms });


            layout.Controls.Add(identity, 0, 0);
            layout.Controls.Add(account, 1, 0);
            layout.Controls.Add(actions, 2, 0);
            Controls.Add(layout);

            ShowMember();
            // Member edits refresh only the identity column. The account is not reloaded by this
            // handler.
            _member.Changed += (s, e) => ShowMember();

            // A new member has no account to ask about.
            if (!_member.IsNew())
            {
                // Load fires once, when the control is first shown, so the account is fetched then
                // rather than at construction.
                Load += (s, e) => LoadAccount();
            }
        }

        /// <summary>A vertical run of single-line readings, as narrow as its longest one.</summary>
        private static TableLayoutPanel Stack(params LabelControl[] labels)
        {
            var stack = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 1,
                RowCount = labels.Length,
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent
            };

            foreach (LabelControl label in labels)
            {
                // Each label sizes itself to its single line, so the stack's column can measure it.
                label.AutoSizeMode = LabelAutoSizeMode.Horizontal;
                // The right margin keeps the identity and account columns apart.
                label.Margin = new Padding(0, 1, 16, 1);
                stack.Controls.Add(label);
            }

            return stack;
        }

        private static void Button(SimpleButton button, string caption,
                                   string svgImage, Action click)
        {
            button.Text = caption;
            button.ImageOptions.SvgImage = ImageFunctions.GetDevExpressSVGImage(svgImage);
            button.ImageOptions.SvgImageSize = new Size(16, 16);

            // Sized to the caption and kept tall enough to press by hand.
            button.AutoSize = true;
            button.Height = 30;
            button.Margin = new Padding(4, 0, 0, 0);
            // The delegate passed at construction is the only action run; the button holds no
            // other handler from here.
            button.Click += (s, e) => click();
        }

        private void ShowMember()
        {
            bool isNew = _member.IsNew();

            // Trim removes the joining space when only one part is filled in, and both empty give
            // "".
            string fullName = (_member.LastName + " " + _member.FirstName).Trim();
            // The placeholder stands only for an unsaved member with no name. A saved member with
            // no name shows an empty line.
            _name.Text = fullName.Length == 0 && isNew
                ? Generic.StartNewMember
                : fullName;

            // The identifiers a lookup is made on. The prefix is the property's own
            // caption, so that a configured RegCode title reaches here like the rest.
            var detailParts = new List<string>();
            if (!string.IsNullOrWhiteSpace(_member.RegCode))
            {
                // The prefix comes from the property's caption rather than a fixed word.
                detailParts.Add($"{(typeof(Member).GetDBItemPropertyCaption(nameof(Member.RegCode)))} {(_member.RegCode)}");
            }
            if (!string.IsNullOrWhiteSpace(_member.Mobile))
            {
                detailParts.Add(_member.Mobile);
            }
            if (!string.IsNullOrWhiteSpace(_member.Email))
            {
                detailParts.Add(_member.Email);
            }
            // Missing identifiers are left out, so the separator never appears doubled or at
            // either end.
            _details.Text = string.Join("  ·  ", detailParts);

            // The checks are ordered: anonymised, then left, then active, then registration date,
            // then not registered. An anonymised member is reported as such even if also inactive.
            _status.Text = _member.Anonymised is DateTime anonymised
                ? string.Format(Generic.MemberAnonymisedOn, anonymised)
                : ((_member.IsInactive)
                    ? string.Format(Generic.MemberLeftOn, _member.UnRegisterDate)
                    : (_member.IsActive
                        ? Generic.MemberActive
                        : (_member.RegisterDate is DateTime registers
                            ? string.Format(Generic.MemberRegistersOn, _member.RegisterDate)
                            : Generic.MemberNotRegistered)));
            // The colour follows the same order as the text: red for anonymised or left, green for
            // active, warning for not yet active.
            _status.Appearance.ForeColor = _member.Anonymised != null || _member.IsInactive
                ? DXSkinColors.ForeColors.Critical
                : (_member.IsActive ? Green : DXSkinColors.ForeColors.Warning);

            // No payment and no message for a member not yet saved.
            _payment.Visible = _email.Visible = _sms.Visible = !isNew;

            // Lit only where the corresponding message can actually land; the tooltip
            // says why not, so a dead button is explained rather than just greyed.
            _email.Enabled = !string.IsNullOrWhiteSpace(_member.Email) && !_member.NoEmail;
            // A blank number and an opted-out member both disable the button. The tooltip below
            // tells the two apart, with the opt-out taking precedence.
            _sms.Enabled = !string.IsNullOrWhiteSpace(_member.Mobile) && !_member.NoSms;
            _email.ToolTip = _member.NoEmail
                ? Generic.MemberRefusesEmail
                : (_email.Enabled ? _member.Email : Generic.MemberNoEmail);
            _sms.ToolTip = _member.NoSms
                ? Generic.MemberRefusesSms
                : (_sms.Enabled ? _member.Mobile : Generic.MemberNoMobile);
        }

        /// <summary>
        /// Reads the member's account off the main thread and shows it. Until it lands
        /// the owed reading shows an ellipsis; a failure is logged and shown as not
        /// available.
        /// </summary>
        public async void LoadAccount()
        {
            // The counter is only changed on the UI thread. The await resumes on that thread under
            // the WinForms synchronisation context, so no lock is needed.
            int load = ++_loads;
            _owed.Text = "…";
            // Earlier readings are cleared so that a previous load's figures are not shown next to
            // the ellipsis.
            _more.Text = _lastPayment.Text = string.Empty;

            MemberAccount account;
            try
            {
                // The id is read here on the UI thread, so the worker only gets an int and never
                // touches the member object. Its session is created and disposed on the worker.
                int memberId = _member.TransactorId;
                account = await Task.Run(() =>
                {
                    using DBItemSession session = XPOHelper.CreateSession();
                    return MemberAccount.Load(session, memberId);
                });
            }
            catch (Exception ex)
            {
                // LoadAccount is an async-void method on the UI thread, so an escaping
                // exception would bring the application down; it is logged instead.
                ErrorLog.Report(ex, nameof(xucMemberSummary), nameof(LoadAccount));
                if (!IsDisposed)
                {
                    // Only the owed line carries the failure; the other two stay empty.
                    _owed.Text = Generic.StartNotAvailable;
                }
                return;
            }
            // After the await, the form may have closed, or a later load may have started. If
            // loads 1 and 2 are both out and load 1 answers last, 1 != 2 and its reply is dropped,
            // so an older account never overwrites a newer one.
            if (IsDisposed || load != _loads)
            {
                return;
            }

            // An owed amount of zero or below reads as owing nothing. A balance in the member's
            // favour is shown through Credit instead.
            _owed.Text = account.Owed > 0
                ? string.Format(Generic.MemberOwes, account.Owed)
                : Generic.MemberOwesNothing;
            _owed.Appearance.ForeColor = account.Owed > 0
                ? DXSkinColors.ForeColors.Critical
                : Green;

            var more = new List<string>();
            if (account.Upcoming > 0)
            {
                more.Add(string.Format(Generic.MemberUpcoming, account.Upcoming));
            }
            // A non-zero test, not a positive one, so a negative credit is shown as well.
            if (account.Credit != 0)
            {
                more.Add(string.Format(Generic.MemberCredit, account.Credit));
            }
            _more.Text = string.Join("  ·  ", more);

            // The pattern only matches when a last payment is present; otherwise the no-payments
            // text is shown.
            _lastPayment.Text = account.LastPayment is (DateTime taken, decimal amount)
                ? string.Format(Generic.MemberLastPayment, taken, amount)
                : Generic.MemberNoPayments;
        }
    }
}
