/*
 * Decorates DevExpress editors with localised help. It adds required-field asterisks to layout
 * captions, tooltips and empty-value prompts to layout items, and super tooltips to bar items. All
 * texts come from AutomationUIStrings, whose Get returns null instead of throwing, so a missing
 * resource leaves a control unchanged. Resource keys are built as prefix, underscore and the
 * control's Name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace Framework.Win.Controls.Edit.Automations {
    /// <summary>
    /// Tooltip/ placeholder decoration for the automation editors, driven by the
    /// localisable resources (<c>&lt;prefix&gt;_&lt;itemName&gt;</c>,
    /// <c>&lt;...&gt;_Prompt</c> for the prompt,
    /// <c>&lt;prefix&gt;_&lt;barItemName&gt;</c>).
    /// Nothing changes when a resource is missing.
    /// </summary>
    internal static class AutomationUIHelp {
        /// <summary>
        /// This is DevExpress caption markup. It renders only when AllowHtmlStringInCaption is set,
        /// which MarkRequired does before using it.
        /// </summary>
        private const string RequiredMarker = "<color=232,17,35>*</color>";
        /// <summary>
        /// Gives a red asterisk to every labelled control that must be filled in.
        /// </summary>
        public static void MarkRequired(params LayoutControlItem[] items) {
            foreach (LayoutControlItem item in items) {
                // Captions that already contain the marker are skipped, so calling this again on
                // the same items does not add a second asterisk.
                if (item == null || string.IsNullOrEmpty(item.Text) || item.Text.Contains(RequiredMarker))
                    continue;
                string text = item.Text.TrimEnd();
                // The trailing colon is moved behind the marker. "Name :" becomes "Name" + " " +
                // marker + ":", while "Name" becomes "Name" + " " + marker.
                bool suffix = text.EndsWith(":");
                if (suffix)
                    text = text.Substring(0, text.Length - 1).TrimEnd();
                item.AllowHtmlStringInCaption = true;
                item.Text = text + " " + RequiredMarker + (suffix ? ":" : string.Empty);
            }
        }
        public static void ApplyLayoutHelp(LayoutControl layoutControl, string prefix) {
            if (layoutControl == null)
                return;
            foreach (LayoutControlItem item in layoutControl.Items.OfType<LayoutControlItem>()) {
                if (string.IsNullOrEmpty(item.Name))
                    continue;
                // With prefix "Variable" and an item named "Path", the keys are "Variable_Path"
                // and "Variable_Path_Prompt".
                string help = AutomationUIStrings.Get(prefix + "_" + item.Name);
                if (!string.IsNullOrEmpty(help)) {
                    item.OptionsToolTip.ToolTip = help;
                    BaseEdit edit = item.Control as BaseEdit;
                    // An editor tooltip that is already set is kept. The layout item's tooltip is
                    // overwritten either way.
                    if (edit != null && string.IsNullOrEmpty(edit.ToolTip))
                        edit.ToolTip = help;
                }
                string prompt = AutomationUIStrings.Get(prefix + "_" + item.Name + "_Prompt");
                if (!string.IsNullOrEmpty(prompt)) {
                    TextEdit edit = item.Control as TextEdit;
                    if (edit != null) {
                        edit.Properties.NullValuePrompt = prompt;
                        // Without this the prompt would appear only for a null value, not for an
                        // empty string.
                        edit.Properties.NullValuePromptShowForEmptyValue = true;
                    }
                }
            }
        }
        public static void ApplyBarHelp(string prefix, params BarItem[] items) {
            foreach (BarItem item in items) {
                if (item == null || string.IsNullOrEmpty(item.Name))
                    continue;
                string help = AutomationUIStrings.Get(prefix + "_" + item.Name);
                if (string.IsNullOrEmpty(help))
                    continue;
                // A new tooltip is built on each call, replacing any earlier SuperTip. Items
                // without a resource text keep theirs.
                SuperToolTip superTip = new SuperToolTip();
                if (!string.IsNullOrEmpty(item.Caption))
                    superTip.Items.AddTitle(item.Caption.Replace("&&", "&"));
                superTip.Items.Add(help);
                item.SuperTip = superTip;
            }
        }
    }
    /// <summary>
    /// Thin accessor over the <c>AutomationUIStrings</c> resources.
    /// <see cref="Get"/> never throws – a missing resource returns null so
    /// the user interface keeps working with its default texts.
    /// </summary>
    internal static class AutomationUIStrings {
        private static ResourceManager _resourceManager;
        internal static ResourceManager ResourceManager {
            get {
                // The manager is created on first use. It looks for the resource set named after
                // this class's full name in this class's assembly.
                return _resourceManager ?? (_resourceManager = new ResourceManager(typeof(AutomationUIStrings).FullName, typeof(AutomationUIStrings).Assembly));
            }
        }
        internal static string Get(string key) {
            try {
                // The culture is read on every call. GetString gives null for an unknown key, and
                // the catch covers a missing resource set, so callers only ever need to check for
                // null.
                return ResourceManager.GetString(key, CultureInfo.CurrentUICulture);
            } catch (MissingManifestResourceException) {
                return null;
            }
        }

        #region Common texts -----------------------------------------------------
        /// <summary>
        /// Like the properties below, this returns null when the text is missing. Only
        /// TestRun_UserParameters has a built-in fallback.
        /// </summary>
        internal static string Tree_ConfirmClearValueAssignments {
            get { return Get("Tree_ConfirmClearValueAssignments"); }
        }
        internal static string Tree_ConfirmDeleteUsedItem {
            get { return Get("Tree_ConfirmDeleteUsedItem"); }
        }
        internal static string Tree_UsedAsEventVariable {
            get { return Get("Tree_UsedAsEventVariable"); }
        }
        internal static string Form_SavedAt {
            get { return Get("Form_SavedAt"); }
        }
        internal static string Form_NotSaved {
            get { return Get("Form_NotSaved"); }
        }
        internal static string Variable_FileOutsideSettingsFolder {
            get { return Get("Variable_FileOutsideSettingsFolder"); }
        }
        internal static string Variable_DuplicateName {
            get { return Get("Variable_DuplicateName"); }
        }
        internal static string Variable_UserInputNotAsked {
            get { return Get("Variable_UserInputNotAsked"); }
        }
        internal static string Automation_SelfCall {
            get { return Get("Automation_SelfCall"); }
        }
        internal static string Action_SelfCall {
            get { return Get("Action_SelfCall"); }
        }
        internal static string Automation_AggregationSourceNotFound {
            get { return Get("Automation_AggregationSourceNotFound"); }
        }
        internal static string Automation_EventVariableNotFound {
            get { return Get("Automation_EventVariableNotFound"); }
        }
        internal static string ValueAssignment_SelectNotAvailable {
            get { return Get("ValueAssignment_SelectNotAvailable"); }
        }
        internal static string Action_ResultCreate_On {
            get { return Get("Action_ResultCreate_On"); }
        }
        internal static string Action_ResultCreate_Off {
            get { return Get("Action_ResultCreate_Off"); }
        }
        internal static string TestRun_UserParameters {
            // The English default keeps the caption non-empty when the resource is absent.
            get { return Get("TestRun_UserParameters") ?? "Test run: user parameters"; }
        }
        #endregion
    }
}
