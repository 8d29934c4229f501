/*
 * Defines the ids of the optional application modules with their Greek names and descriptions, and
 * turns a set of enabled module ids into one Greek summary label.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelsaTor.Core
{
	public static class Modules
	{
		public const string Secretariat = "secretariat";
		public const string Vouchers   = "vouchers";
		public const string Benefits   = "benefits";

		/// <summary>
		/// The order of this list sets the order of names in Describe's output, whatever the input
		/// order.
		/// </summary>
		public static readonly IReadOnlyList<(string Id, string Name, string Description)> All =
		[
			(Secretariat, "Γραμματεία",              "Πρωτόκολλο, αιτήματα μελών, αγωγές, εκδηλώσεις, ερωτηματολόγια, εξοπλισμός, γενικές συνελεύσεις"),
			(Vouchers,    "Διατακτικές και καταστήματα", "Διατακτικές με εγκρίσεις, πακέτα διατακτικών, δόσεις διατακτικών"),
			(Benefits,    "Βοηθήματα και παροχές",      "Είδη βοηθημάτων με κανόνες και προϋπολογισμό, αιτήσεις μελών, εγκρίσεις, πληρωμές"),
		];

		public static string Describe(IReadOnlyCollection<string>? modules)
		{
			// Null yields "Όλες", while an empty collection falls through and yields "Βασική".
			if (modules is null) return "Όλες";
			// Matching ignores case, unknown ids are dropped and duplicates add nothing, because
			// the loop runs over All; {"BENEFITS","secretariat"} gives "Βασική + Γραμματεία,
			// Βοηθήματα και παροχές".
			var names = All
				.Where(m => modules.Contains(m.Id, StringComparer.OrdinalIgnoreCase))
				.Select(m => m.Name)
				.ToList();
			if (names.Count == 0) return "Βασική";
			return "Βασική + " + string.Join(", ", names);
		}
	}
}
