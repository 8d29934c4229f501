using System.Globalization;
using Framework.WebApi.Client;

namespace MelsaTor.Core.Services;

/// <summary>
/// Τα κείμενα της συνδρομής της εγκατάστασης, στα ελληνικά.
/// </summary>
public static class SubscriptionText
{
	/// <summary>
	/// Fixed Greek culture, so separators and the euro layout do not depend on the machine's
	/// settings.
	/// </summary>
	private static readonly CultureInfo Greek = CultureInfo.GetCultureInfo("el-GR");

	public static string Date(DateOnly date) => date.ToString("dd/MM/yyyy", Greek);

	/// <summary>
	/// Gives, for example, 1234.5 → "1.234,50 €", with a dot for thousands and a comma for
	/// decimals.
	/// </summary>
	public static string Money(decimal amount) => amount.ToString("#,##0.00 €", Greek);

	private static string Number(int value) => value.ToString("#,##0", Greek);

	/// <summary>
	/// Μέρες στον αριθμό: ενικός μόνο όταν είναι 1, αλλιώς πληθυντικός — «5 ημέρες».
	/// </summary>
	private static string Days(int days) => days == 1 ? "1 ημέρα" : $"{days} ημέρες";

	/// <summary>
	/// Η πρώτη γραμμή: η κατάσταση της συνδρομής με τις ημερομηνίες της.
	/// </summary>
	public static string State(ClubSubscription subscription) => subscription.State switch
	{
		"active" => $"Η συνδρομή είναι ενεργή έως {Date(subscription.PaidUntil!.Value)}.",
		"due" => $"Η συνδρομή λήγει στις {Date(subscription.PaidUntil!.Value)}, "
			+ $"σε {Days(DaysLeft(subscription))}. Μπορείτε να την ανανεώσετε τώρα.",
		"grace" => $"Η συνδρομή έληξε στις {Date(subscription.PaidUntil!.Value)}. "
			+ $"Η εφαρμογή λειτουργεί κανονικά έως {Date(subscription.GraceUntil!.Value)}· "
			+ "μετά θα ανοίγει μόνο για ανανέωση.",
		"expired" => $"Η συνδρομή έληξε στις {Date(subscription.PaidUntil!.Value)}. "
			+ "Ανανεώστε τη για να συνεχίσετε να χρησιμοποιείτε την εφαρμογή.",
		_ => "Δεν έχει οριστεί ετήσια συνδρομή: ο σύλλογος έχει όλες τις ενότητες."
	};

	/// <summary>
	/// Μέρες από σήμερα έως και τη λήξη της πληρωμένης περιόδου.
	/// </summary>
	private static int DaysLeft(ClubSubscription subscription) =>
		subscription.PaidUntil!.Value.DayNumber - subscription.Today.DayNumber + 1;

	/// <summary>
	/// Το μέγεθος του συλλόγου: ενεργά μέλη, πακέτο και αλλαγή πακέτου που
	/// εκκρεμεί.
	/// </summary>
	public static string Size(ClubSubscription subscription)
	{
		// Null means not counted yet, which differs from zero members.
		var members = subscription.Members is null ? "Τα μέλη δεν έχουν μετρηθεί ακόμη" : "Ενεργά μέλη: " + Number(subscription.Members.Value);
		var plan = subscription.PlanName is null
			? "Πακέτο: δεν έχει οριστεί"
			: subscription.PlanPrice is { } price
				? $"Πακέτο: {subscription.PlanName} ({Money(price)} τον χρόνο, με ΦΠΑ)"
				: "Πακέτο: " + subscription.PlanName;
		// PendingFrom is assumed set whenever PendingPlanName is set. Otherwise .Value throws.
		var pending = subscription.PendingPlanName is null
			? ""
			: " · Από " + Date(subscription.PendingFrom!.Value) + ": " + subscription.PendingPlanName;

		return $"{members} · {plan}{pending}.";
	}

	/// <summary>
	/// Γιατί δεν δίνεται ανανέωση τώρα· null όταν η ανανέωση είναι δυνατή.
	/// </summary>
	public static string? WhyNoRenewal(ClubSubscription subscription)
	{
		// Checked first, because with no plans there is nothing to renew whatever the state.
		if (subscription.Plans.Count == 0)
			return "Δεν υπάρχει διαθέσιμο πακέτο για τον σύλλογο: επικοινωνήστε μαζί μας.";

		// An active subscription is expected to carry RenewableFrom. Only "due", "grace" and
		// "expired" reach the open-order check below.
		if (subscription.State == "active")
			return "Η ανανέωση γίνεται από " + Date(subscription.RenewableFrom!.Value) + ".";

		return subscription.OpenOrders.Any(o => o.Kind == "renewal")
			? "Υπάρχει ήδη ανοιχτή παραγγελία ανανέωσης: πληρώστε ή ακυρώστε την πρώτα."
			: null;
	}

	/// <summary>
	/// Γιατί δεν προσφέρεται αλλαγή πακέτου· null όταν προσφέρεται.
	/// </summary>
	public static string? WhyNoChange(ClubSubscription subscription)
	{
		if (subscription.PlanId is null)
			return "Ο σύλλογος δεν έχει πακέτο ακόμη: διαλέξτε ένα με την ανανέωση.";

		// The order of these checks sets which reason the user sees when several apply. No plan
		// comes first, then state, then a paid next year, then an open order, then no dearer plan.
		if (subscription.State is not ("active" or "due"))
			return "Το πακέτο αλλάζει σε ενεργή συνδρομή: ανανεώστε την πρώτα.";

		if (subscription.PendingFrom is not null)
			return "Η επόμενη χρονιά έχει ήδη πληρωθεί: το πακέτο αλλάζει ξανά από "
				+ Date(subscription.PendingFrom.Value) + ".";

		if (subscription.OpenOrders.Any(o => o.Kind == "change"))
			return "Υπάρχει ήδη ανοιχτή παραγγελία αλλαγής πακέτου: πληρώστε ή ακυρώστε την πρώτα.";

		// Only upgrades are offered here. Moving to a cheaper plan happens only through renewal.
		return subscription.DearerPlans.Count == 0
			? "Δεν υπάρχει μεγαλύτερο πακέτο για τον σύλλογο. Μικρότερο πακέτο επιλέγεται στην ανανέωση."
			: null;
	}

	/// <summary>
	/// Οι ενότητες ως ονόματα (βλ. Modules.All)· όσες δεν βρίσκονται εκεί
	/// εμφανίζονται με τον κωδικό τους.
	/// </summary>
	public static string ModuleList(IEnumerable<string> modules)
	{
		// FirstOrDefault on a missing code gives the default element, whose Name is taken to be
		// null, so the raw code is shown.
		var names = modules
			.Select(m => Modules.All.FirstOrDefault(a => a.Id == m).Name ?? m)
			.ToList();

		return names.Count == 0
			? "μόνο βασική έκδοση"
			: "βασική έκδοση, " + string.Join(", ", names);
	}

	public static string Plan(string name, decimal price, int? maxMembers, IEnumerable<string> modules) =>
		$"{name} — {Money(price)} τον χρόνο · {ModuleList(modules)} · "
		+ (maxMembers is null ? "χωρίς όριο μελών" : "έως " + Number(maxMembers.Value) + " μέλη");

	public static string Plan(OfferedPlan plan) => Plan(plan.Name, plan.Price, plan.MaxMembers, plan.Modules);

	/// <summary>
	/// Η ανάλυση του ποσού της παραγγελίας: για ανανέωση το πακέτο της περιόδου·
	/// για αλλαγή η ετήσια διαφορά και το ποσό για τις ημέρες που απομένουν.
	/// </summary>
	public static string Quote(SubscriptionQuote quote, decimal vatRate)
	{
		// Single throws unless the quote has exactly one line. Both layouts below read only that
		// line.
		var line = quote.Lines.Single();

		string[] lines = quote.Kind == "renewal"
			? [
				$"Συνδρομή {Date(quote.PeriodStart)} – {Date(quote.PeriodEnd)} (τιμές με ΦΠΑ)",
				"Πακέτο «" + quote.PlanName + "»: " + Money(line.Amount)
			]
			: [
				$"Αλλαγή πακέτου από {Date(quote.PeriodStart)} έως {Date(quote.PeriodEnd)} (τιμές με ΦΠΑ)",
				$"Πακέτο «{quote.PlanName}»: {Money(line.Yearly)} τον χρόνο ακριβότερο, για τις ημέρες που απομένουν: {Money(line.Amount)}"
			];

		// The rate is a fraction, so 0.24 → "24%" and 0.065 → "6,5%".
		return string.Join(Environment.NewLine, lines.Concat([
			"Πληρωτέο: " + Money(quote.Total),
			$"Καθαρή αξία {Money(quote.Net)} και ΦΠΑ {(vatRate * 100).ToString("0.#", Greek)}% {Money(quote.Vat)}"
		]));
	}

	/// <summary>
	/// Το είδος της παραγγελίας ως κείμενο.
	/// </summary>
	public static string Kind(string kind) => kind == "renewal" ? "Ανανέωση" : "Αλλαγή πακέτου";

	public static string Method(string method) => method == "card" ? "Κάρτα" : "Τραπεζική μεταφορά";

	/// <summary>
	/// Η κατάσταση της παραγγελίας ως κείμενο· άγνωστη κατάσταση μένει όπως είναι.
	/// </summary>
	public static string Status(string status) => status switch
	{
		"open" => "Σε αναμονή πληρωμής",
		"paid" => "Πληρώθηκε",
		"cancelled" => "Ακυρώθηκε",
		"expired" => "Έληξε",
		_ => status
	};

	/// <summary>
	/// Οδηγίες μεταφοράς με αιτιολογία τον αριθμό της παραγγελίας, ώστε να
	/// ταυτίζεται χωρίς έρευνα.
	/// </summary>
	public static string Transfer(SubscriptionOrder order, BankAccount bank) =>
		string.Join(Environment.NewLine, (List<string>)
		[
			"Πληρωμή με τραπεζική μεταφορά",
			"Ποσό: " + Money(order.Total),
			"Αιτιολογία: " + order.Reference,
			"Δικαιούχος: " + bank.Beneficiary,
			"IBAN: " + bank.Iban,
			.. string.IsNullOrWhiteSpace(bank.Bank) ? [] : new[] { "Τράπεζα: " + bank.Bank },
			"Γράψτε την αιτιολογία στη μεταφορά. Η συνδρομή ενημερώνεται μόλις επιβεβαιώσουμε την πληρωμή."
		]);

	/// <summary>
	/// Το κείμενο της υπενθύμισης: η κατάσταση της συνδρομής μαζί με την ερώτηση
	/// για ανανέωση· null όταν δεν χρειάζεται υπενθύμιση.
	/// </summary>
	public static string? Reminder(ClubSubscription? subscription)
	{
		// A null subscription and one not flagged for a reminder are treated alike.
		if (subscription is null || !subscription.NeedsReminder)
			return null;

		// Με ανοιχτή παραγγελία ανανέωσης με μεταφορά δεν δίνεται υπενθύμιση.
		if (subscription.OpenOrders.Any(o => o.Kind == "renewal" && o.Method == "transfer"))
			return null;

		// The blank line separates the state text from the question.
		return State(subscription) + Environment.NewLine + Environment.NewLine + "Θέλετε να ανανεώσετε τώρα;";
	}
}
