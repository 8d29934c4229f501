/*
 * Backs an automation engine with shared static helpers. It finds methods marked as automation
 * commands by reflection, runs user C# scripts through a Westwind CSharpScriptExecution with
 * cached assembly references, evaluates DevExpress criteria against dictionaries, DataRows, XPO
 * items or plain objects, and runs SQL queries with template or positional parameters. The static
 * caches are shared by every caller: a script reference map rebuilt after any assembly load,
 * prepared expressions keyed by their text, and per-table row view maps held weakly.
 * ExecuteAutomations and PerformAutomationValidation select automations from
 * GlobalVariables.Automations by source type and placement, order them by Index then localized
 * name, and run each one synchronously on a borrowed run instance.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using Framework.Enums;
using Framework.Functions;
using Framework.Localization.Messages;
using Framework.Security;
using Framework.SqlFilters;
using Framework.SqlEngine;
using Framework.SqlParsing;
using Framework.SqlParsing.Models;
using Framework.XPO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Microsoft.CodeAnalysis;
using System.Reflection;
using System.Linq.Expressions;
using System.Resources;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Westwind.Scripting;
using Framework.Entities.ExceptionHandling;
using Framework.Validation;

namespace Framework.Automations
{
	public static class AutomationHelper
    {
        public const string AUTOMATION_EXTENSION = "msap";
        /// <summary>
        /// Name of the DataTable that holds aggregated records.
        /// </summary>
        public static string AggregationTableName => AutomationAggregation.TABLE_NAME;
		public const int AUTOMATION_DEFAULT_INDEX = 10000;

		/// <summary>
		/// Comma separated list of class names which are not allowed to be used in custom script
		/// </summary>
		public const string SCRIPT_FORBIDDEN_KEYWORDS = "LicensedModules,Framework.Security,EncryptString,DecryptString";
        /// <summary>
        /// Split once when the type loads. PrepareCustomScript rejects any script whose text
        /// contains one of these entries anywhere, ignoring case, so a comment or string literal
        /// that mentions one also blocks the script.
        /// </summary>
        private static readonly string[] _scriptForbiddenKeywords = SCRIPT_FORBIDDEN_KEYWORDS.Split(',');

		// Fixed variables for every attachment
		public const string AUTOMATION_ATTACHMENT_VARIABLE_FILENAME = "Filename";
		public const string AUTOMATION_ATTACHMENT_CONTENT_VARIABLE_FILENAME = "Contents";

        /// <summary>
        /// Returns the report pdf filename variable
        /// </summary>
        public const string AUTOMATION_REPORT_VARIABLE_FILENAME = "Filename";

        /// <summary>
        /// Returns the reporet printer variable
        /// </summary>
	    public const string AUTOMATION_PRINTER_VARIABLE_FILENAME = "Printer";

		// Fixed variables for notifications
		public const string AUTOMATION_NOTIFICATION_VARIABLE_COMMUNICATIONPROFILE = "CommunicationProfile";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_SHAREDEMAIL = "SharedEmail";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_EMAILSTO = "EmailsTo";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_EMAILSCC = "EmailsCC";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_EMAILSBCC = "EmailsBCC";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_SUBJECT = "Subject";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_BODY = "Body";
		public const string AUTOMATION_NOTIFICATION_VARIABLE_ATTACHMENT = "AttachmentIds";

		#region Commands

		/// <summary>
		/// Maps a display signature to each public static or instance method of the type that
		/// carries AutomationCommandAttribute, including inherited statics through
		/// FlattenHierarchy. The caption comes from the resource key
		/// Automation_Method_{DeclaringType}_{Method}, or the method name when that key is missing,
		/// followed by the attribute's parameter names. For example, Send(a, b) with ParameterNames
		/// "To" and "Subject" and no resource entry gives "Send (To, Subject)". A null type returns
		/// an empty dictionary.
		/// </summary>
		public static Dictionary<string, MethodInfo> GetAutomationCommands(Type type)
		{
			Dictionary<string, MethodInfo> resval = new Dictionary<string, MethodInfo>();

			if (type==null) return resval;

			// Get Automation_Method text from resource file
			ResourceManager resourceManager = new ResourceManager(typeof(Framework.Localization.Messages.Automation));

			type
			.GetMethods(BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
			.Where(m => m.GetCustomAttribute<AutomationCommandAttribute>() != null)
			.ToList()
			.ForEach(method =>
			{
				AutomationCommandAttribute attribute = method.GetCustomAttribute<AutomationCommandAttribute>();

				// Find caption for this method
				string displayText = resourceManager.GetString("Automation_Method_" + method.DeclaringType.Name + "_" + method.Name); // Automation_Method_{TypeName}_{MethodName}
                if (string.IsNullOrEmpty(displayText)) displayText = method.Name;

				// Build function signature (show it to users when they see them in popup dialogs)
				displayText += " (";
				// ParameterNames is read by parameter position, so the attribute must list at
				// least as many names as the method has parameters.
				List<ParameterInfo> parameters = method.GetParameters().ToList();
		        parameters.ForEach(parameter =>
		        {
		            int parameterIndex = parameters.IndexOf(parameter);
		            if (parameterIndex > 0) { displayText += ", "; }
		            displayText += attribute.ParameterNames[parameterIndex];
                });
				displayText += ")";

				// Dictionary.Add throws when two methods produce the same display text, for
				// example two overloads whose attributes list the same names.
				resval.Add(displayText, method);
			});

			return resval;
		}

		/// <summary>
		/// Matches on the bare method name, not on the display signature built by
		/// GetAutomationCommands. With overloads, the first attributed match that GetMethods
		/// returns is used, and GetMethods does not return methods in a defined order.
		/// </summary>
		public static MethodInfo FindAutomationCommand(Type type, string name)
		{
			if (type == null || string.IsNullOrEmpty(name)) return null;
			return type.GetMethods(BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
				.FirstOrDefault(m => (m.Name == name && m.GetCustomAttribute<AutomationCommandAttribute>() != null));
		}

		#endregion

		#region Translations

		/// <summary>
		/// Uses the singular caption when one exists and the type name otherwise. A null type gives
		/// an empty string.
		/// </summary>
		public static string GetTypeTranslation(Type type)
		{
			string resval = string.Empty;
			if (type == null) return resval;
			resval = type.GetCaption(CaptionType.Singular);
			if (!String.IsNullOrEmpty(resval)) return resval;
			return type.Name;
		}

		#endregion

		#region Value Assignments


		public static List<string> GetInvalidValueAssignments()
		{
			// A new list is built on each call, so a caller may change it without affecting other
			// callers.
			return new List<string>() { "RecordId", "RowGuid", "DateCreated", "UserCreatedId", "DateLastModified", "UserLastModifiedId" };
		}

        public static Dictionary<string, string> GetDefaultValueAssignments()
        {
            return new Dictionary<string, string>();
        }

        #endregion

        #region Assembly Functions
        /// <summary>
        /// Walks down the inheritance chain. Each assembly from GetSafeAssemblies is scanned for a
        /// type whose direct base is vmType, and the method recurses on any type it finds until no
        /// subclass is left. For example, with A &lt;- B &lt;- C, passing A returns C. When several
        /// assemblies hold a direct subclass, the last one scanned wins, because each hit
        /// overwrites resval. A type with no subclass is returned unchanged.
        /// </summary>
        public static Type GetChildViewModel(Type vmType)
        {
            Type resval = vmType;

            ReflectionFunctions.GetSafeAssemblies().ForEach(assembly =>
            {
                Type foundVM = assembly.GetTypes().FirstOrDefault(t => t.BaseType == vmType);
                if (foundVM != null) { resval = foundVM; }
            });

            // Recursion stops only when a pass finds no direct subclass, so the result is a leaf
            // of the chain that was followed.
            if (resval != vmType) { resval = GetChildViewModel(resval); }
            return resval;
        }
        #endregion

		#region Scripting

        /// <summary>
        /// Set to 1 by the first caller of HookAssemblyLoad through Interlocked, so the
        /// AssemblyLoad handler is attached only once for the process.
        /// </summary>
        private static int _assemblyLoadHooked;

        private static void HookAssemblyLoad()
        {
            // Interlocked.Exchange returns the previous value, so only the first caller sees 0 and
            // subscribes. The handler only marks the reference map stale, and the next
            // GetScriptReferenceAssemblies call rebuilds it to include the newly loaded assembly.
            if (Interlocked.Exchange(ref _assemblyLoadHooked, 1) == 0)
            {
                AppDomain.CurrentDomain.AssemblyLoad += (s, e) => { _scriptReferencesStale = true; };
            }
        }

        private static readonly object _scriptReferencesLock = new object();
        /// <summary>
        /// Maps a simple assembly name to its file path, ignoring case. Read and replaced only
        /// under _scriptReferencesLock.
        /// </summary>
        private static Dictionary<string, string> _scriptReferenceAssemblies;
        /// <summary>
        /// Roslyn metadata references built from the paths in the map. Set to null whenever the map
        /// is rebuilt, so GetScriptMetadataReferences creates them again.
        /// </summary>
        private static List<PortableExecutableReference> _scriptMetadataReferences;
        /// <summary>
        /// Volatile because the AssemblyLoad handler writes it without taking the lock. It starts
        /// as true so the first call builds the map.
        /// </summary>
        private static volatile bool _scriptReferencesStale = true;
        /// <summary>
        /// Holds the patched text for each exact script body. It is cleared when the reference map
        /// is rebuilt, because the patching depends on which assemblies are loaded.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _patchedScripts = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Keyed by directory path, ignoring case. Each entry stores a fingerprint of file paths
        /// and write times together with the file list built for it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, (string Key, string[] Files)> _externalLibraries =
            new ConcurrentDictionary<string, (string Key, string[] Files)>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Matches a whole line such as #r Name.dll, with optional quotes and a trailing semicolon,
        /// and captures the name without .dll. The lazy name group lets the literal .dll match the
        /// end. Multiline mode with the lookahead for an optional \r makes CRLF lines match too.
        /// </summary>
        private static readonly Regex _referenceRegex = new Regex(
            @"^[ \t]*#r[ \t]+""?(?<name>[A-Za-z0-9_.]+?)\.dll""?[ \t]*;?[ \t]*(?=\r?$)",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// Matches #r lines for DevExpress assemblies and captures the indent, #r and opening quote
        /// as prefix, the dotted name without any .v&lt;major&gt;.&lt;minor&gt; segment, and the
        /// closing quote as suffix. The version segment is left out of the groups so the running
        /// version can be put in its place.
        /// </summary>
        private static readonly Regex _devExpressReferenceRegex = new Regex(
            @"^(?<prefix>[ \t]*#r[ \t]+""?)(?<name>DevExpress(\.[A-Za-z0-9_]+)*?)(\.v\d+\.\d+)?\.dll(?<suffix>""?)[ \t]*(?=\r?$)",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		public static CSharpScriptExecution CreateScriptObject()
		{
			CSharpScriptExecution resval = new CSharpScriptExecution();
			// AllowReferencesInCode is turned on so the #r lines left in the text by
			// PatchCustomScriptDevExpressVersion are still honoured during compilation.
			resval.SaveGeneratedCode = true;
			resval.AllowReferencesInCode = true;
            resval.AddDefaultReferencesAndNamespaces();
			return resval;
		}

        /// <summary>
        /// PrepareCustomScript checks the script and builds the engine. A null engine means the
        /// script was empty or contained a forbidden word, and resval already carries the message.
        /// The keyword check runs on the original body, and the #r patching happens afterwards,
        /// just before execution. Success mirrors the engine's Error flag and Message carries its
        /// error text.
        /// </summary>
        public static AutomationActionCustomScriptResult ExecuteCustomScript(string scriptBody, string devExpressVersion, string externalLibraryPath, params object[] parameters)
        {
            CSharpScriptExecution script = PrepareCustomScript(scriptBody, externalLibraryPath, out AutomationActionCustomScriptResult resval);
            if (script == null) return resval;
            resval.ReturnObject = script.ExecuteCode(PatchCustomScriptDevExpressVersion(scriptBody, devExpressVersion), parameters);
            resval.Success = !script.Error;
            resval.Message = script.ErrorMessage;
            return resval;
        }

        /// <summary>
        /// Async variant of <see cref="ExecuteCustomScript"/>.
        /// </summary>
        public static async Task<AutomationActionCustomScriptResult> ExecuteCustomScriptAsync(string scriptBody, string devExpressVersion, string externalLibraryPath, params object[] parameters)
        {
            CSharpScriptExecution script = PrepareCustomScript(scriptBody, externalLibraryPath, out AutomationActionCustomScriptResult resval);
            if (script == null) return resval;
            // Preparation, the keyword check and #r patching all run synchronously before the
            // first await. Only compilation and execution are awaited.
            resval.ReturnObject = await script.ExecuteCodeAsync(PatchCustomScriptDevExpressVersion(scriptBody, devExpressVersion), parameters);
            resval.Success = !script.Error;
            resval.Message = script.ErrorMessage;
            return resval;
        }

        /// <summary>
        /// Runs its steps in a fixed order: empty check, forbidden-keyword scan, then engine
        /// creation, so a rejected script never sets up a compiler. DLLs from the external library
        /// folder are added next. Then each cached metadata reference is added unless its file path
        /// is already among the engine's references, compared ignoring case, so the same file is
        /// never referenced twice.
        /// </summary>
        private static CSharpScriptExecution PrepareCustomScript(string scriptBody, string externalLibraryPath, out AutomationActionCustomScriptResult resval)
        {
            resval = new AutomationActionCustomScriptResult();

            if (string.IsNullOrEmpty(scriptBody))
            {
                resval.Message = Framework.Localization.Messages.Automation.Automation_EmptyScript;
                return null;
            }
            if (_scriptForbiddenKeywords.Any(word => scriptBody.IndexOf(word, StringComparison.InvariantCultureIgnoreCase) >= 0))
            {
                resval.Success = false;
                resval.Message = Framework.Localization.Messages.Automation.Automation_ForbiddenCode;
                return null;
            }
            CSharpScriptExecution execution = CreateScriptObject();
            string[] externalLibraryFiles = GetExternalLibraryFiles(externalLibraryPath);
            if (externalLibraryFiles.Length > 0)
            {
                execution.AddAssemblies(externalLibraryFiles);
            }
            // References that have no file path are left out of the known set and never block a
            // metadata reference from being added.
            HashSet<string> knownPaths = new HashSet<string>(execution.References.Select(r => r.FilePath).Where(p => p != null), StringComparer.OrdinalIgnoreCase);
            foreach (PortableExecutableReference reference in GetScriptMetadataReferences())
            {
                if (reference.FilePath != null && knownPaths.Add(reference.FilePath)) { ((HashSet<PortableExecutableReference>)execution.References).Add(reference); }
            }
            return execution;
        }

        /// <summary>
        /// Lists the top-level *.dll files of the folder and fingerprints them as
        /// path:lastWriteTicks joined by "|". When the cached fingerprint for that folder matches,
        /// the cached array is returned; otherwise the new list replaces it. The listing and the
        /// timestamps are still read on every call; only the array instance is reused. A missing or
        /// empty path gives an empty array.
        /// </summary>
        private static string[] GetExternalLibraryFiles(string externalLibraryPath)
        {
            if (string.IsNullOrEmpty(externalLibraryPath) || !Directory.Exists(externalLibraryPath)) { return Array.Empty<string>(); }
            string[] files = Directory.GetFiles(externalLibraryPath, "*.dll");
            string key = string.Join("|", files.Select(f => $"{f}:{File.GetLastWriteTimeUtc(f).Ticks}"));
            if (_externalLibraries.TryGetValue(externalLibraryPath, out (string Key, string[] Files) cached) && cached.Key == key) { return cached.Files; }
            _externalLibraries[externalLibraryPath] = (key, files);
            return files;
        }

        private static List<PortableExecutableReference> GetScriptMetadataReferences()
        {
            // The lock is entered again inside GetScriptReferenceAssemblies on the same thread,
            // which Monitor locks allow. That call comes first because a rebuild sets
            // _scriptMetadataReferences to null, which forces a fresh list here.
            lock (_scriptReferencesLock)
            {
                Dictionary<string, string> referenceAssemblies = GetScriptReferenceAssemblies();
                if (_scriptMetadataReferences != null) { return _scriptMetadataReferences; }
                List<PortableExecutableReference> references = new List<PortableExecutableReference>();
                foreach (string path in referenceAssemblies.Values)
                {
                    try { references.Add(MetadataReference.CreateFromFile(path)); }
                    catch (Exception) { /* skip files Roslyn cannot read as metadata */ }
                }
                _scriptMetadataReferences = references;
                // The same list instance is handed to every caller until the next rebuild, so
                // callers only read it.
                return references;
            }
        }

        /// <summary>
        /// Builds a short label for logs. It returns "-" for null, a BaseDBItem's non-blank Header,
        /// a string as is, or a DataRow's table name and key. Other objects use ToString unless it
        /// is empty or equals the full type name, as the default object.ToString does, in which
        /// case the short type name is used. A BaseDBItem with a blank Header falls through to
        /// ToString.
        /// </summary>
        public static string GetLogName(object value)
        {
            switch (value)
            {
                case null: return "-";
                case BaseDBItem item when !string.IsNullOrWhiteSpace(item.Header): return item.Header;
                case string text: return text;
                case DataRow row: return GetDataRowLogName(row);
            }
            string resval = value.ToString();
            if (!string.IsNullOrEmpty(resval) && resval != value.GetType().FullName) { return resval; }
            return value.GetType().Name;
        }

        /// <summary>
        /// Uses the first cell that is neither null nor DBNull as the key. For example, table
        /// Orders with 42 in its first column gives "Orders 42". When every cell is empty, only the
        /// table name is returned.
        /// </summary>
        private static string GetDataRowLogName(DataRow dataRow)
        {
            // primary key column does not exist before dataset bindings are prepared
            object keyValue = dataRow.Table.Columns.Cast<DataColumn>().ToList().Select(c => dataRow[c]).FirstOrDefault(v => v != null && v != DBNull.Value);
            string tableName = dataRow.Table.TableName;
            return keyValue != null ? $"{tableName} {keyValue}".Trim() : tableName;
        }
        #endregion

        #region Expressions

        /// <summary>
        /// Keyed by the raw expression text. It is kept bounded by GetPreparedExpression, which
        /// clears it entirely once it holds more than MaxPreparedExpressions entries.
        /// </summary>
        private static readonly ConcurrentDictionary<string, PreparedExpression> _preparedExpressions = new ConcurrentDictionary<string, PreparedExpression>();
        /// <summary>
        /// A ConditionalWeakTable does not keep a DataTable alive, so each table's cache goes away
        /// with the table.
        /// </summary>
        private static readonly ConditionalWeakTable<DataTable, RowViewCache> _rowViewCaches = new ConditionalWeakTable<DataTable, RowViewCache>();

		/// <summary>
		/// Creates the ExternalLibraries folder under SettingsPath if it is missing. It returns an
		/// empty string when SettingsPath is not set, and GetExternalLibraryFiles treats that as no
		/// external libraries.
		/// </summary>
		public static string GetExternalLibrariesPath()
		{
			if (string.IsNullOrEmpty(GlobalVariables.SettingsPath)) return string.Empty;
			string resval = System.IO.Path.Combine(GlobalVariables.SettingsPath, "ExternalLibraries");
			if (!System.IO.Directory.Exists(resval)) System.IO.Directory.CreateDirectory(resval);
			return resval;
		}

	    public static string GetDevExpressVersion()
	    {
            // Reads the version of the assembly that defines XPObject, which is taken as the
            // DevExpress version for script patching.
            Version assemblyVersion = System.Reflection.Assembly.GetAssembly(typeof(XPObject))?.GetName().Version;
	        // Gives "<major>.<minor>". If the assembly or its version is null, the interpolation
	        // gives ".", which PatchCustomScriptDevExpressVersionCore treats as an unknown
	        // version.
	        return $"{assemblyVersion?.Major}.{assemblyVersion?.Minor}";
	    }

	    /// <summary>
	    /// GetScriptReferenceAssemblies is called first so that, when a load has made the map
	    /// stale, the rebuild clears _patchedScripts before the lookup and no text patched against
	    /// the old assembly set is reused. GetOrAdd may run the patch more than once for the same
	    /// body under contention, but only one result is stored.
	    /// </summary>
	    private static string PatchCustomScriptDevExpressVersion(string scriptBody, string devExpressVersion)
	    {
	        if (string.IsNullOrEmpty(scriptBody)) return scriptBody;
	        GetScriptReferenceAssemblies();
	        return _patchedScripts.GetOrAdd(scriptBody, body => PatchCustomScriptDevExpressVersionCore(body));
	    }

	    /// <summary>
	    /// Runs two passes. The first comments out any #r line naming an assembly already in the
	    /// reference map, because PrepareCustomScript adds those references itself. The second
	    /// handles the remaining DevExpress #r lines: it inserts the running major.minor into the
	    /// name, comments the line out if that name is loaded, and otherwise points it at the file
	    /// in the application folder when present, or at the bare file name.
	    /// </summary>
	    private static string PatchCustomScriptDevExpressVersionCore(string scriptBody)
	    {
	        string currentDevExpressVersion = AutomationHelper.GetDevExpressVersion();
	        // When the running version is unknown, the text comes back unchanged, and no #r line
	        // is commented out either.
	        if (string.IsNullOrEmpty(scriptBody) || string.IsNullOrEmpty(currentDevExpressVersion) || currentDevExpressVersion == ".") { return scriptBody; }
	        Dictionary<string, string> loaded = GetScriptReferenceAssemblies();
	        scriptBody = _referenceRegex.Replace(scriptBody, match =>
	        {
	            // Versioned DevExpress names count as plain names here, because dots are allowed
	            // in the name group. A loaded one is therefore commented out in this pass and,
	            // starting with //, no longer matches the second pattern.
	            return loaded.ContainsKey(match.Groups["name"].Value) ? $"// {match.Value.Trim()} (referenced automatically)" : match.Value;
	        });
	        return _devExpressReferenceRegex.Replace(scriptBody, match =>
	        {
	            // The old version in the script is dropped. For example, DevExpress.Foo.v<old>.dll
	            // and DevExpress.Foo.dll both become DevExpress.Foo.v<current>.
	            string name = $"{match.Groups["name"].Value}.v{currentDevExpressVersion}";
	            if (loaded.ContainsKey(name)) { return $"// {match.Value.Trim()} (referenced automatically)"; }
	            string fileName = $"{name}.dll";
	            string path = Path.Combine(AppContext.BaseDirectory, fileName);
	            // A full path is used only when the file exists next to the application. Otherwise
	            // the bare name is left for the script engine to resolve.
	            string target = File.Exists(path) ? path : fileName;
	            return $"{match.Groups["prefix"].Value}{target}{match.Groups["suffix"].Value}";
	        });
	    }
	    
	    /// <summary>
	    /// Fixes the devexpress script to contain the current version number
	    /// </summary>
	    /// <param name="scriptBody"></param>
	    /// <returns></returns>
	    public static string PrepareCustomScriptReferences(string scriptBody)
	    {
	        // Shares the cache with script execution, so the text returned is exactly what
	        // ExecuteCustomScript would compile for this body.
	        return PatchCustomScriptDevExpressVersion(scriptBody, null);
	    }

        public static IEnumerable<string> GetCustomScriptReferences()
        {
            // Returns the file paths of the current reference map. The call may trigger a rebuild
            // if an assembly was loaded since the last read.
            return GetScriptReferenceAssemblies().Values;
        }

        /// <summary>
        /// Attaches the AssemblyLoad hook before reading, so any later load invalidates the map.
        /// The stale flag is cleared before building rather than after, so a load that happens
        /// during the build sets it again and the next call rebuilds instead of losing that change.
        /// A rebuild also drops the caches that depend on the map: metadata references and patched
        /// scripts.
        /// </summary>
        private static Dictionary<string, string> GetScriptReferenceAssemblies()
        {
            HookAssemblyLoad();
            lock (_scriptReferencesLock)
            {
                if (!_scriptReferencesStale && _scriptReferenceAssemblies != null) { return _scriptReferenceAssemblies; }

                _scriptReferencesStale = false;
                _scriptReferenceAssemblies = BuildScriptReferenceAssemblies();
                _scriptMetadataReferences = null;
                _patchedScripts.Clear();
                return _scriptReferenceAssemblies;
            }
        }

        /// <summary>
        /// Starts from every loaded DevExpress.* assembly and adds, breadth first, each loaded
        /// assembly they reference directly or indirectly. A referenced assembly that is not loaded
        /// in the domain is skipped, because only byName is consulted. Dynamic assemblies and those
        /// without a file location are excluded, since a metadata reference needs a file. When
        /// several loaded assemblies share a simple name, the first one enumerated wins.
        /// </summary>
        private static Dictionary<string, string> BuildScriptReferenceAssemblies()
        {
            Dictionary<string, Assembly> byName = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    if (assembly.IsDynamic || string.IsNullOrEmpty(assembly.Location)) { continue; }
                    string name = assembly.GetName().Name;
                    if (name != null && !byName.ContainsKey(name)) { byName[name] = assembly; }
                }
                catch (Exception) { /* exclude assemblies that cannot be inspected */ }
            }

            Dictionary<string, string> resval = GetLoadedDevExpressAssemblies();
            // The queue holds names still to expand. Seeding it with the DevExpress names makes
            // their references the first level.
            Queue<string> pending = new Queue<string>(resval.Keys);
            while (pending.Count > 0)
            {
                string name = pending.Dequeue();
                if (!byName.TryGetValue(name, out Assembly assembly)) { continue; }
                try
                {
                    foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                    {
                        // A name that is already in the result is never enqueued again, so
                        // reference cycles end and each assembly is expanded once.
                        if (reference.Name == null || resval.ContainsKey(reference.Name)) { continue; }
                        if (byName.TryGetValue(reference.Name, out Assembly referenced))
                        {
                            resval[reference.Name] = referenced.Location;
                            pending.Enqueue(reference.Name);
                        }
                    }
                }
                catch (Exception) { /* exclude assemblies that cannot be inspected */ }
            }
            return resval;
        }

        /// <summary>
        /// Collects loaded assemblies whose simple name starts with "DevExpress.", ignoring case,
        /// keeping the first path seen for each name. Dynamic and location-less assemblies are left
        /// out, as in BuildScriptReferenceAssemblies.
        /// </summary>
        private static Dictionary<string, string> GetLoadedDevExpressAssemblies()
        {
            Dictionary<string, string> resval = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    if (assembly.IsDynamic || string.IsNullOrEmpty(assembly.Location)) { continue; }
                    string name = assembly.GetName().Name;
                    if (name != null && name.StartsWith("DevExpress.", StringComparison.OrdinalIgnoreCase) && !resval.ContainsKey(name)) { resval[name] = assembly.Location; }
                }
                catch (Exception) { /* exclude assemblies that cannot be inspected */ }
            }
            return resval;
        }

        /// <summary>
        /// Returns the reference when an automation with that reference exists in the store.
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public static string FindAutomationFile(string reference)
        {
            if (!AutomationStore.Exists(reference)) { return null; }
            return reference;
        }

        /// <summary>
        /// Returns the automation only when it has at least one aggregation item. A reference
        /// missing from the store and an automation without aggregation both return null.
        /// </summary>
        public static Automation LoadAggregatingAutomation(string reference)
        {
            Automation resval = AutomationStore.Load(reference);
            if (resval == null || !resval.Aggregation.Items.Any()) { return null; }
            return resval;
        }

        /// <summary>
        /// Translates a source value destined for a custom script/action. When the automation is
        /// configured to aggregate records, a row in the virtual "Aggregation" table is replaced by a
        /// plain case-insensitive dictionary of the computed columns, so user scripts receive a
        /// normal IDictionary instead of an ADO.NET DataRow wrapper.
        /// </summary>
        public static object GetScriptSource(object source, Automation automation)
        {
            if (!(source is DataRow dataRow)) { return source; }
            // Rows from other tables, and Aggregation rows when the automation is null or does not
            // aggregate, are passed through as the original DataRow.
            if (dataRow.Table.TableName == "Aggregation" && automation?.RecordsAreAggregated == true)
            {
                return new Dictionary<string, object>(DataRowToDictionary(dataRow), StringComparer.OrdinalIgnoreCase);
            }
            return source;
        }

        /// <summary>
        /// Copies every column of the row, turning DBNull into null. The dictionary uses the
        /// default case-sensitive comparer, and a null row gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> DataRowToDictionary(DataRow row)
        {
            Dictionary<string, object> resval = new Dictionary<string, object>();
            if (row == null) return resval;

            foreach (DataColumn column in row.Table.Columns)
            {
                var value = row[column];
                resval[column.ColumnName] = (value == DBNull.Value) ? null : value;
            }
            return resval;
        }

        public static object EvaluateExpression(object obj, string expression, List<KeyValuePair<string, object>> parameters = null)
        {
            // A null list stays null, so the core overload knows there are no parameters without
            // calling anything.
            return EvaluateExpression(obj, expression, parameters == null ? null : (Func<List<KeyValuePair<string, object>>>)(() => { return parameters; }));
        }

        /// <summary>
        /// Gets or builds the parsed form of the expression, fills its positional placeholders from
        /// the parameters by name, picks a cached evaluator that fits the shape of obj, and
        /// evaluates while holding the prepared expression's lock. getParameters runs only when the
        /// expression names at least one ?name parameter. When parsing produced no criteria, the
        /// result is null.
        /// </summary>
        public static object EvaluateExpression(object obj, string expression, Func<List<KeyValuePair<string, object>>> getParameters)
        {
            PreparedExpression prepared = GetPreparedExpression(expression);
            if (prepared.Criteria == null) { return null; }
            object[] parameterValues = null;
            if (prepared.ParameterNames.Length > 0)
            {
                List<KeyValuePair<string, object>> parameters = getParameters == null ? null : getParameters();
                // Values are matched by exact key. A name missing from the list resolves to null,
                // because FirstOrDefault on KeyValuePair returns a default pair. For example,
                // "[Qty] > ?min" with min = 5 gives values [5].
                parameterValues = prepared.ParameterNames.Select(name => parameters?.FirstOrDefault(p => p.Key == name).Value).ToArray();
            }

            ExpressionEvaluator evaluator;
            object target = obj;
            // Dictionaries get an evaluator for each field shape. DataRows are evaluated through
            // their DataRowView, because the evaluator reads the view's property descriptors. XPO
            // items use session member descriptors cached per session and class. Anything else
            // uses the TypeDescriptor properties of its runtime type, or of object when obj is
            // null.
            if (obj is IDictionary<string, object> dict)
            {
                evaluator = GetDictionaryEvaluator(prepared, dict);
            }
            else if (obj is DataRow dataRow)
            {
                evaluator = GetDataRowEvaluator(prepared, dataRow, out DataRowView rowView);
                target = rowView;
            }
            else if (obj is BaseDBItem item)
            {
                Session session = item.Session;
                XPClassInfo ci = session.GetClassInfo(obj);
                // The cache is per session and then per class info, because XPO member descriptors
                // come from the session's dictionary.
                evaluator = prepared.SessionEvaluators.GetValue(session, _ => new ConcurrentDictionary<XPClassInfo, ExpressionEvaluator>()).GetOrAdd(ci, info => new ExpressionEvaluator(session.GetProperties(info), prepared.Criteria));
            }
            else
            {
                Type type = obj?.GetType() ?? typeof(object);
                evaluator = prepared.Evaluators.GetValue(type, _ => new ExpressionEvaluator(TypeDescriptor.GetProperties(type), prepared.Criteria));
            }

            lock (prepared.Sync)
            {
                // The placeholders are OperandValue objects inside the shared parsed criteria, so
                // setting them and evaluating must happen as one step under Sync, or concurrent
                // callers would see each other's values. Positions without a value are set to
                // null, so nothing from an earlier call is left behind.
                for (int a = 0; a < prepared.Placeholders.Length; a++) { prepared.Placeholders[a].Value = parameterValues != null && a < parameterValues.Length ? parameterValues[a] : null; }
                return evaluator.Evaluate(target);
            }
        }

        /// <summary>
        /// A null expression is treated as empty text. Once more than 5000 texts are cached, the
        /// whole cache is dropped and refilled on demand, which keeps memory bounded at the cost of
        /// parsing again.
        /// </summary>
        private static PreparedExpression GetPreparedExpression(string expression)
        {
            if (expression == null) { expression = string.Empty; }
            if (_preparedExpressions.TryGetValue(expression, out PreparedExpression existing)) { return existing; }
            if (_preparedExpressions.Count > MaxPreparedExpressions) { _preparedExpressions.Clear(); }
            return _preparedExpressions.GetOrAdd(expression, PrepareExpression);
        }

        private const int MaxPreparedExpressions = 5000;
        private const int MaxDictionaryEvaluators = 256;

        /// <summary>
        /// Parses once. When the normalised text from ToString contains ?name parameters, they are
        /// rewritten to bare ? marks and the text is parsed again with the overload that returns
        /// the OperandValue placeholders. EvaluateExpression pairs ParameterNames and Placeholders
        /// by index. When there are no named parameters, the first parse is kept and both arrays
        /// keep PreparedExpression's defaults, whose lengths EvaluateExpression reads.
        /// </summary>
        private static PreparedExpression PrepareExpression(string expression)
        {
            PreparedExpression resval = new PreparedExpression();
            CriteriaOperator criteria = CriteriaOperator.Parse(expression);
            if (criteria == null) { return resval; }
            string rewritten = RewriteExpressionParameters(criteria.ToString(), out List<string> parameterNames);
            if (parameterNames.Count == 0) { resval.Criteria = criteria; return resval; }
            OperandValue[] placeholders;
            resval.Criteria = CriteriaOperator.Parse(rewritten, out placeholders);
            resval.Placeholders = placeholders ?? Array.Empty<OperandValue>();
            resval.ParameterNames = parameterNames.ToArray();
            return resval;
        }

        /// <summary>
        /// Scans character by character and tracks single-quoted literals, so a ? inside quotes is
        /// kept. Outside quotes, a ? followed by a letter, digit or underscore starts a name that
        /// runs to the next other character; the name is recorded and replaced by a bare ?. For
        /// example, "[A] = ?x And [B] = '?y' Or [C] &gt; ?x" becomes "[A] = ? And [B] = '?y' Or [C]
        /// &gt; ?" with names [x, x]. A lone ? stays in the text and records no name.
        /// </summary>
        private static string RewriteExpressionParameters(string expression, out List<string> names)
        {
            names = new List<string>();
            if (string.IsNullOrEmpty(expression)) { return expression; }
            StringBuilder builder = new StringBuilder(expression.Length);
            bool insideQuotes = false;
            for (int index = 0; index < expression.Length; index++)
            {
                char current = expression[index];
                if (current == '\'') { insideQuotes = !insideQuotes; builder.Append(current); continue; }
                if (!insideQuotes && current == '?' && index + 1 < expression.Length && (char.IsLetterOrDigit(expression[index + 1]) || expression[index + 1] == '_'))
                {
                    int start = index + 1;
                    int end = start;
                    while (end < expression.Length && (char.IsLetterOrDigit(expression[end]) || expression[end] == '_')) { end++; }
                    names.Add(expression.Substring(start, end - start));
                    builder.Append('?');
                    // Set to the name's last character because the loop's index++ then moves past
                    // the name.
                    index = end - 1;
                    continue;
                }
                builder.Append(current);
            }
            return builder.ToString();
        }

        /// <summary>
        /// The evaluator is cached per DataTable and built from the default view's item properties.
        /// The matching DataRowView is handed back through rowView, and EvaluateExpression uses it
        /// as the target.
        /// </summary>
        private static ExpressionEvaluator GetDataRowEvaluator(PreparedExpression prepared, DataRow dataRow, out DataRowView rowView)
        {
            rowView = GetRowView(dataRow, out PropertyDescriptorCollection properties);
            return prepared.Evaluators.GetValue(dataRow.Table, _ => new ExpressionEvaluator(properties, prepared.Criteria));
        }

        /// <summary>
        /// Keeps, for each table, a map from DataRow to its DataRowView in the default view,
        /// together with the view's property descriptors. The cache object itself is the lock, so
        /// callers working on different tables do not block each other.
        /// </summary>
        private static DataRowView GetRowView(DataRow dataRow, out PropertyDescriptorCollection properties)
        {
            RowViewCache cache = _rowViewCaches.GetValue(dataRow.Table, _ => new RowViewCache());
            DataRowView resval;
            lock (cache)
            {
                DataView view = dataRow.Table.DefaultView;
                // The map is rebuilt only when the table's row count or the view's row count
                // changes. A change that keeps both counts the same, such as re-sorting, reuses
                // the existing map.
                if (cache.RowViews == null || cache.RowCount != dataRow.Table.Rows.Count || cache.ViewCount != view.Count)
                {
                    cache.Properties = ((ITypedList)view).GetItemProperties(null);
                    cache.RowViews = new Dictionary<DataRow, DataRowView>(view.Count);
                    for (int a = 0; a < view.Count; a++) { cache.RowViews[view[a].Row] = view[a]; }
                    cache.RowCount = dataRow.Table.Rows.Count;
                    cache.ViewCount = view.Count;
                }
                properties = cache.Properties;
                // A row missing from the map, for example one filtered out of the default view,
                // falls back to looking the row up in an unfiltered, unsorted view of the table.
                if (!cache.RowViews.TryGetValue(dataRow, out resval)) { resval = new DataView(dataRow.Table).Cast<DataRowView>().FirstOrDefault(v => v.Row == dataRow); }
            }
            return resval;
        }

        /// <summary>
        /// Field types come from the current values, with null or DBNull treated as object. Each
        /// field becomes name plus type full name, joined with separator control characters. For
        /// example, {Qty: 5, Note: null} produces the pairs Qty/System.Int32 and
        /// Note/System.Object. The key follows the dictionary's enumeration order, so the same
        /// fields in another order make a different key.
        /// </summary>
        private static ExpressionEvaluator GetDictionaryEvaluator(PreparedExpression prepared, IDictionary<string, object> dict)
        {
            List<(string Name, Type Type)> fields = dict.Select(kvp => (kvp.Key, kvp.Value == null || kvp.Value == DBNull.Value ? typeof(object) : kvp.Value.GetType())).ToList();
            // Value types can differ between rows (NULL vs non-NULL). Cache per field shape and types, never a single global shape.
            string key = string.Join("\u001F", fields.Select(f => $"{f.Name}\u001E{f.Type.FullName}"));
            // Once more than 256 shapes are cached for one expression, they are all dropped and
            // rebuilt on demand.
            if (prepared.DictionaryEvaluators.Count > MaxDictionaryEvaluators) { prepared.DictionaryEvaluators.Clear(); }
            return prepared.DictionaryEvaluators.GetOrAdd(key, _ =>
            {
                PropertyDescriptor[] descriptors = fields.Select(f => (PropertyDescriptor)new DictionaryValueDescriptor(f.Name, f.Type)).ToArray();
                return new ExpressionEvaluator(new PropertyDescriptorCollection(descriptors), prepared.Criteria);
            });
        }

        /// <summary>
        /// Creates the expression with real values, that way we don't need to manually check for
        /// their type and whether or not and how to convert it.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string ReplaceExpressionWithParameters(string expression, List<KeyValuePair<string, object>> parameters, out List<object> actualParameters)
        {
            // Returns text with bare ? marks and puts the values in actualParameters in order of
            // appearance, with null for names not in the list. When parameters is null, the
            // expression comes back unchanged and actualParameters stays empty, even if the text
            // contains ?name.
            actualParameters = new List<object>();
            if (parameters != null)
            {
                List<string> names;
                string rewritten = RewriteExpressionParameters(expression, out names);
                actualParameters.AddRange(names.Select(name => parameters.FirstOrDefault(p => p.Key == name).Value));
                return rewritten;
            }

            return expression;
        }
        
        #endregion

		#region SQL Query

        /// <summary>
        /// Runs the query on a new DBItemSession that is disposed at the end. Template queries are
        /// expanded by SqlTemplateParser, which returns the final SQL and its parameters. Other
        /// queries receive every global DB parameter, followed by each variable whose value is null
        /// or a base type, named after the variable. isScalar chooses ExecuteScalar; otherwise the
        /// result set is converted into a list of DataRows.
        /// </summary>
        public static object EvaluateSqlQueryResult(object obj, string sqlQuery, List<AutomationVariable> variables, bool isScalar)
        {
            using (DBItemSession session = new DBItemSession())
            {
                List<string> parametersNames = new List<string>();
                List<object> parametersValues = new List<object>();

                if (IsSqlTemplate(sqlQuery))
                {
                    var parsedQuery = ParseSqlTemplate(sqlQuery, variables);
                    sqlQuery = parsedQuery.SqlText;
                    parsedQuery.Parameters.ForEach(parameter =>
                    {
                        parametersNames.Add(parameter.Name);
                        // Null values are sent as DBNull so the provider binds a database NULL.
                        parametersValues.Add(parameter.Value ?? DBNull.Value);
                    });
                }
                else
                {
                    // Global parameters
                    GlobalVariables.GetDbParameters().ToList().ForEach(kvp =>
                    {
                        parametersNames.Add(kvp.ParameterName);
                        parametersValues.Add(kvp.Value);
                    });

                    // Local variable parameters
                    variables.ForEach(variable =>
                    {
                        // Variables holding objects that are not base types, such as entities or
                        // lists, are skipped and never become parameters in this path.
                        if (variable.Value != null && !variable.Value.GetType().IsBaseType()) return;
                        parametersNames.Add(variable.Name);
                        parametersValues.Add(variable.Value ?? DBNull.Value);
                    });
                }

                // Check whether or not the first selected expression represents a single value
                if (isScalar)
                {
                    return session.ExecuteScalar(sqlQuery, parametersNames.ToArray(), parametersValues.ToArray());
                }
                else
                {
                    return SelectedDataToDataTable(session.ExecuteQueryWithMetadata(sqlQuery, parametersNames.ToArray(), parametersValues.ToArray()));
                }
            }
        }

        public static bool IsSqlTemplate(string sqlQuery)
        {
            // Both markers must be present, but their order is not checked, so text with "}}"
            // before "{{" also counts as a template.
            return !string.IsNullOrEmpty(sqlQuery) && sqlQuery.Contains("{{") && sqlQuery.Contains("}}");
        }

        public static ParsedQuery ParseSqlTemplate(string sqlQuery, IEnumerable<AutomationVariable> variables)
        {
            // The dialect is taken from the ERP provider. Variables and global values are passed
            // to the parser separately, as parameters and as context.
            SqlTemplateParser parser = new SqlTemplateParser(SqlDialectFactory.GetDialect(DbProvider.Erp), false);
            return parser.Parse(sqlQuery, GetSqlTemplateParameters(variables), GetSqlTemplateGlobalContext());
        }

        public static Dictionary<string, object> GetSqlTemplateGlobalContext()
        {
            // Lookups ignore case, and a later pair with the same key overwrites an earlier one.
            Dictionary<string, object> resval = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            GlobalVariables.GetKeyValuePairs().ForEach(kvp => { resval[kvp.Key] = kvp.Value; });
            return resval;
        }

        /// <summary>
        /// Skips variables that have no name, and those whose value is a single object of a
        /// non-base type. Lists, meaning any IEnumerable other than string, are kept. For BETWEEN
        /// with a single value, the value becomes the list [Value, ValueTo]; for example, 10 and 20
        /// give [10, 20]. A later variable with the same name, ignoring case, replaces an earlier
        /// one.
        /// </summary>
        public static Dictionary<string, ParameterValue> GetSqlTemplateParameters(IEnumerable<AutomationVariable> variables)
        {
            Dictionary<string, ParameterValue> resval = new Dictionary<string, ParameterValue>(StringComparer.OrdinalIgnoreCase);
            (variables ?? Enumerable.Empty<AutomationVariable>()).ToList().ForEach(variable =>
            {
                if (string.IsNullOrEmpty(variable?.Name)) return;
                object value = variable.Value;
                bool isList = value is IEnumerable && !(value is string);
                if (value != null && !isList && !value.GetType().IsBaseType()) return;

                ConditionalOperator selectedOperator = variable.SelectedOperator;
                if (selectedOperator == ConditionalOperator.BETWEEN && !isList) { value = new List<object> { value, variable.ValueTo }; }

                resval[variable.Name] = new ParameterValue { Name = variable.Name, Value = value, DataType = GetSqlTemplateDataType(variable), SelectedOperator = selectedOperator };
            });
            return resval;
        }

        public static ParameterDataType GetSqlTemplateDataType(AutomationVariable variable)
        {
            // A null variable falls to the default case and gives String.
            switch (variable?.ValueType)
            {
                case AutomationVariableValueType.Boolean: return ParameterDataType.Boolean;
                case AutomationVariableValueType.DateTime: return ParameterDataType.DateTime;
                case AutomationVariableValueType.Number:
                case AutomationVariableValueType.Select:
                // Select and EnumSelect values are sent as Integer, the same as Number.
                case AutomationVariableValueType.EnumSelect: return ParameterDataType.Integer;
                case AutomationVariableValueType.Object:
                    object value = variable.Value;
                    // For a list, the first non-null element decides the type. An empty or
                    // all-null list, or a null value, gives String.
                    if (value is IEnumerable list && !(value is string)) { value = list.Cast<object>().FirstOrDefault(v => v != null); }
                    if (value == null) { return ParameterDataType.String; }
                    return GetSqlTemplateDataType(value.GetType());
                default: return ParameterDataType.String;
            }
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; first. Enums and int, long, short and byte give Integer;
        /// decimal, double and float give Decimal. Every other type, for example Guid or uint,
        /// gives String.
        /// </summary>
        private static ParameterDataType GetSqlTemplateDataType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)) { return ParameterDataType.Integer; }
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) { return ParameterDataType.Decimal; }
            if (type == typeof(DateTime)) { return ParameterDataType.DateTime; }
            if (type == typeof(bool)) { return ParameterDataType.Boolean; }
            return ParameterDataType.String;
        }

        /// <summary>
        /// Reads the result of ExecuteQueryWithMetadata. The first result set describes the
        /// columns, one row per column with the name at index 0 and a type name at index 2, and the
        /// last result set holds the data. Type names are looked up as System.&lt;name&gt;, and
        /// names ending in Array become arrays, so "ByteArray" becomes System.Byte[]. Unresolved
        /// types give object columns.
        /// </summary>
        private static List<DataRow> SelectedDataToDataTable(DevExpress.Xpo.DB.SelectedData selectedData)
        {
            DataTable dt = new DataTable();
            
            DevExpress.Xpo.DB.SelectStatementResult columns = selectedData.ResultSet.FirstOrDefault();
            DevExpress.Xpo.DB.SelectStatementResult data = selectedData.ResultSet.LastOrDefault();

            columns.Rows.ToList().ForEach(columnDefinition =>
            {
                string columnName = columnDefinition.Values[0].ToString();
                string typeField = columnDefinition.Values[2].ToString();
                var objType = Type.GetType(@"System." + typeField);
                if (objType == null && typeField.EndsWith("Array"))
                {
                    typeField = typeField.Replace("Array", "");
                    objType = Type.GetType(@"System." + typeField + "[]");
                }
                dt.Columns.Add(columnName, objType ?? typeof(object));
            });

            data.Rows.ToList().ForEach(row =>
            {
                DataRow dataRow = dt.NewRow();
                // ItemArray assigns the values in column order, so each data row must match the
                // column definitions in both count and order.
                dataRow.ItemArray = row.Values;
                dt.Rows.Add(dataRow);
            });

			return dt.Rows.Cast<DataRow>().ToList();
        }

		public static string GetTooltip(string word, string scriptBody)
		{
			return string.Empty;
		}
		#endregion

        /// <summary>
        /// A KeyAttribute wins over the property's type. Nullable&lt;T&gt; is classified by T,
        /// List&lt;T&gt; becomes List, and every other type goes to the Type overload.
        /// </summary>
        public static PropertyType GetPropertyType(PropertyInfo propertyInfo)
        {
            PropertyType resval;
            if (propertyInfo.GetCustomAttribute<KeyAttribute>() != null)
            {
                resval = PropertyType.Key;
            }
            else if (propertyInfo.PropertyType.IsGenericType && (propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                resval = AutomationHelper.GetPropertyType(Nullable.GetUnderlyingType(propertyInfo.PropertyType));
            }
            else if (propertyInfo.PropertyType.IsGenericType && (propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>)))
            {
                resval = PropertyType.List;
            }
            else
            {
                resval = AutomationHelper.GetPropertyType(propertyInfo.PropertyType);
            }
            return resval;
        }

        /// <summary>
        /// Checks in order: a BaseDBItem subclass gives ForeignKey, an enum gives Enum, and an
        /// array, including byte[], gives List. After that, the type is matched by its short name
        /// once any Nullable is unwrapped. Types not listed, for example Double, Byte or any class
        /// outside BaseDBItem, keep the default String.
        /// </summary>
        public static PropertyType GetPropertyType(System.Type type)
        {
            PropertyType resval = PropertyType.String;
            if (type.IsSubclassOf(typeof(BaseDBItem)))
            {
                resval = PropertyType.ForeignKey;
            }
            else if (type.IsEnum)
            {
                resval = PropertyType.Enum;
            }
            else if (type.IsArray)
            {
                resval = PropertyType.List;
            }
            else
            {
                if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
                {
                    type = Nullable.GetUnderlyingType(type);
                }

                switch (type.Name)
                {
                    case "Boolean":
                        resval = PropertyType.Boolean;
                        break;
                    case "Int16":
                    case "Int32":
                    case "Int64":
                    case "Decimal":
                        resval = PropertyType.Number;
                        break;
                    case "DateTime":
                        resval = PropertyType.DateTime;
                        break;
                    case "Guid":
                        resval = PropertyType.Guid;
                        break;
                    case "String":
                        resval = PropertyType.String;
                        break;
                    case "Object":
                        resval = PropertyType.Object;
                        break;
                    case "Type":
                        resval = PropertyType.Type;
                        break;
                }
            }
            return resval;
        }

        public static XPClassInfo GetClassInfo(Type type)
        {
            // Uses the dictionary of the default data layer when one is set, and
            // XpoDefault.GetDictionary() otherwise.
            XPDictionary dictionary = ((IXPDictionaryProvider)XpoDefault.DataLayer)?.Dictionary ?? XpoDefault.GetDictionary();
            return dictionary.GetClassInfo(type);
        }

        /// <summary>
        /// Resolves a dotted path through XPO class info, with brackets removed so
        /// "[Customer].[Name]" also works. actualProperty ends as the last segment's member, or
        /// null at the first missing segment, where the other outputs stay at the last step that
        /// resolved. actualObjectType changes only when a segment's type derives from BaseDBItem.
        /// For example, on an Order, Customer.Name gives Customer and Name, but a path of just
        /// "Customer" also gives Customer.
        /// </summary>
        public static void FindNestedProperty(Type originalObjectType, string propertyFull, out Type actualObjectType, out XPMemberInfo actualProperty, out object actualObject, object originalObject = null)
        {
            actualObject = originalObject;
            actualObjectType = originalObjectType;

            propertyFull = propertyFull.Replace("[", string.Empty).Replace("]", string.Empty);
            List<string> propertyList = propertyFull.Split('.').ToList();

            XPClassInfo objectClassInfo = AutomationHelper.GetClassInfo(actualObjectType);
            actualProperty = objectClassInfo.Members.FirstOrDefault(p => p.Name.Equals(propertyFull));
            // For an empty path, actualProperty keeps the result of the whole-path lookup above.
            if (string.IsNullOrEmpty(propertyFull)) { return; }
            XPMemberInfo getPropertyInfo = null;
            for (int a = 0; a < propertyList.Count; a++)
            {
                if (a > 0)
                {
                    // objectClassInfo still holds the previous step's class info here, which is
                    // why the previous segment is looked up on it.
                    getPropertyInfo = objectClassInfo.Members.FirstOrDefault(p => p.Name.Equals(propertyList[a - 1]));
                    // The value is read only when an instance was supplied; without one the walk
                    // goes by types alone.
                    if (actualObject != null) { actualObject = getPropertyInfo.GetValue(actualObject); }
                }

                objectClassInfo = GetClassInfo(actualObjectType);
                actualProperty = objectClassInfo.Members.FirstOrDefault(p => p.Name.Equals(propertyList[a]));
                if (actualProperty == null) { return; }

                if (actualProperty.MemberType.IsSubclassOf(typeof(BaseDBItem))) { actualObjectType = actualProperty.MemberType; }
            }
            // When a value on the path was null, actualObject goes back to the original object
            // instead of staying null.
            if (actualObject == null) { actualObject = originalObject; }
        }

        /// <summary>
        /// Follows the same path rules as the XPO overload, but works with CLR properties. Each
        /// step uses the runtime type of the current value, then the declared type of the previous
        /// property, then the current type. actualObjectType is always the type that owns the last
        /// property found. For example, on an Order, "Customer" gives Order, and Customer.Name
        /// gives the runtime type of order.Customer.
        /// </summary>
        public static void FindNestedProperty(Type originalObjectType, string propertyFull, out Type actualObjectType, out PropertyInfo actualProperty, out object actualObject, object originalObject = null)
        {
            actualObject = originalObject;
            actualObjectType = originalObjectType;

            propertyFull = propertyFull.Replace("[", string.Empty).Replace("]", string.Empty);
            List<string> propertyList = propertyFull.Split('.').ToList();

            actualProperty = actualObjectType.GetProperties().FirstOrDefault(p => p.Name.Equals(propertyFull));

            if (string.IsNullOrEmpty(propertyFull)) { return; }
            PropertyInfo getPropertyInfo = null;
            for (int a = 0; a < propertyList.Count; a++)
            {
                if (a > 0)
                {
                    getPropertyInfo = actualObjectType.GetProperties().FirstOrDefault(p => p.Name.Equals(propertyList[a - 1]));
                    if (actualObject != null) { actualObject = getPropertyInfo.GetValue(actualObject); }
                }

                // This overload walks runtime types of the instance, falling back to declared
                // types when no instance is available.
                Type currentType = actualObject?.GetType() ?? getPropertyInfo?.PropertyType ?? actualObjectType;
                actualProperty = currentType.GetProperties().FirstOrDefault(p => p.Name.Equals(propertyList[a]));
                if (actualProperty == null) { return; }
                actualObjectType = currentType;
            }
            if (actualObject == null) { actualObject = originalObject; }
        }
        
        /// <summary>
        /// Runs the matching event automations for the item synchronously and returns one success
        /// flag per run, in run order. It returns an empty list when the item is null, when its
        /// DBItemSession has ProcessAutomations turned off, or when no Customer is set. Only
        /// AutomationType.Automation reads GlobalVariables.Automations; Notification leaves the
        /// list empty. The names of failed automations are added to failed when one is passed in.
        /// </summary>
        public static List<bool> ExecuteAutomations(AutomationType automationType, object item, AutomationEvent eventType, string eventParameter = "", ICollection<string> failed = null)
        {
            List<bool> resval = new List<bool>();
            if (item == null) return resval;

            if (item is BaseDBItem dbItem && dbItem.Session is DBItemSession session && !session.ProcessAutomations) return resval;

            if (GlobalVariables.Customer == null) return resval;

            IEnumerable<Automation> automationList = new List<Automation>();
            switch (automationType)
            {
                case AutomationType.Automation:
                    automationList = GlobalVariables.Automations;
                    break;
                case AutomationType.Notification:
                    break;
            }

			// An automation matches on the source type's full name, Event placement, the same
			// event, and an EventParameter list that is empty or contains eventParameter.
			// Automations already running in this flow are excluded, so an automation cannot set
			// itself off again through its own changes. ToList fixes the selection before any run
			// starts.
			automationList
                .Where(s => s.SourceType?.FullName == item.GetType().FullName && s.Placement == AutomationPlacement.Event && s.Event == eventType && (s.EventParameter.Count == 0 || s.EventParameter.Contains(eventParameter)) && !IsRunningInThisFlow(s))
                .OrderBy(p => p.Index).ThenBy(p => p.LocalizedName).ToList().ForEach(automation =>
                {
                    // Each run borrows an instance from its automation and gives it back in
                    // finally. The in-flow set records the automation definition, not the run
                    // instance.
                    Automation run = automation.AcquireRunInstance();
                    ImmutableHashSet<Automation> outer = _runningInFlow.Value;
                    // Adding to an ImmutableHashSet creates a new set, so the caller's set is
                    // untouched and restoring outer in finally undoes exactly this level.
                    // AsyncLocal carries the value into work started from this flow.
                    _runningInFlow.Value = (outer ?? ImmutableHashSet<Automation>.Empty).Add(automation);
                    // Removing before adding keeps the handler attached at most once, even if the
                    // borrowed instance kept a subscription from earlier use.
                    run.ReportProgress -= Automation_ReportProgress;
                    run.ReportProgress += Automation_ReportProgress;
                    try
                    {
                        // A task that throws or faults marks the result as failed instead of
                        // letting the exception escape.
                        if (!RunToCompletion(() => run.ExecuteSingle(item, eventParameter))) { run.Result.Fail(); }
                        resval.Add(run.Result.Success);
                        if (!run.Result.Success) { failed?.Add(automation.LocalizedName); }
                    }
                    finally
                    {
                        run.ReportProgress -= Automation_ReportProgress;
                        _runningInFlow.Value = outer;
                        automation.ReleaseRunInstance(run);
                    }
                });
            return resval;
        }

        /// <summary>
        /// Automations currently running in this asynchronous flow, so that an automation does not trigger itself again.
        /// </summary>
        private static readonly AsyncLocal<ImmutableHashSet<Automation>> _runningInFlow = new AsyncLocal<ImmutableHashSet<Automation>>();

		private static bool IsRunningInThisFlow(Automation automation)
		{
			return _runningInFlow.Value?.Contains(automation) ?? false;
		}

        private static void Automation_ReportProgress(object sender, AutomationProgressEventArgs e)
        {
            // Only error reports are passed on to HandleError, prefixed with the sender's
            // localized name; all other progress types are ignored.
            if (e.Type != NotificationType.Error) { return; }
            ExceptionHandling.HandleError($"Sender: {e.Sender.LocalizedName}{Environment.NewLine}{e.Message}");
        }

        public static List<DataColumn> GetDataTableColumns(DataSet dataSet, string automationTableName, string applyAt = null)
        {
            List<DataColumn> resval = new List<DataColumn>();
            if (dataSet == null || string.IsNullOrEmpty(automationTableName)) { return resval; }

            // When applyAt is given, it replaces the automation table name. A missing table gives
            // an empty list.
            string tableName = automationTableName;
            if (!string.IsNullOrEmpty(applyAt)) tableName = applyAt;

            DataTable dataTable = dataSet.Tables[tableName];
            if (dataTable != null)
            {
                resval = dataTable.Columns.Cast<DataColumn>().ToList();
            }
            return resval;
        }

        /// <summary>
        /// Checks each public CLR property of the item that XPO also knows as a member, and reports
        /// the members that XPO marks as modified. Persistent members without a matching public
        /// property are not checked.
        /// </summary>
        public static List<string> GetDBItemChangedProperties(BaseDBItem item)
        {
            List<string> resval = new List<string>();

            // Session
            XPClassInfo ci = item.Session.GetClassInfo(item);
            PropertyInfo[] propertyInfos = item.GetType().GetProperties();

            // Collect the modified persistent members
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                XPMemberInfo xpInfo = ci?.GetMember(propertyInfo.Name);
                if (xpInfo != null && xpInfo.GetModified(item))
                {
                    resval.Add(xpInfo.Name);
                }
            }
            return resval;
        }

        /// <summary>
        /// Get list of properties of a given type to match with variables.
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public static List<ObjectProperty> GetObjectProperties(Type objectType, DataTable sourceDataTable = null)
        {
            List<ObjectProperty> resval = new List<ObjectProperty>();
            if (objectType == null) return resval;

            // Either attribute or XPO

            if (objectType.IsSubclassOf(typeof(BaseDBItem)))
            {
                // BaseDBItem

                // Since there is no type specific XPO layer we must use "Member", NOT "Property"
                using (Session session = new Session())
                {
                    session.GetClassInfo(objectType).Members.ToList().ForEach(member =>
                    {
                        resval.Add(new ObjectProperty(member.Name, member.MemberType));
                    });
                }
            }
            else if (objectType == typeof(DataSet) || objectType.IsSubclassOf(typeof(DataSet)))
            {
                // DataSet

                if (sourceDataTable != null)
                {
                    ((DataColumnCollection)sourceDataTable.Columns).Cast<DataColumn>().ToList().ForEach(col =>
                    {
                        resval.Add(new ObjectProperty(col.ColumnName, col.DataType));
                    });
                }

                if (sourceDataTable != null)
                {
                    ((DataRelationCollection)sourceDataTable.ChildRelations).Cast<DataRelation>().ToList().ForEach(rel =>
                    {
                        resval.Add(new ObjectProperty(rel.ChildTable.TableName, typeof(List<DataRow>)));
                    });
                }
            }
            else
            {
                // Generic Object

                objectType.GetProperties().ToList().ForEach(prop =>
                {
                    resval.Add(new ObjectProperty(prop.Name, prop.PropertyType));
                });

            }

            return resval;
        }

        /// <summary>
        /// Dispatches on the kind of member descriptor. Any other kind reads as null.
        /// </summary>
        public static object GetPropertyValue(object info, object target)
        {
            if (info is XPMemberInfo member) return member.GetValue(target);
            if (info is PropertyInfo property) return property.GetValue(target);
            if (info is AutomationFieldMember field) return field.GetValue(target);
            return null;
        }

        /// <summary>
        /// Any other kind of descriptor is silently ignored, so nothing is written.
        /// </summary>
        public static void SetPropertyValue(object info, object target, object value)
        {
            if (info is XPMemberInfo member) member.SetValue(target, value);
            if (info is PropertyInfo property) property.SetValue(target, value);
            if (info is AutomationFieldMember field) field.SetValue(target, value);
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; so callers get the plain type. Unknown descriptor kinds give
        /// null.
        /// </summary>
        public static Type GetPropertyType(object info)
        {
            Type resval = null;

            if (info is XPMemberInfo member) resval = member.MemberType;
            if (info is PropertyInfo property) resval = property.PropertyType;
            if (info is AutomationFieldMember field) resval = field.Type;

            if (resval == null) { return resval; }
            if (resval.IsGenericType && resval.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                resval = Nullable.GetUnderlyingType(resval);
            }
            return resval;
        }

        /// <summary>
        /// Converts ADO.NET cell values (for example DBNull) into the requested business type.
        /// </summary>
        public static object ConvertValue(object value, Type type)
        {
            // DBNull becomes null. A null value or null type passes through, Nullable is
            // unwrapped, and a value that already has the type, or a target of object, is returned
            // as is.
            if (value == DBNull.Value) return null;
            if (value == null || type == null) return value;

            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object) || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum)
            {
                // Strings are parsed as enum names ignoring case, and numbers go through the
                // enum's underlying type. For an enum with Active = 1, both "active" and 1 give
                // Active.
                return value is string text
                    ? Enum.Parse(type, text, true)
                    : Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
            }
            if (type == typeof(Guid))
            {
                // A byte array must hold exactly 16 bytes. Any other value is parsed from its text
                // form.
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
            }
            if (type == typeof(TimeSpan) && value is string timeSpanText)
            {
                return TimeSpan.Parse(timeSpanText);
            }

            // Convert.ChangeType throws when the value cannot be converted to the target type.
            return Convert.ChangeType(value, type);
        }

        public static bool GetPropertyIsKey(object info)
        {
            // Only XPO members can report a key; CLR properties and field members always return
            // false here.
            return (info is XPMemberInfo member) && member.IsKey;
        }

        /// <summary>
        /// Datasets are dynamic data rows automatically treated as the subclasses of datarow
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsDataRowType(Type type)
        {
            // Tests for DataSet types only, so typeof(DataRow) returns false.
            return (type != null) && (type == typeof(DataSet) || type.IsSubclassOf(typeof(DataSet)));
        }

        /// <summary>
        /// Dictionaries expose selectable/filterable column records even before runtime dictionary values exist.
        /// </summary>
        public static bool IsColumnRecordType(Type type)
        {
            if (IsDataRowType(type)) return true;
            if (type != null && typeof(IDictionary).IsAssignableFrom(type)) return true;
            // The IDictionary<,> check runs only for generic types, and looks at the type itself
            // as well as its interfaces, so the IDictionary<string, object> interface type also
            // qualifies.
            if (type != null && type.IsGenericType)
            {
                Type[] candidates = type.GetInterfaces().Concat(new[] { type }).ToArray();
                return candidates.Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            }
            return false;
        }

        /// <summary>
        /// Resolves the declared business type of a selectable ApplyAt member without requiring an instance.
        /// </summary>
        public static Type GetApplyAtMemberType(Type type, string propertyName)
        {
            // Tries a public CLR property first. For BaseDBItem types it then looks for an XPO
            // member, which also finds members with no CLR property. Any exception from XPO gives
            // null.
            if (type == null || string.IsNullOrEmpty(propertyName)) return null;
            PropertyInfo property = type.GetProperty(propertyName);
            if (property != null) return property.PropertyType;
            if (!type.IsSubclassOf(typeof(BaseDBItem))) return null;
            try
            {
                XPDictionary dictionary = ((IXPDictionaryProvider)XpoDefault.DataLayer)?.Dictionary ?? XpoDefault.GetDictionary();
                return dictionary?.GetClassInfo(type)?.FindMember(propertyName)?.MemberType;
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Reads an ApplyAt member without assuming the configured value is a BaseDBItem property.
        /// </summary>
        public static object GetApplyAtValue(object source, string propertyName, out bool found)
        {
            // found tells a member whose value is null apart from a missing member; both return
            // null.
            found = false;
            if (source == null || string.IsNullOrEmpty(propertyName)) return null;
            PropertyInfo property = source.GetType().GetProperty(propertyName);
            if (property != null) { found = true; return property.GetValue(source); }
            XPMemberInfo member = (source as DevExpress.Xpo.XPBaseObject)?.ClassInfo.FindMember(propertyName);
            if (member == null) return null;
            found = true;
            return member.GetValue(source);
        }

        /// <summary>
        /// Returns the type identified by <see cref="Automation.ApplyAt"/>; for collections the item type is returned.
        /// </summary>
        public static Type GetApplyAt(Type type, string propertyName)
        {
            Type resval = null;
            if (type == null) return resval;

            if (IsDataRowType(type))
            {
                resval = type;
            }
            else if (type.IsSubclassOf(typeof(BaseDBItem)))
            {
                XPClassInfo classInfo = new Session().GetClassInfo(type);
                XPMemberInfo memberInfo = classInfo?.Members.FirstOrDefault(m => m.Name == propertyName);
                resval = memberInfo?.MemberType;
            }
            else
            {
                resval = type.GetProperty(propertyName)?.PropertyType;
            }
            return GetListItemType(resval);
        }

        /// <summary>
        /// Returns the item type of a collection type; other types are returned unchanged.
        /// </summary>
        public static Type GetListItemType(Type type)
        {
            if (type == null || type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type)) { return type; }
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericArguments().Length == 1 && typeof(IEnumerable<>).MakeGenericType(type.GetGenericArguments()[0]).IsAssignableFrom(type))
            {
                return type.GetGenericArguments()[0];
            }
            Type enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? type : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0] ?? typeof(object);
        }

        /// <summary>
        /// Starts the task without a synchronization context and waits for it, so a blocked UI thread
        /// cannot deadlock on its own continuation. Returns false when the task failed.
        /// </summary>
        /// <param name="run"></param>
        /// <returns></returns>
        private static bool RunToCompletion(Func<Task> run)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            try
            {
                // The context is cleared only while run() starts the task, so awaits inside it
                // resume on the thread pool instead of posting back to the blocked thread. It is
                // restored before blocking, so the caller's context is unchanged afterwards.
                SynchronizationContext.SetSynchronizationContext(null);
                Task task;
                try { task = run(); }
                finally { SynchronizationContext.SetSynchronizationContext(previous); }
                // GetResult rethrows the task's original exception. Any exception, including one
                // thrown synchronously by run, gives false and is not passed on.
                task.GetAwaiter().GetResult();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Actions

        /// <summary>
        /// Runs every automation for the item's type with the given placement, ordered by Index
        /// then localized name, and collects the errors. Unlike ExecuteAutomations, there is no
        /// event match, no in-flow check, and no session or Customer check. The validities of each
        /// run are read after it executes, even when the run failed.
        /// </summary>
        public static List<ErrorInfoExt> PerformAutomationValidation(BaseDBItem item = null, AutomationPlacement placement = AutomationPlacement.Validation)
        {
            List<ErrorInfoExt> resval = new List<ErrorInfoExt>();
            if (item == null) { return resval; }

            GlobalVariables.Automations.Where(s => s.SourceType?.FullName == item.GetType().FullName && s.Placement == placement).OrderBy(p => p.Index).ThenBy(p => p.LocalizedName).ToList().ForEach(automation =>
            {
                Automation run = automation.AcquireRunInstance();
                try
                {
                    // A failed run becomes a critical error; the validity failures recorded on
                    // the run become errors too.
                    if (!RunToCompletion(() => run.ExecuteSingle(item, null))) { resval.Add(new ErrorInfoExt(item, "", Framework.Localization.Messages.Automation.Automation_ValidityFailed, ErrorType.Critical)); }
                    resval.AddRange(CheckValidities(run, item));
                }
                finally
                {
                    automation.ReleaseRunInstance(run);
                }
            });
            return resval;
        }

        private static List<ErrorInfoExt> CheckValidities(AutomationUpperBase automationUpperBase, BaseDBItem item)
        {
            // Collects the automation's own validity errors first, then those of each enabled
            // action.
            List<ErrorInfoExt> resval = CheckValidities(automationUpperBase.Validities, item);
            automationUpperBase.Actions.Where(a => a.Enabled).ToList().ForEach(action => { resval.AddRange(CheckValidities(action, item)); });
            return resval;
        }

        private static List<ErrorInfoExt> CheckValidities(List<AutomationValidity> validities, BaseDBItem item)
        {
            List<ErrorInfoExt> resval = new List<ErrorInfoExt>();
            // Each recorded failure of an enabled validity becomes one error on the whole item,
            // with an empty property name. Inform and Skip failures are dropped, and an empty
            // message is replaced by the default text.
            validities.Where(v => v.Enabled).ToList().ForEach(validity =>
            {
                validity.Failures.ForEach(failure =>
                {
                    ErrorType errorType = GetErrorTypeFromFailureAction(failure.FailureAction);
                    if (errorType == ErrorType.None) return;

                    string message = String.IsNullOrEmpty(failure.Message) ? Framework.Localization.Messages.Automation.Automation_ValidityFailed : failure.Message;
                    resval.Add(new ErrorInfoExt(item, "", message, errorType));
                });
            });
            return resval;
        }

        private static ErrorType GetErrorTypeFromFailureAction(AutomationValidityFailureAction action)
        {
            // Inform, Skip and any unlisted action give None, and CheckValidities drops those
            // failures; only Stop and Warn produce errors.
            switch (action)
            {
                case AutomationValidityFailureAction.Inform:
                    return ErrorType.None;
                case AutomationValidityFailureAction.Skip:
                    return ErrorType.None;
                case AutomationValidityFailureAction.Stop:
                    return ErrorType.Critical; // Skips when automations runs at save, but stops at validation
                case AutomationValidityFailureAction.Warn:
                    return ErrorType.Warning;
                default:
                    return ErrorType.None;
            }
        }

        public static NotificationType GetNotificationTypeFromErrorType(ErrorType errorType)
        {
            // Information keeps its own notification type, while Default and unlisted values give
            // None.
            switch (errorType)
            {
                case ErrorType.Critical:
                    return NotificationType.Error;
                case ErrorType.Default:
                    return NotificationType.None;
                case ErrorType.Information:
                    return NotificationType.Information;
                case ErrorType.None:
                    return NotificationType.None;
                case ErrorType.Warning:
                    return NotificationType.Warning;
                default:
                    return NotificationType.None;
            }
        }

        public static ValidationResult GetValidationResultErrorType(ErrorType errorType)
        {
            // Unlike the notification mapping, Information gives None here; only Critical and
            // Warning produce a validation result.
            switch (errorType)
            {
                case ErrorType.Critical:
                    return ValidationResult.Critical;
                case ErrorType.Default:
                    return ValidationResult.None;
                case ErrorType.Information:
                    return ValidationResult.None;
                case ErrorType.None:
                    return ValidationResult.None;
                case ErrorType.Warning:
                    return ValidationResult.Warning;
                default:
                    return ValidationResult.None;
            }
        }
        #endregion
    }
}
