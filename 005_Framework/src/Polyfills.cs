// net48 lacks these two newer .NET members that the code calls; no served package gives them in public form.
namespace System.Collections.Generic
{
    internal sealed class ReferenceEqualityComparer : IEqualityComparer<object>
    {
        public static ReferenceEqualityComparer Instance { get; } = new();
        public new bool Equals(object x, object y) => ReferenceEquals(x, y);
        public int GetHashCode(object obj) => Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}

namespace System.Runtime.CompilerServices
{
    internal static class ConditionalWeakTablePolyfill
    {
        public static void AddOrUpdate<TKey, TValue>(this ConditionalWeakTable<TKey, TValue> table, TKey key, TValue value)
            where TKey : class where TValue : class
        {
            lock (table) { table.Remove(key); table.Add(key, value); }
        }
    }
}
