// net48 lacks these newer .NET members that the code calls; no served package gives them.
using System.Globalization;

namespace MelsaTor.Core;

internal static class NetPolyfills
{
    extension(StringComparer)
    {
        // Called as StringComparer.Create(culture, options); it orders and equates strings through
        // the culture's CompareInfo with the given options.
        public static StringComparer Create(CultureInfo culture, CompareOptions options) => new CultureComparer(culture.CompareInfo, options);
    }

    extension(DateOnly date)
    {
        // Whole days counted from 1 January of year 1, so 2 January of year 1 gives 1.
        public int DayNumber => (int)(new DateTime(date.Year, date.Month, date.Day).Ticks / TimeSpan.TicksPerDay);
    }

    public static void AddOrUpdate<TKey, TValue>(this System.Runtime.CompilerServices.ConditionalWeakTable<TKey, TValue> table, TKey key, TValue value)
        where TKey : class where TValue : class
    {
        // Removing first lets an existing key be replaced, because Add throws for a key already
        // present. The lock keeps two calls to this method from interleaving those steps.
        lock (table) { table.Remove(key); table.Add(key, value); }
    }

    private sealed class CultureComparer(CompareInfo compare, CompareOptions options) : StringComparer
    {
        public override int Compare(string x, string y) => compare.Compare(x, y, options);
        public override bool Equals(string x, string y) => compare.Compare(x, y, options) == 0;
        /// <summary>
        /// Hashing the sort key gives strings that compare equal under the options the same hash.
        /// Null hashes as the empty string.
        /// </summary>
        public override int GetHashCode(string s) => compare.GetSortKey(s ?? string.Empty, options).GetHashCode();
    }
}
