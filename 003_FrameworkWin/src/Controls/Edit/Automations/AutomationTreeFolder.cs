/*
 * Pairs an automation owner with a folder kind and supplies the folder's title, its children and a
 * type test. Title looks up the localised text "Tree_Folder" plus the kind's name and falls back
 * to the enum name when the resource is missing. GetItems chooses the owner's collection that
 * matches the kind and returns it sorted by Index. Accepts applies the same kind-to-type mapping
 * to a single object.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Automations;

namespace Framework.Win.Controls.Edit.Automations {
    internal class AutomationTreeFolder {
        #region Constructors -----------------------------------------------------
        public AutomationTreeFolder(AutomationUpperBase owner, AutomationTreeFolderKind kind) {
            Owner = owner;
            Kind = kind;
        }
        #endregion

        #region Properties & Indexers --------------------------------------------
        public AutomationUpperBase Owner { get; }
        public AutomationTreeFolderKind Kind { get; }
        public string Title {
            get {
                // For example, kind Variables looks up "Tree_FolderVariables". Get returns null
                // when the key or the resource set is missing, which triggers the fallback below.
                string title = AutomationUIStrings.Get($"Tree_Folder{Kind}");
                return title ?? Kind.ToString();
            }
        }
        #endregion

        #region Methods ----------------------------------------------------------
        /// <summary>
        /// The children of this folder, ordered by their index.
        /// </summary>
        public IEnumerable<AutomationBase> GetItems() {
            IEnumerable<AutomationBase> items;
            switch (Kind) {
                case AutomationTreeFolderKind.Variables:
                    items = Owner.Variables;
                    break;
                case AutomationTreeFolderKind.Validities:
                    items = Owner.Validities;
                    break;
                default:
                    // Any kind other than Variables and Validities ends up here. Only an
                    // AutomationAction whose type is ValueAssignment supplies items, and the cast
                    // runs only after the as-check has matched. Every other owner gives an empty
                    // folder.
                    items = (Owner as AutomationAction)?.AutomationActionType == AutomationActionType.ValueAssignment
                        ? ((AutomationAction)Owner).ValueAssignments
                        : Enumerable.Empty<AutomationBase>();
                    break;
            }
            // ToList builds a new sorted list, so callers get a snapshot rather than a lazy query
            // that re-sorts the owner's collection each time it is enumerated.
            return items.OrderBy(i => i.Index).ToList();
        }
        /// <summary>
        /// True when the item belongs to this folder's population.
        /// </summary>
        public bool Accepts(object item) {
            switch (Kind) {
                case AutomationTreeFolderKind.Variables:
                    return item is AutomationVariable;
                case AutomationTreeFolderKind.Validities:
                    return item is AutomationValidity;
                default:
                    // This matches the default branch of GetItems, but it accepts value
                    // assignments whatever the owner's action type is.
                    return item is AutomationValueAssignment;
            }
        }
        #endregion
    }
}
