/*
 * Configures script editors for automations, both C# scripts and SQL templates. For C# scripts it
 * supplies global data names, each variable's script code and the reference hooks, and, given an
 * item, two typed parameters plus a test-run provider. Each test run builds a throwaway source
 * object, which gets its own transactional session when the type is a database item. It then fills
 * the enabled variables and returns the source and automation as the script's parameters. The
 * session from a test run is rolled back and disposed before the next run and when the editor is
 * disposed.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using Framework.Automations;
using Framework.Entities;
using Framework.SqlFilters;
using Framework.SqlParsing.Models;
using Framework.SqlParsing.Utils;
using Framework.Win.Controls.Dialog;
using Framework.Win.Controls.Editor.ScriptEditor;
using Framework.XPO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Framework.Win.Controls.Edit.Automations
{
	internal static class AutomationScriptEditorHelper
	{
		public static List<string> GetGlobalDataNames()
		{
			return GlobalVariables.GetKeyValuePairs().Select(kvp => kvp.Key).ToList();
		}

		public static void SetupScriptEditor(ScriptEditor editor, IEnumerable<AutomationVariable> variables, AutomationBase item = null)
		{
			if (editor == null) return;
			ScriptEditorConnections.UseCompanyDatabase(editor);
			editor.CurrentGlobalData = GetGlobalDataNames();
			(variables ?? Enumerable.Empty<AutomationVariable>()).ToList().ForEach(variable => editor.Variables[variable.Name] = variable.GetScriptCode());
			editor.ReferencesProvider = AutomationHelper.GetCustomScriptReferences;
			editor.ScriptPreprocessor = AutomationHelper.PrepareCustomScriptReferences;
			if (item != null) SetupScriptParameters(editor, item);
		}

		private static void SetupScriptParameters(ScriptEditor editor, AutomationBase item)
		{
			editor.ScriptParameters = new List<ScriptParameterDefinition>
			{
				new ScriptParameterDefinition("source", GetScriptSourceType(item) ?? typeof(object), 0, "parameters[0]: the source object"),
				new ScriptParameterDefinition("automation", typeof(Automation), 1, "parameters[1]: the whole automation")
			};
			// Shared by the provider and the Disposed handler below, so the cleanup can reach
			// whichever session the latest test run opened.
			DBItemSession testSession = null;
			void disposeTestSession()
			{
				var session = testSession;
				// The field is cleared before rollback, so a repeated call finds null and returns,
				// and failures during rollback or dispose are ignored.
				testSession = null;
				if (session == null) return;
				try
				{
					if (session.InTransaction) session.RollbackTransaction();
					session.Dispose();
				}
				catch (Exception) { }
			}
			editor.TestParametersProvider = () =>
			{
				// Releasing the previous session first keeps at most one test session open per
				// configured editor.
				disposeTestSession();
				// The source type is resolved again on each run rather than at setup, so it
				// follows the item's current state.
				var source = CreateTestSource(GetScriptSourceType(item), out testSession);
				var automation = item.GetAutomation();
				PrepareTestVariables(editor, item, source);
				return new[] { source, automation };
			};
			editor.Disposed -= (s, e) => disposeTestSession();
			editor.Disposed += (s, e) => disposeTestSession();
		}

		private static void PrepareTestVariables(ScriptEditor editor, AutomationBase item, object source)
		{
			var testVariables = item.GetVariables().Where(v => v != null && v.Enabled).ToList();
			if (!testVariables.Any()) return;
			var scriptText = editor.ScriptText ?? string.Empty;
			var userParameterVariables = testVariables.Where(v => v.Type == AutomationInputType.UserParameter).ToList();
			if (userParameterVariables.Any())
			{
				var userParameters = userParameterVariables.Select(v => v.GetUserParameter()).ToList();
				// Short-circuits so the dialog only appears when the script mentions a
				// user-parameter variable and at least one parameter is visible; otherwise asked
				// is false and defaults apply.
				var asked = userParameterVariables.Any(v => UsesVariable(scriptText, v)) && userParameters.Any(p => p.Visible) && AskTestUserParameters(editor, userParameters);
				SetUserParameterValues(userParameterVariables, userParameters, asked);
			}
			// API variables are never filled here; the others take their values from the test
			// source, and any failure leaves the value null.
			testVariables.Where(v => v.Type != AutomationInputType.UserParameter && v.Type != AutomationInputType.API).ToList()
				.ForEach(variable =>
				{
					try { variable.SetValue(source, null); }
					catch (Exception) { variable.Value = null; }
				});
		}

		private static bool UsesVariable(string scriptText, AutomationVariable variable)
		{
			// Matches either the variable's Guid text, ignoring case, or its name as a whole word:
			// a variable named Qty matches "Qty + 1" but not "QtyTotal".
			return scriptText.IndexOf(variable.Guid.ToString(), StringComparison.OrdinalIgnoreCase) >= 0 || !string.IsNullOrEmpty(variable.Name) && Regex.IsMatch(scriptText, "\\b" + Regex.Escape(variable.Name) + "\\b");
		}

		private static bool AskTestUserParameters(ScriptEditor editor, List<UserParameter> userParameters)
		{
			using (var xuc = new xucUserParameters { Width = 420, Height = 460 })
			{
				xuc.InitializeUserParameters(userParameters, false);
				// Lets the control's own fill action close the dialog with OK once its parameters
				// validate.
				xuc.DoOnFillData += (forceItems, includeActiveFilters, showWaitForm) =>
				{
					var form = xuc.FindForm();
					if (form != null && xuc.ValidateParameters()) form.DialogResult = DialogResult.OK;
				};
				// Reshows the dialog until the input validates, or returns false as soon as the
				// user leaves it without OK.
				while (true)
				{
					if (XtraDialog.Show(editor.FindForm() ?? (IWin32Window)editor, xuc,
						AutomationUIStrings.TestRun_UserParameters, MessageBoxButtons.OKCancel) != DialogResult.OK)
						return false;
					if (xuc.ValidateParameters()) break;
				}
				var values = xuc.GetUserParameterValues() ?? new Dictionary<string, object>();
				var operators = xuc.GetUserParameterOperators();
				userParameters.ForEach(parameter =>
				{
					if (values.TryGetValue(parameter.Name, out var value)) parameter.RuntimeValue = value;
					// The key with the "_Clone" suffix carries the upper bound of a range
					// parameter.
					if (values.TryGetValue(parameter.Name + "_Clone", out var valueTo)) parameter.RuntimeValueTo = valueTo;
					if (operators != null && operators.TryGetValue(parameter.Name, out var conditional)) parameter.RuntimeOperator = conditional;
				});
				return true;
			}
		}

		private static void SetUserParameterValues(List<AutomationVariable> variables, List<UserParameter> userParameters, bool asked)
		{
			variables.ForEach(variable =>
			{
				var userParameter = userParameters.FirstOrDefault(p => p.Name == variable.Name);
				if (userParameter == null) return;
				object value = null;
				object valueTo = null;
				if (asked)
				{
					value = userParameter.RuntimeValue;
					// A single-element collection is unwrapped: a list holding only "A" becomes
					// "A", while two elements stay a collection and a string is never split.
					if (value is IEnumerable collection && !(value is string) && collection.Cast<object>().Count() == 1)
						value = collection.Cast<object>().FirstOrDefault();
					valueTo = userParameter.RuntimeValueTo;
				}
				// When not asked, or for hidden parameters, the defaults fill whichever bound is
				// still null.
				if (!asked || !userParameter.Visible)
				{
					if (value == null) value = userParameter.ActualDefaultValueFrom;
					if (valueTo == null) valueTo = userParameter.ActualDefaultValueTo;
				}
				variable.Value = value;
				variable.ValueTo = valueTo;
				// Falls back to the variable's default operator when the runtime operator has no
				// mapping.
				variable.SelectedOperator = AutomationVariable.FromLegacyOperator(userParameter.RuntimeOperator) ?? variable.DefaultOperator;
			});
		}

		private static Type GetScriptSourceType(AutomationBase item)
		{
			// An upper-base item is its own typed action; any other item uses its parent.
			var typedAction = item as AutomationUpperBase ?? item?.Parent;
			var automation = item?.GetAutomation();
			// With no separate typed action, the automation's source type is used, or a dictionary
			// when its records are aggregated.
			if (typedAction == null || typedAction == automation)
				return automation?.RecordsAreAggregated == true ? typeof(Dictionary<string, object>) : automation?.SourceType;
			// An action whose record table is the aggregation table also gets dictionary-shaped
			// source data.
			return (typedAction as AutomationAction)?.GetRecordDataTable()?.TableName == AutomationHelper.AggregationTableName
				? typeof(Dictionary<string, object>)
				: typedAction.SourceType;
		}

		private static object CreateTestSource(Type sourceType, out DBItemSession session)
		{
			session = null;
			// No test source is built for an unknown or plain object type, so the script receives
			// null.
			if (sourceType == null || sourceType == typeof(object)) return null;
			try
			{
				if (sourceType == typeof(Dictionary<string, object>))
					return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
				if (sourceType.IsSubclassOf(typeof(BaseDBItem)))
				{
					session = new DBItemSession();
					// The transaction is opened here so the rollback in disposeTestSession
					// discards anything the test script saved.
					session.BeginTransaction();
					return Activator.CreateInstance(session.GetClassInfo(sourceType).ClassType, session);
				}
				// Types that cannot be built without arguments yield null, as does any exception
				// during construction.
				if (sourceType.IsAbstract || sourceType.IsInterface || sourceType.GetConstructor(Type.EmptyTypes) == null)
					return null;
				return Activator.CreateInstance(sourceType);
			}
			catch (Exception) { return null; }
		}

		public static void SetupSqlEditor(ScriptEditor editor, IEnumerable<AutomationVariable> variables)
		{
			if (editor == null) return;
			var list = (variables ?? Enumerable.Empty<AutomationVariable>()).Where(v => !string.IsNullOrEmpty(v?.Name)).ToList();
			ScriptEditorConnections.UseCompanyDatabase(editor);
			editor.UseSqlTemplateSyntax = true;
			editor.CurrentGlobalData = GetGlobalDataNames();
			// Grouping removes duplicate names; the values stay empty because SQL mode inserts
			// variables through the template shortcuts instead.
			editor.Variables = list.GroupBy(v => v.Name).ToDictionary(g => g.Key, _ => string.Empty);
			editor.TemplateShortcuts = list.Select(variable =>
			{
				var kind = AutomationHelper.GetSqlTemplateDataType(variable);
				// Every shortcut starts with EQUAL and offers only the operators compatible with
				// the variable's data kind and select flag.
				var shortcut = TemplateShortcutBuilder.ForParameter(variable.Name, kind, variable.IsSelect, true,
					ConditionalOperator.EQUAL, AutomationVariable.GetCompatibleOperators(kind, variable.IsSelect), null);
				return ToScriptShortcut(shortcut);
			}).ToList();
		}

		private static ScriptTemplateShortcut ToScriptShortcut(TemplateShortcut shortcut)
		{
			var result = new ScriptTemplateShortcut
			{
				Caption = shortcut.Caption,
				Text = shortcut.Kind == TemplateShortcutKind.Group ? string.Empty : SqlTemplateSyntax.Format(shortcut),
				BeginGroup = shortcut.BeginGroup
			};
			shortcut.Items.ForEach(child => result.Items.Add(ToScriptShortcut(child)));
			return result;
		}
	}
}
