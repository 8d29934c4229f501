/*
 * Lays out the portal settings in a three-column table: switches for the member portal, voucher
 * requests and joining, a website box, a join consent memo, and read-only address and embed-code
 * fields with copy and open buttons. The public checkboxes, consent memo and website box are left
 * for the caller to fill and read. The read-only fields are filled only by LoadAddress, which
 * fetches the portal from the web API off the UI thread. Copy and LoadAddress both report through
 * the state label in the last row.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Framework;
using Framework.Entities.Customers;
using Framework.WebApi.Client;
using MelsaTor.Win.Localization;

namespace MelsaTor.Win.Controls;

public sealed class PortalSettings : XtraUserControl {
	private readonly TextEdit _address;
	private readonly MemoEdit _embed;
	private readonly LabelControl _state;
	private readonly TextEdit _joinAddress;
	private readonly MemoEdit _joinEmbed;
	private readonly LabelControl _voucherRequestsHint;
	private readonly LabelControl _websiteProblem;
	public CheckEdit JoinSwitch { get; }
	public MemoEdit JoinConsent { get; }
	public CheckEdit Switch { get; }
	public CheckEdit VoucherRequests { get; }
	public TextEdit Website { get; }
	public static bool IsWebsite(string text) {
		if (Uri.TryCreate(text.Contains("://") ? text : "https://" + text, UriKind.Absolute, out var uri))
			if (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp) return uri.Host.Contains('.');
		return false;
	}
	public PortalSettings() {
		// The left margin of 6 keeps each button apart from the field or button before it in the
		// same row.
		SimpleButton Button(string text, Action click) {
			var b = new SimpleButton { Text = text, AutoSize = true, Margin = new Padding(6, 0, 0, 4) };
			b.Click += (s, e) => click();
			return b;
		}
		_address = new TextEdit { Properties = { ReadOnly = true } };
		_embed = new MemoEdit { Properties = { ReadOnly = true, ScrollBars = ScrollBars.None, WordWrap = true } };
		_state = new LabelControl { AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal, Anchor = AnchorStyles.Left | AnchorStyles.Top };
		_joinAddress = new TextEdit { Properties = { ReadOnly = true } };
		_joinEmbed = new MemoEdit { Properties = { ReadOnly = true, ScrollBars = ScrollBars.None, WordWrap = true } };
		JoinSwitch = new CheckEdit { Text = typeof(Customer).GetProperty(nameof(Customer.PortalJoin)).GetCaption() };
		JoinConsent = new MemoEdit();
		Switch = new CheckEdit { Text = typeof(Customer).GetProperty(nameof(Customer.MemberPortal)).GetCaption() };
		VoucherRequests = new CheckEdit { Text = typeof(Customer).GetProperty(nameof(Customer.PortalVoucherRequests)).GetCaption() };
		_voucherRequestsHint = new LabelControl { Text = Generic.PortalVoucherRequestsHint, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, Dock = DockStyle.Fill };
		Website = new TextEdit();
		_websiteProblem = new LabelControl { Text = Generic.PortalWebsiteInvalid, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, Dock = DockStyle.Fill };
		// The first column takes all spare width, and the two default columns size to the buttons.
		// Add spans all three by default, so it fills a whole row; a field added directly takes
		// column 0 and its buttons fill the rest of that row.
		var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoScroll = true, Padding = new Padding(8) };
		grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
		grid.ColumnStyles.Add(new ColumnStyle());
		grid.ColumnStyles.Add(new ColumnStyle());
		void Add(Control control, int span = 3, int top = 0) {
			control.Margin = new Padding(0, top, 0, 4);
			grid.Controls.Add(control);
			grid.SetColumnSpan(control, span);
		}
		Switch.Dock = DockStyle.Fill;
		Switch.Properties.AutoWidth = true;
		Add(Switch);
		Add(Label(Generic.PortalIntro), top: 4);
		VoucherRequests.Dock = DockStyle.Fill;
		VoucherRequests.Properties.AutoWidth = true;
		Add(VoucherRequests, top: 10);
		Add(_voucherRequestsHint);
		Add(Label(Generic.PortalAddress, true), top: 14);
		_address.Dock = DockStyle.Fill;
		_address.Margin = new Padding(0, 0, 0, 4);
		grid.Controls.Add(_address);
		grid.Controls.Add(Button(Generic.PortalCopy, () => Copy(_address.Text)));
		// Only an absolute https address is opened, so an empty field or any other scheme does
		// nothing.
		grid.Controls.Add(Button(Generic.PortalOpen, () => {
			if (Uri.TryCreate(_address.Text, UriKind.Absolute, out var uri) && uri.Scheme == Uri.UriSchemeHttps) Framework.Functions.GenericFunctions.ShellOpen(uri.AbsoluteUri);
		}));
		Add(Label(Generic.PortalEmbed, true), top: 14);
		Add(Label(Generic.PortalWebsiteHint));
		Website.Dock = DockStyle.Fill;
		Website.Properties.NullValuePrompt = "https://www.";
		Add(Website);
		_websiteProblem.Appearance.ForeColor = Color.Firebrick;
		_websiteProblem.Visible = false;
		Add(_websiteProblem);
		// An empty box is never flagged; the warning shows only for non-empty text that fails
		// IsWebsite.
		Website.EditValueChanged += (s, e) => {
			var text = Website.Text.Trim();
			_websiteProblem.Visible = text.Length > 0 && !IsWebsite(text);
		};
		Add(Label(Generic.PortalEmbedHint), top: 6);
		_embed.Dock = DockStyle.Fill;
		_embed.Height = 52;
		_embed.Margin = new Padding(0, 0, 0, 4);
		grid.Controls.Add(_embed);
		// The embed code spans two columns so that its single copy button takes the third.
		grid.SetColumnSpan(_embed, 2);
		grid.Controls.Add(Button(Generic.PortalCopy, () => Copy(_embed.Text)));
		JoinSwitch.Dock = DockStyle.Fill;
		JoinSwitch.Properties.AutoWidth = true;
		Add(JoinSwitch, top: 18);
		Add(Label(Generic.PortalJoinHint), top: 4);
		Add(Label(Generic.PortalJoinConsentHint), top: 6);
		JoinConsent.Dock = DockStyle.Fill;
		JoinConsent.Height = 64;
		Add(JoinConsent);
		Add(Label(Generic.PortalJoinAddress, true), top: 10);
		_joinAddress.Dock = DockStyle.Fill;
		_joinAddress.Margin = new Padding(0, 0, 0, 4);
		grid.Controls.Add(_joinAddress);
		grid.Controls.Add(Button(Generic.PortalCopy, () => Copy(_joinAddress.Text)));
		grid.Controls.Add(Button(Generic.PortalOpen, () => {
			if (Uri.TryCreate(_joinAddress.Text, UriKind.Absolute, out var uri) && uri.Scheme == Uri.UriSchemeHttps) Framework.Functions.GenericFunctions.ShellOpen(uri.AbsoluteUri);
		}));
		Add(Label(Generic.PortalJoinEmbed, true), top: 10);
		_joinEmbed.Dock = DockStyle.Fill;
		_joinEmbed.Height = 52;
		_joinEmbed.Margin = new Padding(0, 0, 0, 4);
		grid.Controls.Add(_joinEmbed);
		grid.SetColumnSpan(_joinEmbed, 2);
		grid.Controls.Add(Button(Generic.PortalCopy, () => Copy(_joinEmbed.Text)));
		Add(_state, top: 6);
		Controls.Add(grid);
	}
	public void ShowVoucherRequests(bool show) {
		VoucherRequests.Visible = show;
		_voucherRequestsHint.Visible = show;
	}
	private void Copy(string text) {
		// Blank text returns early, so clicking copy on an empty field leaves the clipboard and
		// the state label unchanged (Clipboard.SetText also rejects an empty string).
		if (string.IsNullOrWhiteSpace(text)) return;
		Clipboard.SetText(text);
		_state.Text = Generic.PortalCopied;
	}
	/// <summary>
	/// Any failure in the fetch is swallowed, which leaves portal null, so the four fields are
	/// cleared and the state label shows the unavailable message.
	/// </summary>
	public async void LoadAddress() {
		ClubPortal portal = null;
		try { portal = await Task.Run(() => WebApiClient.Required.GetPortal()); }
		catch (Exception) { }
		// The control can be closed while the request runs; without this check the text would be
		// set on disposed editors.
		if (IsDisposed) return;
		_address.Text = portal?.Address ?? string.Empty;
		_embed.Text = portal?.EmbedCode ?? string.Empty;
		_joinAddress.Text = portal?.JoinAddress ?? string.Empty;
		_joinEmbed.Text = portal?.JoinEmbedCode ?? string.Empty;
		_state.Text = portal == null ? Generic.PortalUnavailable : string.Empty;
	}
	/// <summary>
	/// Labels dock to fill their cell and size vertically, so long hint text wraps across the row
	/// instead of widening the grid.
	/// </summary>
	static LabelControl Label(string text, bool bold = false) {
		var control = new LabelControl { Text = text, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, Dock = DockStyle.Fill };
		if (bold) control.Appearance.FontStyleDelta = FontStyle.Bold;
		return control;
	}
}
