using System.IO;
using System.Text.Json;
using DevExpress.Xpo;
using Framework;
using Framework.Entities.Customers;
using Framework.External;
using Framework.Functions;
using Framework.WebApi.Client;
using Framework.XPO;

namespace MelsaTor.Core.Services;

/// <summary>
/// Η σύνδεση με το service: η διεύθυνση, ο ενεργός client, το υπόλοιπο
/// του λογαριασμού και η άδεια της εγκατάστασης.
/// </summary>
public static class ServiceConnection
{
	/// <summary>
	/// Η διεύθυνση του service.
	/// </summary>
	public static readonly Uri Address = new(System.Configuration.ConfigurationManager.AppSettings["ClubServiceAddress"] ?? "https://api.clubservice.example/");

	/// <summary>
	/// Ορίζει νέο ενεργό client με τα στοιχεία της σύνδεσης και κλείνει τον
	/// προηγούμενο.
	/// </summary>
	public static void Connect(string database, string login, string password)
	{
		// The old client stays current until the new one is assigned, so no caller ever sees
		// WebApiClient.Current empty or already disposed.
		WebApiClient previous = WebApiClient.Current;

		WebApiClient.Current = new WebApiClient(Address, database, login, password);

		// Disposal comes last. Any call still running on the old client finishes before it is
		// closed.
		previous?.Dispose();
	}

	/// <summary>
	/// Καταχώριση του υπολοίπου στον πελάτη· αποθηκεύεται μόνο όταν αλλάζει.
	/// </summary>
	public static void StoreBalance(Customer customer, decimal balance)
	{
		// A null customer or an unchanged balance skips the save, so an unchanged balance writes
		// nothing.
		if (customer is null || customer.Balance == balance) return;

		customer.Balance = balance;
		customer.Save();
	}

	/// <summary>
	/// Ανανέωση του τοπικού υπολοίπου από το service· επιστρέφει το νέο υπόλοιπο.
	/// </summary>
	public static decimal RefreshBalance()
	{
		// The service is asked first, outside the session. If it fails, no session is opened and
		// nothing is stored.
		decimal balance = WebApiClient.Required.GetBalance();

		using DBItemSession session = XPOHelper.CreateSession();
		StoreBalance(GenericFunctions.GetCustomer(session), balance);
		// StoreBalance only saves into the session, and nothing reaches the database until this
		// commit.
		session.CommitChanges();

		return balance;
	}

	/// <summary>
	/// Η άδεια που φόρτωσε τελευταία η <see cref="LoadLicence"/>.
	/// </summary>
	public static Licence? Current { get; private set; }

	/// <summary>
	/// Η άδεια της εγκατάστασης: ζητείται από το service και αποθηκεύεται σε
	/// αρχείο ανά βάση. Αν το service δεν απαντά εγκαίρως, χρησιμοποιείται η
	/// τελευταία αποθηκευμένη· χωρίς αυτήν, η άδεια είναι κενή.
	/// </summary>
	public static Licence LoadLicence(WebApiClient? service, string database, string folder,
		TimeSpan? timeout = null)
	{
		var file = LicenceFile(folder, database);

		try
		{
			using var cancel = new CancellationTokenSource(timeout ?? LicenceTimeout);

			// A null service throws NullReferenceException. That is not in the catch filter, so it
			// propagates instead of falling back to the file.
			var subscription = service!.GetSubscription(cancel.Token);
			// The copy is written before Current is set, so the next start can use this reply even
			// if this one is unreachable.
			SaveLicence(file, subscription);

			var licence = new Licence(subscription.Modules, subscription, true);
			Current = licence;
			return licence;
		}
		catch (Exception exception) when (ServiceErrors.IsServiceFailure(exception) || exception is OperationCanceledException)
		{
			// Only service failures and timeouts fall back here. A missing or unreadable file
			// gives a licence with null modules and subscription.
			var subscription = ReadLicence(file);
			var licence = new Licence(subscription?.Modules, subscription, false);
			Current = licence;
			return licence;
		}
	}

	/// <summary>
	/// Ο χρόνος αναμονής της άδειας από το service.
	/// </summary>
	public static readonly TimeSpan LicenceTimeout = TimeSpan.FromSeconds(5);

	/// <summary>
	/// Το όνομα του αρχείου της εγκατάστασης: οι χαρακτήρες που δεν επιτρέπονται
	/// σε όνομα αρχείου γίνονται «_».
	/// </summary>
	private static string LicenceFile(string folder, string database)
	{
		// A null database gives "licence..json". Different databases that map to the same safe
		// name share one file.
		var safe = string.Concat((database ?? "").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));

		return Path.Combine(folder, $"licence.{safe}.json");
	}

	/// <summary>
	/// Η αποθήκευση της άδειας: αποτυχία αποθήκευσης μόνο σημαίνει ότι η επόμενη
	/// εκκίνηση δεν θα βρει τοπικό αντίγραφο — η παρούσα δουλεύει κανονικά.
	/// </summary>
	private static void SaveLicence(string file, ClubSubscription subscription)
	{
		try
		{
			// The file is overwritten whole on every successful reply.
			File.WriteAllText(file, JsonSerializer.Serialize(subscription));
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
		{
			ErrorLog.Report(exception, nameof(ServiceConnection), nameof(SaveLicence));
		}
	}

	private static ClubSubscription? ReadLicence(string file)
	{
		try
		{
			return File.Exists(file)
				? JsonSerializer.Deserialize<ClubSubscription>(File.ReadAllText(file))
				: null;
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or JsonException)
		{
			// A corrupt or unreadable copy counts as no copy, not as an error.
			return null;
		}
	}

	/// <summary>
	/// Η άδεια της εγκατάστασης: ενεργή — το service απάντησε αυτή την εκκίνηση·
	/// αλλιώς η τελευταία που αποθηκεύτηκε.
	/// </summary>
	public sealed record Licence(
		IReadOnlyCollection<string>? Modules,
		ClubSubscription? Subscription,
		bool IsCurrent)
	{
		/// <summary>
		/// Κλειδωμένη: η ενεργή άδεια όπως τη δίνει το service· η αποθηκευμένη μόλις
		/// περάσει η περίοδος χάρης. Χωρίς άδεια, κανένας έλεγχος.
		/// </summary>
		public bool IsLocked(DateOnly today)
		{
			// A stored licence without GraceUntil never locks. On the grace day itself it is still
			// open, and it locks only the day after.
			return Subscription is not null
				&& (IsCurrent ? Subscription.IsLocked : Subscription.GraceUntil is { } grace && today > grace);
		}
	}

	/// <summary>
	/// Περιγραφή και αναγνώριση των σφαλμάτων επικοινωνίας με το service.
	/// </summary>
	public static string Describe(Exception exception)
	{
		return ServiceErrors.Describe(exception);
	}

	public static bool IsServiceFailure(Exception exception)
	{
		return ServiceErrors.IsServiceFailure(exception);
	}
}
