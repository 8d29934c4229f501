/*
 * A modal dialog lets a user request a six-digit code by email and then set a new password with
 * it, returning the signed-in user and the new password to the caller. Show builds the form, can
 * send the code as soon as the form appears, and reads _signedIn and the password text once
 * ShowDialog returns. SendAsync calls the service on a worker thread and starts a one-second timer
 * that keeps resending blocked for a minute. ConfirmAsync validates the input locally, then
 * submits the code and password, and sets OK only when the service returns a user. PasswordDialogs
 * supplies the validation, error wording, message styling and button row.
 */
using System;
using System.Threading.Tasks;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Framework.Attributes;
using Framework.External;
using Framework.WebApi.Client;

namespace Framework.Win.Forms;

// Ο κωδικός των 6 ψηφίων από το email (ή την πρόσκληση) και ο νέος
// κωδικός πρόσβασης.
[HelpPage("login", "forgot-password")]
public sealed class frmPasswordCode : XtraForm {
	/// <summary>
	/// ShowCountdown subtracts the whole seconds elapsed since _sentAt from this value.
	/// </summary>
	private const int ResendSeconds = 60;  // Ο κωδικός ζητείται ξανά μετά από αυτόν τον χρόνο
	private readonly Uri _service;
	private readonly TextEdit _email = new();
	private readonly SimpleButton _send = new() {Text = "Αποστολή κωδικού"};
	private readonly TextEdit _code = new();
	private readonly TextEdit _password = new();
	private readonly TextEdit _confirm = new();
	private readonly LabelControl _message = new();
	private readonly SimpleButton _ok = new() {Text = "Ορισμός κωδικού"};
	private readonly System.Windows.Forms.Timer _countdown = new() {Interval = 1000};
	/// <summary>
	/// Set only after a successful send request, so the countdown runs from the moment the service
	/// accepted it.
	/// </summary>
	private DateTime _sentAt;
	/// <summary>
	/// Stays null until ConfirmUserCode returns, and Show treats null as no result.
	/// </summary>
	private UserSignIn _signedIn;

	/// <summary>
	/// Returns null on cancel, on the 403 case, or whenever no user was obtained. With verification
	/// true, the code is requested as soon as the form is shown, without a click.
	/// </summary>
	public static (UserSignIn User, string NewPassword)? Show(System.Windows.Forms.IWin32Window owner, Uri service,
		string email, bool verification = false, string prompt = null) {
		using var frm = new frmPasswordCode(service, email, prompt);
		if (verification)
			frm.Shown += async (s, e) => await frm.SendAsync();
		// The tuple is built before the using declaration disposes the form, so the password text
		// is still readable here.
		return frm.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK && frm._signedIn != null
			? (frm._signedIn, frm._password.Text) : null;
	}

	private frmPasswordCode(Uri service, string email, string introduction) {
		_service = service;
		Text = "Κωδικός πρόσβασης με email";
		StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		Size = new(540, 370);

		var intro = new LabelControl {Text = introduction ?? "Θα σας στείλουμε κωδικό επιβεβαίωσης στο email σας. Με αυτόν ορίζετε τον κωδικό πρόσβασης που θα έχετε σε όλους τους συλλόγους σας. Αν λάβατε ήδη κωδικό με πρόσκληση από τον σύλλογό σας, γράψτε τον παρακάτω.", AutoSizeMode = LabelAutoSizeMode.Vertical};
		_email.Text = email;
		// Only the length is capped here; ConfirmAsync checks only that the code is not empty.
		_code.Properties.MaxLength = 6;
		_password.Properties.UseSystemPasswordChar = true;
		_confirm.Properties.UseSystemPasswordChar = true;
		_message.AutoSizeMode = LabelAutoSizeMode.Vertical;
		_send.Click += async (s, e) => await SendAsync();
		_ok.Click += async (s, e) => await ConfirmAsync();
		_countdown.Tick += (s, e) => ShowCountdown();
		// The timer is not part of the control tree, so it is disposed explicitly when the form
		// closes.
		FormClosed += (s, e) => _countdown.Dispose();
		var cancel = new SimpleButton {Text = "Άκυρο", DialogResult = System.Windows.Forms.DialogResult.Cancel};
		// Pressing Enter clicks _ok, which has no DialogResult of its own, so the form closes only
		// when ConfirmAsync sets one.
		AcceptButton = _ok;
		CancelButton = cancel;
		var layout = new LayoutControl {Dock = System.Windows.Forms.DockStyle.Fill};
		layout.Root.GroupBordersVisible = false;
		layout.Root.AddItem(string.Empty, intro).TextVisible = false;
		var emailRow = layout.Root.AddItem("Email:", _email);
		var send = layout.Root.AddItem(string.Empty, _send, emailRow, InsertType.Right);
		send.TextVisible = false;
		send.SizeConstraintsType = SizeConstraintsType.Custom;
		send.MaxSize = send.MinSize = new(170, 26);
		layout.Root.AddItem("Κωδικός από το email:", _code);
		layout.Root.AddItem("Νέος κωδικός πρόσβασης:", _password);
		layout.Root.AddItem("Επιβεβαίωση:", _confirm);
		layout.Root.AddItem(string.Empty, _message).TextVisible = false;
		layout.Root.AddItem(new EmptySpaceItem());
		PasswordDialogs.AddButtons(layout, _ok, cancel);
		Controls.Add(layout);
		// An empty email field gets focus first; otherwise the email is prefilled and the cursor
		// goes straight to the code.
		Shown += (s, e) => (string.IsNullOrWhiteSpace(_email.Text) ? _email : _code).Focus();
	}

	private async Task SendAsync() {
		var email = _email.Text.Trim();
		if (email.Length == 0) {
			PasswordDialogs.Say(_message, "Γράψτε το email σας.", true);
			_email.Focus();
			return;
		}
		// Blocks duplicate requests while one is running. After success it stays disabled until
		// the countdown ends; after a service failure it is re-enabled at once.
		_send.Enabled = false;
		try {
			// The blocking call runs off the UI thread, and the await resumes on the UI thread for
			// the control updates below.
			await Task.Run(() => WebApiClient.RequestUserCode(_service, email));
			_sentAt = DateTime.Now;
			_countdown.Start();
			// Called directly so the button shows the full wait before the first timer tick, one
			// second later.
			ShowCountdown();
			PasswordDialogs.Say(_message, $"Αν το {email} είναι χρήστης κάποιου συλλόγου, στάλθηκε εκεί κωδικός επιβεβαίωσης. Ισχύει για 15 λεπτά. Αν δεν τον βρίσκετε, κοιτάξτε και στα ανεπιθύμητα.");
			_code.Focus();
		}
		catch (Exception ex) when (ServiceErrors.IsServiceFailure(ex)) {
			_send.Enabled = true;
			PasswordDialogs.Say(_message, PasswordDialogs.Describe(ex), true);
		}
	}

	private void ShowCountdown() {
		// Νέα αποστολή επιτρέπεται ένα λεπτό μετά την προηγούμενη.
		var wait = ResendSeconds - (int)(DateTime.Now - _sentAt).TotalSeconds;
		if (wait > 0) {
			_send.Text = $"Ξανά σε {wait} δευτ.";
			return;
		}
		// At zero or below, the timer stops and resending becomes possible again.
		_countdown.Stop();
		_send.Text = "Αποστολή ξανά";
		_send.Enabled = true;
	}

	private async Task ConfirmAsync() {
		var email = _email.Text.Trim();
		var code = _code.Text.Trim();
		// Checks run in order (email, code, then password rules), and only the first failure is
		// shown.
		string error = email.Length == 0 ? "Γράψτε το email σας."
			: code.Length == 0 ? "Γράψτε τον κωδικό επιβεβαίωσης που λάβατε στο email σας."
			: PasswordDialogs.Check(_password.Text, _confirm.Text);
		if (error != null) {
			PasswordDialogs.Say(_message, error, true);
			return;
		}
		_ok.Enabled = false;
		UseWaitCursor = true;
		try {
			// Setting DialogResult on a modal form closes it, so success ends the dialog here.
			_signedIn = await Task.Run(() => WebApiClient.ConfirmUserCode(_service, email, code, _password.Text));
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		catch (WebApiException ex) when (ex.StatusCode == 401) {
			PasswordDialogs.Say(_message, "Ο κωδικός επιβεβαίωσης δεν είναι σωστός ή έληξε. Ζητήστε νέο.", true);
		}
		catch (WebApiException ex) when (ex.StatusCode == 403) {
			// The password did change, but the dialog closes with Cancel and Show returns null
			// because no usable sign-in exists.
			DevExpress.XtraEditors.XtraMessageBox.Show(this, "Ο κωδικός πρόσβασής σας άλλαξε, αλλά ο λογαριασμός σας δεν είναι ενεργός σε κανέναν σύλλογο. Επικοινωνήστε με τον διαχειριστή του συλλόγου σας.", Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		catch (Exception ex) when (ServiceErrors.IsServiceFailure(ex)) {
			PasswordDialogs.Say(_message, PasswordDialogs.Describe(ex), true);
		}
		finally {
			// Runs even after a result has closed the form, restoring the cursor and button for
			// any retry.
			UseWaitCursor = false;
			_ok.Enabled = true;
		}
	}
}

/// <summary>
/// Static helpers this form uses for validation, messages and layout.
/// </summary>
static class PasswordDialogs {
	// Απαραίτητοι έλεγχοι πριν στείλουμε ο,τιδήποτε στον διακομιστή.
	public static string Check(string password, string confirmation) =>
		password.Length < UserPasswords.MinimumLength ? $"Ο νέος κωδικός πρέπει να έχει τουλάχιστον {UserPasswords.MinimumLength} χαρακτήρες."
		: password != confirmation ? "Η επιβεβαίωση δεν είναι ίδια με τον νέο κωδικό."
		: null;

	// Μήνυμα αποτυχίας σε απλή ελληνική γλώσσα.
	public static string Describe(Exception exception) => exception switch {
		WebApiException ex when ex.StatusCode == 400 => $"Ο νέος κωδικός πρέπει να έχει τουλάχιστον {UserPasswords.MinimumLength} χαρακτήρες.",
		WebApiException ex when ex.StatusCode == 429 => "Πολλές προσπάθειες. Δοκιμάστε ξανά σε λίγα λεπτά.",
		WebApiException ex when ex.StatusCode == 503 => "Η υπηρεσία δεν διαχειρίζεται ακόμη κωδικούς πρόσβασης. Επικοινωνήστε με την DORLEDEX.",
		// Κάθε άλλο συγκεκριμένο σφάλμα διακομιστή (π.χ. 502 ή 504
		// από proxy) δεν αποδίδεται ως βλάβη σύνδεσης.
		WebApiException ex => $"Η υπηρεσία απάντησε {ex.StatusCode}: {ex.Message}",
		// Λείπει εντελώς η σύνδεση με την υπηρεσία: καμία απάντηση,
		// σφάλμα δικτύου, χρονικό όριο ή ανάκληση αιτήματος.
		_ => "Δεν υπάρχει σύνδεση με την υπηρεσία. Ελέγξτε τη σύνδεση στο διαδίκτυο και δοκιμάστε ξανά.",
	};

	// Αποτέλεσμα και ενέργεια στον χρήστη.
	public static void Say(LabelControl label, string text, bool alert = false) {
		label.Text = text;
		// Color.Empty clears the alert colour back to the skin default for normal messages.
		label.Appearance.ForeColor = alert ? DXSkinColors.ForeColors.Critical : System.Drawing.Color.Empty;
	}

	// Τα κουμπιά σταθερού πλάτους δεξιά.
	public static void AddButtons(LayoutControl layout, SimpleButton ok, SimpleButton cancel) {
		var okItem = layout.Root.AddItem(string.Empty, ok);
		var cancelItem = layout.Root.AddItem(string.Empty, cancel, okItem, InsertType.Right);
		// OK is 150 pixels wide and Cancel 100, both fixed at 32 pixels high, with their captions
		// hidden.
		foreach (var (item, width) in new[] { (okItem, 150), (cancelItem, 100) }) {
			item.TextVisible = false;
			item.SizeConstraintsType = SizeConstraintsType.Custom;
			item.MaxSize = item.MinSize = new(width, 32);
		}
		// The empty space placed to the left of OK takes up the spare width, pushing both buttons
		// to the right edge.
		layout.Root.AddItem(new EmptySpaceItem(), okItem, InsertType.Left);
	}
}
