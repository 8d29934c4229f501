/*
 * Runs the login window: it lists the encrypted connection files in the settings folder, can sign
 * the user in through a web service that picks a club and returns database credentials, and then
 * initializes the XPO data layer and checks the user against that database. ConnectAsync is the
 * one path used by both the Connect button and a finished service password reset. It saves the
 * typed values first, tries the service, and falls back to the selected connection file when the
 * service is unavailable. Every change of target database clears _dataLayerInitialized, so the
 * next login rebuilds the data layer. On success GlobalVariables.CustomerUser and Customer are set
 * and the form closes.
 */
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Exceptions;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using DevExpress.Xpo.DB.Exceptions;
using Framework.Entities.Customers;
using Framework.Entities.Users;
using Framework.Enums;
using Framework.External;
using Framework.Functions;
using Framework.Localization;
using Framework.Objects;
using Framework.WebApi.Client;
using Framework.Win.Objects;
using Framework.XPO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Framework.Win.Forms
{
	public partial class frmLogin : RibbonForm
	{
		/// <summary>
		/// A customer user counts only if its TransactorId has exactly this runtime type; the check
		/// uses GetType(), so a subclass does not match.
		/// </summary>
		private Type _employeeType;
		/// <summary>
		/// When null, ConnectAsync skips the service step and works only from connection files.
		/// </summary>
		private readonly Uri _serviceAddress;
		/// <summary>
		/// True once XPOHelper.InitializeDataLayer has run for the current connection; cleared
		/// whenever the connection may have changed, so the next login reconnects.
		/// </summary>
		private bool _dataLayerInitialized;

		public frmLogin(string runningVersion, Type employeeType, Image logo = null, Uri serviceAddress = null)
		{
			InitializeComponent();

			_employeeType = employeeType;

			_serviceAddress = serviceAddress;

			// With a service, the connection file is optional; allowing null input lets the user
			// clear it and rely on the service alone.
			if(serviceAddress != null)
			{
				lciDataSource.Text = "Αρχείο σύνδεσης (προαιρετικό)";
				lueDataSource.Properties.NullText = "Αυτόματα, μέσω της υπηρεσίας";
				lueDataSource.Properties.AllowNullInput = DefaultBoolean.True;
			}

			pictureBox1.Image = logo;

			pictureBox1.InitialImage = logo;

			lcVersion.Text = Localization.Generic.Version + ": " + runningVersion;

			lcCopyright.Text = Localization.Generic.Copyright + $" Ⓒ 2019 - {DateTime.Now.Year} DORLEDEX {Environment.NewLine}" + Localization.Generic.AllRightsReserved;

			beiProgressBar.AutoFillWidth = true;

			Text = Application.ProductName + " - " + Localization.Generic.Login;

			// Must run before the saved data source is restored below, because that match reads
			// the dictionary bound here.
			LoadData();

			teLoginUser.Text = GlobalVariablesWin.UserConfiguration.UserName;

			teLoginPassword.Text = GlobalVariablesWin.UserConfiguration.Password;

			// Restores the last selection by matching the saved name against the dictionary keys
			// (file names without extension); no match leaves EditValue null.
			if(lueDataSource.Properties.DataSource is Dictionary<string, DatabaseConfiguration> d)
				lueDataSource.EditValue = d.FirstOrDefault(d => d.Key == GlobalVariablesWin.UserConfiguration.DataSource).Value;

			// Hooked after the restore above, so the initial assignment does not fire it; any
			// later change of file forces the data layer to be rebuilt.
			lueDataSource.EditValueChanged += (s, e) => { _dataLayerInitialized = false; };
		}

		/// <summary>
		/// Rebuilds the shared list from every *.dbConfig file, keyed by file name without
		/// extension. DataSource is set to null first so the lookup rebinds even though the same
		/// dictionary instance is assigned again.
		/// </summary>
		private void LoadData()
		{
			GlobalVariablesWin.DatabaseConfigurationList.Clear();

			Directory.GetFiles(GlobalVariables.SettingsPath, "*.dbConfig").ForEach(file =>
			{
				var configuration = new DatabaseConfiguration(Path.GetFileName(file));
				configuration.LoadEncrypted();
				GlobalVariablesWin.DatabaseConfigurationList.Add(Path.GetFileNameWithoutExtension(file), configuration);
			});

			lueDataSource.Properties.DataSource = null;
			lueDataSource.Properties.DataSource = GlobalVariablesWin.DatabaseConfigurationList;
			lueDataSource.Properties.DisplayMember = "Key";
			lueDataSource.Properties.ValueMember = "Value";
		}

		/// <summary>
		/// Initializes at most once per connection; callers that change
		/// GlobalVariablesWin.DatabaseConfiguration must clear the flag first.
		/// </summary>
		private void InitializeDataLayer(bool safeMode)
		{
			if(!_dataLayerInitialized)
			{
				XPOHelper.InitializeDataLayer(GlobalVariablesWin.DatabaseConfiguration.ConnectionString, safeMode);
				_dataLayerInitialized = true;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread and never throws: the result is either an Exception or the
		/// value of User.Login. Progress reports reach the UI thread because the
		/// Progress&lt;string&gt; passed in captures the UI context where it was created.
		/// </summary>
		private Task<object> Login(IProgress<string> progress)
		{
			return Task.Run(async () =>
			{
				object result = null;

				try
				{
					progress?.Report(Localization.Generic.ConnectingToService);

					// A failed client start is returned as an exception result, so ConnectAsync
					// shows it like any other error.
					if(!await Functions.InitializeWebApiClient())
					{
						result = new Exception(Localization.Generic.ConnectingToServiceFailed);

						return result;
					}

					progress?.Report(Localization.Generic.ConnectingToDatabase);

					InitializeDataLayer(ceSafeMode.Checked);

					progress?.Report(Localization.Generic.UserLogin);

					result = User.Login(teLoginUser.Text, teLoginPassword.Text);

					progress?.Report(string.Empty);
				}
				catch(Exception exc)
				{
					// Clearing CustomerUser means a failed attempt leaves no user behind from an
					// earlier one.
					result = exc;

					GlobalVariables.CustomerUser = null;
				}

				return result;
			});
		}

		private async void sbConnect_Click(object sender, EventArgs e)
		{
			await ConnectAsync(null);
		}

		/// <summary>
		/// signedIn is non-null only after a service password reset, and lets the service step skip
		/// the credential sign-in.
		/// </summary>
		private async Task ConnectAsync(UserSignIn signedIn)
		{
			// Saving first makes a selected file the active DatabaseConfiguration before Login
			// uses it.
			SaveConfiguration();

			layoutControl1.Enabled = false;

			bsiMessage.Visibility = BarItemVisibility.Never;

			bsiMessage.Caption = string.Empty;

			beiProgressBar.Visibility = BarItemVisibility.Always;

			ribbon.Messages.Clear();

			var progress = new Progress<string>(report => { beiProgressBar.EditValue = report; });

			// With no service address the result is Unavailable, which means "use the selected
			// file".
			var signIn = _serviceAddress == null ? ServiceSignIn.Unavailable : await SignInThroughServiceAsync(progress, signedIn);

			// Refused and Cancelled stop before any database work. Only Refused shows a message
			// here; the Cancelled cases have shown their own message or the user backed out of a
			// dialog.
			if(signIn == ServiceSignIn.Refused || signIn == ServiceSignIn.Cancelled)
			{
				layoutControl1.Enabled = true;

				beiProgressBar.Visibility = BarItemVisibility.Never;

				if(signIn == ServiceSignIn.Refused)
					ShowSignInRefused();

				return;
			}

			// Unavailable with no file selected leaves nothing to connect to.
			if(signIn == ServiceSignIn.Unavailable && lueDataSource.EditValue is not DatabaseConfiguration)
			{
				layoutControl1.Enabled = true;

				beiProgressBar.Visibility = BarItemVisibility.Never;

				ribbon.ShowMessage(Generic.Error, _serviceAddress == null ? "Επιλέξτε αρχείο σύνδεσης." : Localization.Generic.ConnectingToServiceFailed + " Επιλέξτε αρχείο σύνδεσης.", MessageBoxIcon.Error);

				return;
			}

			object result = await Login(progress);

			layoutControl1.Enabled = true;

			beiProgressBar.Visibility = BarItemVisibility.Never;

			RibbonMessageArgs args = new() { Icon = MessageBoxIcon.Error };

			if(result is Exception exc)
			{
				// The exception is turned into a readable message before display and is also
				// written to the app log.
				args.Text = XPOHelper.GetXpoErrorFriendlyMessage(exc);

				ribbon.ShowMessage(args);

				Functions.SaveAppLog(exc);

				return;
			}

			if(result is LoginResult loginResult)
				switch(loginResult.Type)
				{
					case LoginResultType.None:
						break;
					case LoginResultType.Success:
						// Takes the first customer user whose transactor has exactly
						// _employeeType; if there is none, an error is shown and the form stays
						// open.
						GlobalVariables.CustomerUser = loginResult.CustomerUsers.FirstOrDefault(cu => cu.TransactorId?.GetType() == _employeeType);
						if(GlobalVariables.CustomerUser == null)
						{
							ribbon.ShowMessage(Generic.Error, Localization.Generic.NoTransactorForUser, MessageBoxIcon.Error);
							Functions.SaveAppLog(GetType().Name, NotificationType.Error, Localization.Generic.NoTransactorForUser + " " + teLoginUser.Text);
						}
						else
						{
							GlobalVariables.Customer = GenericFunctions.GetCustomer(XPOHelper.CreateSession());

							Functions.SaveAppLog(GetType().Name, NotificationType.Information, Localization.Generic.UserLogin);

							// Success is the only branch that closes the form.
							Close();
						}
						break;
					case LoginResultType.InvalidUsernameOrPassword:
						ribbon.ShowMessage(Generic.Error, Localization.Generic.InvalidUsernameOrPassword, MessageBoxIcon.Error);
						Functions.SaveAppLog(GetType().Name, NotificationType.Error, Localization.Generic.InvalidUsernameOrPassword + " (" + teLoginUser.Text + ")");
						break;
					case LoginResultType.NoTransactorForUser:
						ribbon.ShowMessage(Generic.Error, Localization.Generic.NoTransactorForUser, MessageBoxIcon.Error);
						Functions.SaveAppLog(GetType().Name, NotificationType.Error, Localization.Generic.NoTransactorForUser + " " + teLoginUser.Text);
						break;
					case LoginResultType.Error:
						ribbon.ShowMessage(Generic.Error, loginResult.Exception.Message, MessageBoxIcon.Error);
						Functions.SaveAppLog(loginResult.Exception);
						break;
				}
		}

		/// <summary>
		/// Maps the service outcome to ServiceSignIn. Example: a 401 with a file selected gives
		/// Unavailable, so ConnectAsync retries against the file; with no file it gives Refused.
		/// </summary>
		private async Task<ServiceSignIn> SignInThroughServiceAsync(IProgress<string> progress, UserSignIn user)
		{
			progress.Report(Localization.Generic.ConnectingToService);

			Uri address = _serviceAddress;

			string email = teLoginUser.Text.Trim();

			string password = teLoginPassword.Text;

			if(user == null)
			{
				try
				{
					user = await Task.Run(() => WebApiClient.SignInUser(address, email, password));
				}
				catch(WebApiException exc) when(exc.StatusCode == 401)
				{
					return lueDataSource.EditValue is DatabaseConfiguration ? ServiceSignIn.Unavailable : ServiceSignIn.Refused;
				}
				catch(WebApiException exc) when(exc.StatusCode is 403 or 429)
				{
					// A 403 falls back to the file when one is selected. A 429 always shows its
					// message and cancels.
					if(exc.StatusCode == 403 && lueDataSource.EditValue is DatabaseConfiguration)
						return ServiceSignIn.Unavailable;

					ribbon.ShowMessage(Generic.Error, exc.StatusCode == 429 ? "Πολλές λανθασμένες προσπάθειες σύνδεσης. Δοκιμάστε ξανά σε 15 λεπτά." : "Ο λογαριασμός σας δεν είναι ενεργός σε κανέναν σύλλογο. Επικοινωνήστε με τον διαχειριστή του συλλόγου σας.", MessageBoxIcon.Error);
					return ServiceSignIn.Cancelled;
				}
				catch(Exception exc) when(ServiceErrors.IsServiceFailure(exc))
				{
					return ServiceSignIn.Unavailable;
				}

				// Offered only when the same email has other clubs with a different password; the
				// singular and plural wording differ. Declining keeps the current user and
				// continues.
				if(user.PendingClubs > 0)
				{
					string clubs = user.PendingClubs == 1 ? "έναν ακόμη σύλλογο" : $"{user.PendingClubs} ακόμη συλλόγους";

					if(XtraMessageBox.Show(this,
						$"Το email σας είναι χρήστης και σε {clubs} με άλλον κωδικό πρόσβασης.\n\nΘέλετε να λάβετε κωδικό επιβεβαίωσης στο email σας, ώστε να μπαίνετε με έναν κωδικό σε όλους;",
						Localization.Generic.Login, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						var result = frmPasswordCode.Show(this, address, email, verification: true,
							prompt: "Γράψτε τον κωδικό επιβεβαίωσης που στάλθηκε στο email σας και τον κωδικό πρόσβασης που θα έχετε σε όλους τους συλλόγους σας. Μπορεί να είναι και ο ίδιος με τον σημερινό.");
						if(result != null)
						{
							user = result.Value.User;
							teLoginPassword.Text = result.Value.NewPassword;
							// Saves the new password so the stored configuration matches what was
							// just set.
							SaveConfiguration();
						}
					}
				}
			}

			// Preselects the last club used, or failing that, the catalog of the selected file.
			string lastClub = GlobalVariablesWin.UserConfiguration.LastClub ?? (lueDataSource.EditValue as DatabaseConfiguration)?.InitialCatalog;

			// A single club is taken without asking. Null from the chooser means the user
			// cancelled.
			UserClub club = user.Clubs.Count == 1 ? user.Clubs[0] : frmChooseClub.Choose(this, user.Clubs, lastClub);

			if(club == null)
				return ServiceSignIn.Cancelled;

			ClubConnection connection;

			try
			{
				connection = await Task.Run(() => WebApiClient.ConnectToClub(address, user, club.Database));
			}
			catch(Exception exc) when(ServiceErrors.IsServiceFailure(exc))
			{
				return ServiceSignIn.Unavailable;
			}

			// Replaces the active configuration with the credentials the service returned;
			// clearing the flag next makes InitializeDataLayer connect to this database.
			GlobalVariablesWin.DatabaseConfiguration = new DatabaseConfiguration
			{
				DataSource = connection.DataSource,
				InitialCatalog = connection.Database,
				UserId = connection.Login,
				Password = connection.Password,
				CustomerGuid = connection.CustomerGuid
			};

			_dataLayerInitialized = false;

			// Stored so the chooser preselects this club next time.
			GlobalVariablesWin.UserConfiguration.LastClub = connection.Database;

			GlobalVariablesWin.UserConfiguration.SaveEncrypted();

			return ServiceSignIn.Connected;
		}

		/// <summary>
		/// Connected: service credentials are active. Unavailable: fall back to the selected file.
		/// Refused: invalid credentials. Cancelled: stop; any message has already been shown.
		/// </summary>
		private enum ServiceSignIn
		{
			Connected,
			Refused,
			Cancelled,
			Unavailable
		}

		private void ShowSignInRefused()
		{
			ribbon.ShowMessage(Generic.Error, Localization.Generic.InvalidUsernameOrPassword, MessageBoxIcon.Error);
			Functions.SaveAppLog(GetType().Name, NotificationType.Error, Localization.Generic.InvalidUsernameOrPassword + " (" + teLoginUser.Text + ")");
		}

		/// <summary>
		/// Always stores the user name, password and displayed data-source text. Only when a file
		/// is selected does it also make that file the active configuration and reset the
		/// data-layer flag.
		/// </summary>
		private void SaveConfiguration()
		{
			var configuration = lueDataSource.EditValue as DatabaseConfiguration;

			GlobalVariablesWin.UserConfiguration.DataSource = lueDataSource.Text;

			if(configuration == null)
			{
				GlobalVariablesWin.UserConfiguration.UserName = teLoginUser.Text;

				GlobalVariablesWin.UserConfiguration.Password = teLoginPassword.Text;

				GlobalVariablesWin.UserConfiguration.SaveEncrypted();

				return;
			}

			GlobalVariablesWin.DatabaseConfiguration = configuration;

			_dataLayerInitialized = false;

			GlobalVariablesWin.UserConfiguration.DataSource = lueDataSource.Text;

			GlobalVariablesWin.UserConfiguration.UserName = teLoginUser.Text;

			GlobalVariablesWin.UserConfiguration.Password = teLoginPassword.Text;

			GlobalVariablesWin.UserConfiguration.SaveEncrypted();
		}

		/// <summary>
		/// Handles the lookup buttons by Tag. Load copies the chosen file into the settings folder
		/// unless it is already that exact path (compared case-insensitively), loads it and
		/// refreshes the list. Delete asks first, removes the file and clears the selection.
		/// </summary>
		private void lueDataSource_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			string tag = e.Button.Tag?.ToString();

			switch(tag)
			{
				case "Load":
					var openFileDialog = new XtraOpenFileDialog();

					if(openFileDialog.ShowDialog() != DialogResult.OK)
						return;

					string fullName = GlobalVariables.SettingsPath + "\\" + Path.GetFileName(openFileDialog.FileName);

					if(!string.Equals(Path.GetFullPath(openFileDialog.FileName), Path.GetFullPath(fullName), StringComparison.OrdinalIgnoreCase))
						File.Copy(openFileDialog.FileName, fullName, true);

					GlobalVariablesWin.DatabaseConfiguration = new DatabaseConfiguration
					{
						FullName = fullName
					};

					GlobalVariablesWin.DatabaseConfiguration.LoadEncrypted();

					LoadData();
					break;
				case "Delete":
					var configuration = lueDataSource.EditValue as DatabaseConfiguration;

					if(configuration == null)
						return;

					if(XtraMessageBox.Show(string.Format(Localization.Generic.DeleteConnectionSettingsQuestion, lueDataSource.Text), Generic.Delete, MessageBoxButtons.YesNo) != DialogResult.Yes)
						return;

					File.Delete(configuration.FullName);

					LoadData();

					lueDataSource.EditValue = null;

					break;
			}
		}

		/// <summary>
		/// With a service, a code-based reset is run and its user is passed to ConnectAsync to log
		/// in. Without one, the user record is opened from the selected file's database for
		/// editing.
		/// </summary>
		private async void hlcResetPassword_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			if(_serviceAddress != null)
			{
				var result = frmPasswordCode.Show(this, _serviceAddress, teLoginUser.Text.Trim(), verification: false);
				if(result == null)
					return;

				teLoginUser.Text = result.Value.User.Email;

				teLoginPassword.Text = result.Value.NewPassword;

				await ConnectAsync(result.Value.User);

				return;
			}

			if(lueDataSource.EditValue is not DatabaseConfiguration)
			{
				ribbon.ShowMessage(Localization.Generic.ResetPassword, "Για επαναφορά κωδικού επιλέξτε το αρχείο σύνδεσης του συλλόγου.", MessageBoxIcon.Information);
				return;
			}

			Cursor.Current = Cursors.WaitCursor;

			SaveConfiguration();

			InitializeDataLayer(ceSafeMode.Checked);

			// Finds the user whose Email equals the typed user name; if none matches, it returns
			// without opening anything.
			User user = XPOHelper.CreateSession().FindObject<User>(CriteriaOperator.Parse("Email = ?", teLoginUser.Text));

			if(user == null)
				return;

			user.EnableChangeLog = false;

			Cursor.Current = Cursors.Default;

			var editForm = Functions.OpenEditForm(user.ClassInfo, user, out _);

			var control = editForm.ActiveControl;

			SetSecurityCodeEnabled(control);

			editForm.Text = Localization.Generic.ResetPassword;

			// Leaves only the item named bbiSave visible, so the edit form can do nothing but
			// save.
			editForm.Ribbon.Items.ForEach(item =>
			{
				if(item.Name == "bbiSave")
					return;

				item.Visibility = BarItemVisibility.Never;
			});

			editForm.Ribbon.ShowPageHeadersMode = ShowPageHeadersMode.Hide;
		}

		/// <summary>
		/// Uses reflection, so any control that has a SecurityCodeEnabled property gets it set to
		/// true; controls without that property are left unchanged.
		/// </summary>
		private void SetSecurityCodeEnabled(Control control)
		{
			var property = control.GetType().GetProperty("SecurityCodeEnabled");

			if(property == null)
				return;

			property.SetValue(control, true);
		}
	}
}
