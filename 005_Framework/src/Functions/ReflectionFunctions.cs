/*
 * Reflection helpers: resolving types by full name with a cache, walking dotted member paths on
 * objects, awaiting methods that return a Task, and converting values to typed results or type
 * defaults. Type lookup searches GetLocalAssemblies (the entry assembly and its direct references)
 * first, then every other assembly loaded in the AppDomain. GetTypeFromLocalAssemblies and
 * GetTypeFromExactString share the _typesByName cache. GetNestedValue resolves members through
 * XPOHelper.GetMemberInfo and reads them with GetValue.
 */
using Framework.XPO;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Framework.Functions
{
    public static class ReflectionFunctions
    {
        /// <summary>
        /// Maps a full type name to its resolved Type. Only successful lookups are stored, so an
        /// unknown name rescans the assemblies on every call; concurrent misses may both scan and
        /// both store.
        /// </summary>
        static readonly ConcurrentDictionary<string, Type?> _typesByName = new();

        public static Type MakeGenericType(Type type, Type args)
         => type.MakeGenericType([args]);
        // Returns the top-most assembly that directly or indirectly references the input assembly.
        // If the input assembly is the root assembly, it returns the input assembly itself.
        public static Assembly? GetRootAssembly(Assembly assembly)
        {
            // Retrieve the stack frames from the current stack trace.
            var stackFrames = new StackTrace().GetFrames();

            // Extract assemblies from the stack frames and filter out null values.
            var assemblies = stackFrames
                .Select(x => x.GetMethod().ReflectedType?.Assembly)
                .Where(x => x != null);

            // Filter assemblies that reference the specified assembly.
            var foundReferences = assemblies
                .Distinct()
                .Where(x => x.GetReferencedAssemblies()
                    .Any(y => y.FullName == assembly.FullName));

            // Select the last assembly that satisfies all conditions.
            // If no assemblies satisfy the conditions and are not referencing the input assembly,
            // return the input assembly itself as the root assembly.
            var rootAssembly = foundReferences.LastOrDefault() ?? assembly;

            // Stack frames run from this method outward, so the last match is the outermost caller
            // on the stack. Only each assembly's direct references are compared.
            return rootAssembly;
        } 
        /// <summary>
        /// First dot-separated segment of the simple name, e.g. Framework.Functions gives
        /// Framework; a null assembly gives null.
        /// </summary>
        public static string? GetAssemblyRootName(Assembly? assembly)
            => assembly?.GetName()?.Name?.Split('.')?.FirstOrDefault();
        /// <summary>
        /// The entry assembly plus each assembly it references directly, loaded by name,
        /// deduplicated and sorted by FullName. Assembly.Load throws when a reference can't be
        /// found, and deeper references are not included.
        /// </summary>
        public static List<Assembly> GetLocalAssemblies()
        {
            var assemblies = new List<Assembly>();
            var entry = Assembly.GetEntryAssembly()!;
            assemblies.Add(entry);
            assemblies.AddRange(entry.GetReferencedAssemblies().Select(t => Assembly.Load(t)));
            return assemblies.Distinct().OrderBy(a => a.FullName).ToList();
        }
        public static List<Assembly> GetSafeAssemblies()
        {
            return GetLocalAssemblies();
        }
        public static Type? GetTypeFromLocalAssemblies(this string fullName)
            => GetTypeFromExactString(fullName);

        /// <summary>
        /// True only for a Task&lt;T&gt; return type; plain Task and other awaitables give false.
        /// </summary>
        public static bool IsMethodAsync(MethodInfo methodInfo) 
        => methodInfo.ReturnType.IsGenericType 
        && methodInfo.ReturnType.GetGenericTypeDefinition() ==  typeof(Task<>);

        /// <summary>
        /// Invokes the method and, if it returned a Task, awaits it and reads Result by reflection,
        /// because the result type is known only at run time. Returns null for a null method or a
        /// non-Task result; an exception from the task is rethrown by the await.
        /// </summary>
        public static async Task<object> ExecuteMethodAsync(MethodInfo methodInfo, object instance, object[] parameters)
        {
            var methodResult = methodInfo?.Invoke(instance, parameters);
            var task = methodResult as Task;

            if (task is null)
                return null;

            await task;
            return methodResult!.GetType().GetProperty("Result")?.GetValue(methodResult);
        }
        /// <summary>
        /// Uses Header, falling back to ToString() when Header is null or empty; a null item gives
        /// an empty string.
        /// </summary>
        public static string GetLookupDisplayMemberValue(this BaseDBItem item)
        {
            if (item == null)
                return string.Empty;
            string rtn = item.Header;
            if (string.IsNullOrEmpty(rtn))
            {
                rtn = item.ToString();
            }
            return rtn;
        }

        public static Type? GetTypeFromExactString(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            if (_typesByName.TryGetValue(value, out var cached))
                return cached;

            Type? rtn = null;
            var localAssemblies = GetLocalAssemblies();

            // ForEach doesn't stop on a hit, so when several local assemblies define the name, the
            // one sorting last by assembly FullName wins. Assemblies whose GetTypes throws are
            // skipped.
            localAssemblies.ForEach(assembly =>
            {
                try
                {
                    var found = assembly.GetTypes()
                        .FirstOrDefault(t => t.FullName == value);
                    if (found != null)
                        rtn = found;
                }
                catch
                {
                    // Swallow reflection errors (e.g., SecurityException, ReflectionTypeLoadException)
                }
            });

            if (rtn == null)
            {
                // This second pass stops at the first other loaded assembly whose GetType matches.
                var others = AppDomain.CurrentDomain.GetAssemblies()
                                     .Except(localAssemblies);
                foreach (var assembly in others)
                {
                    try
                    {
                        rtn = assembly.GetType(value, throwOnError: false);
                    }
                    catch
                    {
                        // Swallow JIT and other exceptions
                    }
                    if (rtn != null) break;
                }
            }

            if (rtn != null)
                _typesByName[value] = rtn;

            return rtn;
        }

        public static object? GetNestedValue(this object source, string fieldNavigation, BindingFlags flags = BindingFlags.Default)
        {
            return GetNestedValue(source, fieldNavigation, out _, flags);
        }
        /// <summary>
        /// Walks a path such as Orders[2].Customer.Name one segment at a time; each segment names a
        /// field or property, optionally followed by [n] to index an IList. propertyFound becomes
        /// false only for an unresolved segment or an unreadable property. A null midway, a null
        /// source or an empty path returns null with propertyFound still true.
        /// </summary>
        public static object? GetNestedValue(object source, string fieldNavigation, out bool propertyFound, BindingFlags flags = BindingFlags.Default)
        {
            object? rtn = null;
            propertyFound = true;
            if (source == null || string.IsNullOrEmpty(fieldNavigation))
                return rtn;
            var parts = fieldNavigation.Split('.');
            MemberInfo? info = null;
            var temp = source;
            // If the source's own Name property prints as the whole path, the source itself is
            // returned.
            var name = string.Format("{0}", source.GetType().GetProperty("Name")?.GetValue(source));
            if (name.Equals(fieldNavigation))
                return source;
            foreach (var part in parts)
            {
                var index = -1;
                var arrayFieldName = "";
                var piece = part;
                if (part.Contains('['))
                {
                    // "Orders[2]" splits into "Orders" and "2]", giving index 2; a non-numeric
                    // index makes int.Parse throw. The index is ignored when the value isn't an
                    // IList.
                    var temps = part.Split(['['], StringSplitOptions.RemoveEmptyEntries);
                    arrayFieldName = temps[0];
                    index = int.Parse(temps[1].Trim().Trim(']'));
                    piece = arrayFieldName;
                }
                if (temp == null)
                    break;
                info = XPOHelper.GetMemberInfo(piece, temp.GetType(), flags);
                if (info == null || info is PropertyInfo && !(info as PropertyInfo).CanRead)
                {
                    propertyFound = false;
                    temp = null;
                    info = null;
                    break;
                }
                if (temp != null)
                {
                    temp = GetValue(info, temp);
                    if (index >= 0 && temp is System.Collections.IList)
                        temp = (temp as System.Collections.IList)![index];
                }
            }
            rtn = temp;
            return rtn;
        }

        /// <summary>
        /// Only properties and fields are read; any other member kind, or a null instance, gives
        /// null.
        /// </summary>
        public static object GetValue(MemberInfo info, object instance)
        {
            if (instance == null)
                return null;
            if (info is PropertyInfo)
                return (info as PropertyInfo).GetValue(instance);
            else if (info is FieldInfo)
                return (info as FieldInfo).GetValue(instance);
            return null;
        }
        /// <summary>
        /// Exact, case-sensitive name match. Default flags call GetProperties() with no arguments,
        /// which lists public instance and static members. On AmbiguousMatchException the search
        /// repeats on the base type.
        /// </summary>
        public static PropertyInfo? GetProperty(string fieldname, Type type, BindingFlags flags = BindingFlags.Default)
        {
            PropertyInfo? rtn = null;
            if (type == null || string.IsNullOrEmpty(fieldname))
                return rtn;
            try
            {
                if (flags == BindingFlags.Default)
                    rtn = type.GetProperties().FirstOrDefault(p => p.Name.Equals(fieldname));
                else
                    rtn = type.GetProperties(flags).FirstOrDefault(p => p.Name.Equals(fieldname));
            }
            catch (System.Reflection.AmbiguousMatchException)
            {
                rtn = GetProperty(fieldname, type.BaseType, flags);
            }
            return rtn;
        }
        /// <summary>
        /// Same lookup as GetProperty, over fields.
        /// </summary>
        public static FieldInfo? GetField(string fieldname, Type type, BindingFlags flags = BindingFlags.Default)
        {
            FieldInfo? rtn = null;
            if (type == null || string.IsNullOrEmpty(fieldname))
                return rtn;
            try
            {
                if (flags == BindingFlags.Default)
                    rtn = type.GetFields().FirstOrDefault(p => p.Name.Equals(fieldname));
                else
                    rtn = type.GetFields(flags).FirstOrDefault(p => p.Name.Equals(fieldname));
            }
            catch (System.Reflection.AmbiguousMatchException)
            {
                rtn = GetField(fieldname, type.BaseType, flags);
            }
            return rtn;
        }

        /// <summary>
        /// Converts with Convert.ChangeType into the underlying type of a nullable T, using the
        /// current culture; any failure yields default(T). Example: TryParse&lt;int?&gt;("12")
        /// gives int 12, which passes the is T check, while TryParse&lt;int&gt;("abc") catches a
        /// FormatException and returns 0.
        /// </summary>
        public static T? TryParse<T>(object value)
        {
            T? rtn = default(T);
            var actualType = GetActualType(typeof(T));
            {
                try
                {
                    var tryToParse = Convert.ChangeType(value, actualType);
                    rtn = tryToParse is T ? (T)tryToParse : default;
                }
                catch (Exception)
                {
                }
            }
            return rtn;
        }
        /// <summary>
        /// Parses with the current culture after unwrapping Nullable&lt;&gt; by its name. short,
        /// ushort and int all come back as a boxed int. Empty input and unlisted types such as
        /// string give null; malformed text throws from the chosen Parse.
        /// </summary>
        public static object Parse(string value, Type targetType)
        {
            object rtn = null;
            if (string.IsNullOrEmpty(value))
                return rtn;
            var type = targetType;
            if (type.Name.StartsWith("Nullable", StringComparison.InvariantCultureIgnoreCase))
                type = type.GetGenericArguments()[0];

            if (type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(ushort)))
                rtn = int.Parse(value);
            else if (type.Equals(typeof(long)))
                rtn = long.Parse(value);
            else if (type.Equals(typeof(uint)))
                rtn = uint.Parse(value);
            else if (type.Equals(typeof(ulong)))
                rtn = ulong.Parse(value);
            else if (type.Equals(typeof(double)))
                rtn = double.Parse(value);
            else if (type.Equals(typeof(decimal)))
                rtn = decimal.Parse(value);
            else if (type.Equals(typeof(DateTime)))
                rtn = DateTime.Parse(value);
            else if (type.Equals(typeof(bool)))
                rtn = bool.Parse(value);
            else if (type.IsEnum)
                rtn = Enum.Parse(type, value);
            else if (type.Equals(typeof(float)))
                rtn = float.Parse(value);
            return rtn;
        }


        /// <summary>
        /// Integer types give a boxed int 0 rather than the requested type, and DateTime gives
        /// Constants.MIN_DATE. Unlisted types, float among them, give null.
        /// </summary>
        public static object GetDefaultValue<T>()
        {
            object rtn = null;
            var type = typeof(T);
            if (type.Equals(typeof(string)))
                rtn = "";
            else if (type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(long)) || type.Equals(typeof(ushort)) || type.Equals(typeof(uint)) || type.Equals(typeof(ulong)))
                rtn = 0;
            else if (type.Equals(typeof(double)))
                rtn = Convert.ToDouble(0);
            else if (type.Equals(typeof(decimal)))
                rtn = Convert.ToDecimal(0);
            else if (type.Equals(typeof(DateTime)))
                rtn = Constants.MIN_DATE;
            else if (type.Equals(typeof(bool)))
                rtn = false;
            return rtn;
        }

        /// <summary>
        /// Same mapping as GetDefaultValue&lt;T&gt;, except that float also gives a boxed double 0.
        /// </summary>
        public static object GetDefaultValue(Type type)
        {
            object rtn = null;
            if (type.Equals(typeof(string)))
                rtn = "";
            else if (type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(long)) || type.Equals(typeof(ushort)) || type.Equals(typeof(uint)) || type.Equals(typeof(ulong)))
                rtn = 0;
            else if (type.Equals(typeof(double)) || type.Equals(typeof(float)))
                rtn = Convert.ToDouble(0);
            else if (type.Equals(typeof(decimal)))
                rtn = Convert.ToDecimal(0);
            else if (type.Equals(typeof(DateTime)))
                rtn = Constants.MIN_DATE;
            else if (type.Equals(typeof(bool)))
                rtn = false;
            return rtn;
        }
        /// <summary>
        /// First generic argument, e.g. List&lt;string&gt; gives string; a non-generic or null type
        /// gives null.
        /// </summary>
        public static Type? GetGenericType(Type type)
            => type?.GenericTypeArguments?.FirstOrDefault();
        /// <summary>
        /// int? gives int; a non-nullable type comes back unchanged.
        /// </summary>
        public static Type? GetActualType(this Type type)
        {
            if (type == null)
                return null;
            Type? rtn = Nullable.GetUnderlyingType(type);
            if (rtn != null)
                return rtn;
            return type;
        }
        /// <summary>
        /// Maps each FullName to the plural caption followed by the short name in parentheses;
        /// Dictionary.Add throws if a type appears twice.
        /// </summary>
        public static Dictionary<string, string> GetTranslatedTypes(List<Type> types)
        {
            Dictionary<string, string> rtn = new Dictionary<string, string>();
            types.ForEach(t =>
            {
                rtn.Add(t.FullName, t.GetCaption(Enums.CaptionType.Plural) + " (" + t.Name + ")");
            });
            return rtn;
        }
    }
}
