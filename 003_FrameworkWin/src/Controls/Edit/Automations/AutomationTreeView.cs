/*
 * Hosts a DevExpress TreeList in virtual mode that shows one Automation and lets the user edit it:
 * add, delete, reorder, copy and paste, enable or disable, and drag variables, validities, actions
 * and value assignments. tlPreview_VirtualTreeGetChildNodes builds the nodes on demand and puts
 * cached AutomationTreeFolder nodes ahead of each Automation's or action's child actions. Edits
 * change the model collections first, then call RefreshTreeData to rebuild while keeping expansion
 * and focus; moves and deletes also renumber with NormalizeIndexes and refresh again.
 * Item_PropertyChanged repaints nodes when model items change, and RefreshBindings re-reads the
 * Enabled bindings on the commands.
 */
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using DevExpress.LookAndFeel;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.Utils.Svg;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Framework.Automations;
using Framework.Localization;
using Framework.Win;
using Framework.Win.Forms;
using Framework.XPO;
using System.Linq;
using Messages = Framework.Localization.Messages;

namespace Framework.Win.Controls.Edit.Automations
{
    /// <summary>
    /// Setting the Automation property loads the tree and hooks Item_PropertyChanged on every item.
    /// DetachAutomation removes those handlers again, and the hosting code has to call it, because
    /// the control never detaches them on its own.
    /// </summary>
    public class AutomationTreeView : UserControl
    {
        /// <summary>
        /// Backing field for Automation. Assign through the property, because the setter is what
        /// reloads the tree.
        /// </summary>
        Automation _automation;
        /// <summary>
        /// The item moved by the last accepted drop. Behavior_EndDragDrop focuses it again after
        /// the renumbering refreshes. A rejected drop leaves the earlier value in place.
        /// </summary>
        AutomationBase _lastDragAndDropSource;
        PopupMenu _contextMenu;
        BarButtonItem _bbiCopy, _bbiPaste, _bbiPasteAsChild;
        BarCheckItem _bciEnabled;
        /// <summary>
        /// One folder object per owner and kind. The virtual tree asks for children again on every
        /// refresh, and FocusItem, LoadState and ExpandVariables find rows by reference. They only
        /// work if the same folder instance comes back each time. LoadTreeData clears the cache
        /// when a new automation is loaded.
        /// </summary>
        readonly Dictionary<(AutomationUpperBase Owner, AutomationTreeFolderKind Kind), AutomationTreeFolder> _folders = new();
        /// <summary>
        /// True while RefreshTreeData rebuilds the nodes. tlPreview_FocusedNodeChanged then ignores
        /// the temporary focus changes, and RefreshTreeData raises FocusedNodeChanged at most once
        /// when it finishes.
        /// </summary>
        bool _suppressFocusChanged;

        /// <summary>
        /// Raised for real focus changes in the tree. RefreshTreeData also raises it with a null
        /// old node when a rebuild leaves focus on a different item.
        /// </summary>
        public event EventHandler<FocusedNodeChangedEventArgs> FocusedNodeChanged;

        /// <summary>
        /// InitializeComponent must run first because it creates the bar items. InitializeBindings
        /// and InitializeHelpAndShortcuts then use those items. Dynamic loading is turned off so
        /// every node exists even while collapsed. The searches over NodesIterator.All used
        /// throughout the control depend on that to find items in collapsed branches.
        /// </summary>
        public AutomationTreeView()
        {
            InitializeComponent();
            InitializeBindings();
            InitializeHelpAndShortcuts();
            tlPreview.EnableDynamicLoading = false;
            repositoryItemHypertextLabel1.OpenHyperlink += RepositoryItemHypertextLabel1_OpenHyperlink;
            behaviorManager.Attach<DragDropBehavior>(tlPreview, behavior =>
            {
                behavior.BeginDragDrop += Behavior_BeginDragDrop;
                behavior.DragDrop += Behavior_DragDrop;
                behavior.DragOver += Behavior_DragOver;
                behavior.EndDragDrop += Behavior_EndDragDrop;
            });
        }
        /// <summary>
        /// Only rejects: it applies the same rules as the drop, so the no-drop cursor appears
        /// exactly where Behavior_DragDrop would refuse. When the position is valid, the behavior's
        /// own feedback is left alone.
        /// </summary>
        void Behavior_DragOver(object sender, DragOverEventArgs e)
        {
            if (e.Data is not List<TreeListNode> nodes)
                return;

            TreeListNode sourceNode = nodes.FirstOrDefault();
            // The drag location is in screen coordinates, so it is converted to the tree's client
            // coordinates first. Over empty space there is no node, and IsValidDragDropTarget
            // rejects a null target.
            TreeListNode targetNode = tlPreview.CalcHitInfo(tlPreview.PointToClient(e.Location))?.Node;
            if (!IsValidDragDropTarget(sourceNode, targetNode, GetInsertType(e)))
            {
                e.Cursor = Cursors.No;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Splits the row under the cursor into thirds: the top third means Before, the bottom
        /// third After, and the middle AsChild. Example: Top 100 and Height 30 give topPart 110 and
        /// bottomPart 120, so Y 105 is Before, 115 is AsChild and 125 is After. With no row under
        /// the cursor it returns None.
        /// </summary>
        InsertType GetInsertType(DragOverEventArgs e)
        {
            InsertType insertType = InsertType.None;
            var point = tlPreview.PointToClient(e.Location);
            var hitInfo = tlPreview.CalcHitInfo(point);
            if (hitInfo?.Node == null) return insertType;

            Rectangle rect = hitInfo.Bounds;
            int topPart = rect.Top + (rect.Height / 3);
            int bottomPart = rect.Bottom - (rect.Height / 3);
            insertType = point.Y < topPart ? InsertType.Before
                : point.Y > bottomPart ? InsertType.After
                : InsertType.AsChild;
            return insertType;
        }
        void Behavior_EndDragDrop(object sender, EndDragDropEventArgs e)
        {
            // The first refresh makes the nodes match the changed collections. NormalizeIndexes
            // then renumbers by tree order, and the second refresh shows the new numbers. The
            // moved item is focused last, after its node has been rebuilt.
            RefreshTreeData();
            NormalizeIndexes();
            RefreshTreeData();
            FocusItem(_lastDragAndDropSource);
        }
        void Behavior_BeginDragDrop(object sender, BeginDragDropEventArgs e)
        {
            if (e.Data is not List<TreeListNode> nodes) return;
            if (nodes.Count == 0) return;

            // Only the first dragged node counts. A drag is cancelled for non-item rows such as
            // folders, for the root Automation, and for items whose Index is null, because those
            // cannot be renumbered.
            var item = tlPreview.GetRow(nodes.FirstOrDefault().Id) as AutomationBase;
            if (item == null || item is Automation || item.Index == null)
                e.Cancel = true;
        }
        void Behavior_DragDrop(object sender, DragDropEventArgs e)
        {
            // Handled stays set on every path, so a rejected drop does nothing and a completed
            // move is not repeated by the behavior's own drop.
            e.Handled = true;
            if (e.Data is not List<TreeListNode> nodes) return;

            // Source dragged items
            TreeListNode sourceNode = nodes.FirstOrDefault();

            // The drop is checked again here against e.InsertType, the behavior's own drop
            // position. The mouse may have moved after the last DragOver.
            TreeListNode targetNode = tlPreview.CalcHitInfo(tlPreview.PointToClient(e.Location))?.Node;
            if (!IsValidDragDropTarget(sourceNode, targetNode, e.InsertType))
                return;

            var sourceItem = tlPreview.GetRow(sourceNode.Id) as AutomationBase;

            // Target items to drop into or follow
            var (resolved, resolvedInsertType) = ResolveDropTarget(tlPreview.GetRow(targetNode.Id), e.InsertType);
            var targetItem = resolved as AutomationBase;

            // Handle automations
            Automation auto = targetItem as Automation;
            // Target is the root Automation. Validation allows only AsChild here and never allows
            // value assignments, so three source kinds are enough.
            switch (auto)
            {
                case not null:
                {
                    switch (sourceItem)
                    {
                        case AutomationAction action:
                            DragDropActionToUpperBase(action, auto, resolvedInsertType);
                            break;
                        case AutomationVariable variable:
                            DragDropVariableToUpperBase(variable, auto, resolvedInsertType);
                            break;
                        case AutomationValidity validity:
                            DragDropValidityToUpperBase(validity, auto, resolvedInsertType);
                            break;
                    }

                    break;
                }
            }

            // Handle actions
            AutomationAction automationAction = targetItem as AutomationAction;
            // Target is an action. Every source kind can move relative to it or into it. Value
            // assignments reach this branch only as children of ValueAssignment-type actions.
            switch (automationAction)
            {
                case not null:
                {
                    switch (sourceItem)
                    {
                        case AutomationAction action:
                            DragDropActionToUpperBase(action, automationAction, resolvedInsertType);
                            break;
                        case AutomationVariable variable:
                            DragDropVariableToUpperBase(variable, automationAction, resolvedInsertType);
                            break;
                        case AutomationValidity validity:
                            DragDropValidityToUpperBase(validity, automationAction, resolvedInsertType);
                            break;
                        case AutomationValueAssignment valueAssignment:
                            DragDropValueAssignmentToUpperBase(valueAssignment, automationAction, resolvedInsertType);
                            break;
                    }

                    break;
                }
                default:
                {
                    // A variable, validity or value assignment target only takes a sibling of the
                    // same kind. Validation lets Before and After through for these, never
                    // AsChild.
                    switch (targetItem)
                    {
                        case AutomationVariable variable:
                        {
                            if (sourceItem is AutomationVariable item)
                                DragDropVariableToVariable(item, variable, resolvedInsertType);
                            break;
                        }
                        case AutomationValidity validity:
                        {
                            if (sourceItem is AutomationValidity item)
                                DragDropValidityToValidity(item, validity, resolvedInsertType);
                            break;
                        }
                        case AutomationValueAssignment valueAssignment:
                        {
                            if (sourceItem is AutomationValueAssignment item)
                                DragDropValueAssignmentToValueAssignment(item, valueAssignment, resolvedInsertType);
                            break;
                        }
                    }

                    break;
                }
            }

            // Saved for the refocus in Behavior_EndDragDrop, which runs after this handler.
            _lastDragAndDropSource = sourceItem;
        }

        /// <summary>
        /// The action leaves its current parent before it is reinserted. Before and After place it
        /// among the target's siblings, at the target's Index or at Index + 1, for example Index 3
        /// gives position 4 for After. AsChild adds it to the target's own Actions with a null
        /// index. The target's Parent is used only for Before and After, which validation allows
        /// only when the target is an action.
        /// </summary>
        void DragDropActionToUpperBase(AutomationAction sourceAutomationAction, AutomationUpperBase targetAutomationUpperBase,
            InsertType insertType)
        {
            sourceAutomationAction.Parent.Actions.Remove(sourceAutomationAction);
            AutomationUpperBase parentAutomationUpperBase = targetAutomationUpperBase.Parent;
            switch (insertType)
            {
                case InsertType.After:
                    parentAutomationUpperBase.Actions.AddIndexed(sourceAutomationAction, targetAutomationUpperBase.Index + 1, parentAutomationUpperBase);
                    break;
                case InsertType.AsChild:
                    targetAutomationUpperBase.Actions.AddIndexed(sourceAutomationAction, null, targetAutomationUpperBase);
                    break;
                case InsertType.Before:
                    parentAutomationUpperBase.Actions.AddIndexed(sourceAutomationAction, targetAutomationUpperBase.Index, parentAutomationUpperBase);
                    break;
            }
        }
        /// <summary>
        /// Only AsChild inserts. Validation accepts a variable dropped on an Automation or an
        /// action only as a child, so the source is added with a null index to the target's
        /// Variables.
        /// </summary>
        void DragDropVariableToUpperBase(AutomationVariable sourceAutomationVariable,
            AutomationUpperBase targetAutomationUpperBase, InsertType insertType)
        {
            sourceAutomationVariable.Parent.Variables.Remove(sourceAutomationVariable);
            switch (insertType)
            {
                case InsertType.AsChild:
                    targetAutomationUpperBase.Variables.AddIndexed(sourceAutomationVariable, null,
                        targetAutomationUpperBase);
                    break;
            }
        }
        /// <summary>
        /// Parent is typed as AutomationUpperBase, so it is cast to reach ValueAssignments. If the
        /// parent is not an action, the removal is skipped.
        /// </summary>
        void DragDropValueAssignmentToUpperBase(AutomationValueAssignment sourceValueAssignment,
            AutomationAction targetAutomationAction, InsertType insertType)
        {
            (sourceValueAssignment.Parent as AutomationAction)?.ValueAssignments.Remove(sourceValueAssignment);
            switch (insertType)
            {
                case InsertType.AsChild:
                    targetAutomationAction.ValueAssignments.AddIndexed(sourceValueAssignment, null, targetAutomationAction);
                    break;
            }
        }
        /// <summary>
        /// Works like DragDropVariableToUpperBase for validities: only AsChild inserts, with a null
        /// index.
        /// </summary>
        void DragDropValidityToUpperBase(AutomationValidity sourceAutomationValidity,
            AutomationUpperBase targetAutomationUpperBase, InsertType insertType)
        {
            sourceAutomationValidity.Parent.Validities.Remove(sourceAutomationValidity);
            switch (insertType)
            {
                case InsertType.AsChild:
                    targetAutomationUpperBase.Validities.AddIndexed(sourceAutomationValidity, null,
                        targetAutomationUpperBase);
                    break;
            }
        }
        /// <summary>
        /// Reorders among the target's siblings, including a move between different parents. Before
        /// takes the target's Index and After takes Index + 1. AsChild is not handled because
        /// validation never allows it between two variables.
        /// </summary>
        void DragDropVariableToVariable(AutomationVariable sourceAutomationVariable,
            AutomationVariable targetAutomationVariable, InsertType insertType)
        {
            sourceAutomationVariable.Parent.Variables.Remove(sourceAutomationVariable);
            AutomationUpperBase parentAutomationUpperBase = targetAutomationVariable.Parent;
            switch (insertType)
            {
                case InsertType.After:
                    parentAutomationUpperBase.Variables.AddIndexed(sourceAutomationVariable, targetAutomationVariable.Index + 1, parentAutomationUpperBase);
                    break;
                case InsertType.Before:
                    parentAutomationUpperBase.Variables.AddIndexed(sourceAutomationVariable, targetAutomationVariable.Index, parentAutomationUpperBase);
                    break;
            }
        }
        /// <summary>
        /// The value-assignment version of DragDropVariableToVariable. The ?. calls skip both the
        /// removal and the insertion when a parent is not an action.
        /// </summary>
        void DragDropValueAssignmentToValueAssignment(AutomationValueAssignment sourceValueAssignment, 
            AutomationValueAssignment targetValueAssignment, InsertType insertType)
        {
            (sourceValueAssignment.Parent as AutomationAction)?.ValueAssignments.Remove(sourceValueAssignment);
            AutomationAction parentAutomation = targetValueAssignment.Parent as AutomationAction;
            switch (insertType)
            {
                case InsertType.After:
                    parentAutomation?.ValueAssignments.AddIndexed(sourceValueAssignment, targetValueAssignment.Index + 1, parentAutomation);
                    break;
                case InsertType.Before:
                    parentAutomation?.ValueAssignments.AddIndexed(sourceValueAssignment, targetValueAssignment.Index, parentAutomation);
                    break;
            }
        }
        /// <summary>
        /// The validity version of DragDropVariableToVariable. It handles Before and After only.
        /// </summary>
        void DragDropValidityToValidity(AutomationValidity sourceAutomationValidity, AutomationValidity targetAutomationValidity, InsertType insertType)
        {
            sourceAutomationValidity.Parent.Validities.Remove(sourceAutomationValidity);
            AutomationUpperBase parentAutomationUpperBase = targetAutomationValidity.Parent;
            switch (insertType)
            {
                case InsertType.After:
                    parentAutomationUpperBase.Validities.AddIndexed(sourceAutomationValidity, targetAutomationValidity.Index + 1, parentAutomationUpperBase);
                    break;
                case InsertType.Before:
                    parentAutomationUpperBase.Validities.AddIndexed(sourceAutomationValidity, targetAutomationValidity.Index, parentAutomationUpperBase);
                    break;
            }
        }

        /// <summary>
        /// Only the file name part of the link is used, so any directory in the link is dropped
        /// before the automation is loaded by reference.
        /// </summary>
        void RepositoryItemHypertextLabel1_OpenHyperlink(object sender, OpenHyperlinkEventArgs e)
        {
            string link = Path.GetFileName(e.Link);
            OpenAutomation(link);
        }
        /// <summary>
        /// If AutomationStore.Load returns null, the link does nothing and the user sees no
        /// message.
        /// </summary>
        void OpenAutomation(string reference)
        {
            Automation? automation = AutomationStore.Load(reference);
            if (automation == null)
                return;

            OpenAutomationFile(automation);
        }
        /// <summary>
        /// Opens a separate, non-modal editor. Its owner is the owner of the form that contains
        /// this control, not that form itself.
        /// </summary>
        void OpenAutomationFile(Automation package)
        {
            FrmAutomationEdit frmAutomationEdit = new FrmAutomationEdit(package, false);
            frmAutomationEdit.Owner = FindForm()?.Owner;
            frmAutomationEdit.StartPosition = FormStartPosition.CenterParent;
            frmAutomationEdit.Show();
        }

        /// <summary>
        /// Turns a folder row into its owner and forces AsChild, whatever third of the row the
        /// cursor was in. Any other row passes through unchanged.
        /// </summary>
        static (object Row, InsertType InsertType) ResolveDropTarget(object targetRow, InsertType insertType)
        {
            if (targetRow is AutomationTreeFolder folder)
                return (folder.Owner, InsertType.AsChild);
            return (targetRow, insertType);
        }
        /// <summary>
        /// Starts from false and returns early on any rejection. After the guards, each rule can
        /// only set the result to true, so one matching rule is enough to allow the drop. The
        /// guards, in order: null nodes, a folder that does not accept the source's kind, dropping
        /// onto itself, a value assignment into a non-ValueAssignment action, and dropping an upper
        /// base onto itself or its own descendant.
        /// </summary>
        bool IsValidDragDropTarget(TreeListNode source, TreeListNode target, InsertType insertType)
        {
            bool isValidDragDropItem = false;
            if (source == null || target == null) return isValidDragDropItem;

            object row = tlPreview.GetRow(source.Id);
            object targetRow = tlPreview.GetRow(target.Id);

            // Checked before the folder is resolved, because only the folder knows which kind of
            // item it accepts. Once it is resolved the row is just the owner.
            if (targetRow is AutomationTreeFolder folder && !folder.Accepts(row))
                return isValidDragDropItem;

            (targetRow, insertType) = ResolveDropTarget(targetRow, insertType);
            // Reference comparison against the resolved target, so an item dropped onto itself is
            // refused.
            if (row == targetRow)
                return isValidDragDropItem;

            // Value assignments can go as children only into ValueAssignment-type actions. The
            // same rule is applied in GetPasteTarget.
            if (row is AutomationValueAssignment && insertType == InsertType.AsChild
                    && targetRow is AutomationAction targetAction && targetAction.AutomationActionType != AutomationActionType.ValueAssignment)
                return isValidDragDropItem;

            // Stops an action or automation from being moved inside its own subtree. Example:
            // dragging action A onto G, where G.Parent is B and B.Parent is A. The walk reaches A
            // and rejects the drop.
            if (row is AutomationUpperBase sourceUpperBase && targetRow is AutomationBase targetBase)
            {
                if (ReferenceEquals(targetBase, sourceUpperBase))
                    return isValidDragDropItem;

                for (AutomationUpperBase ancestor = targetBase.Parent; ancestor is not null; ancestor = ancestor.Parent)
                {
                    if (ReferenceEquals(ancestor, sourceUpperBase))
                        return isValidDragDropItem;
                }
            }

            //From Action to targetRow
            if (row is AutomationAction && targetRow is Automation && insertType == InsertType.AsChild)
                isValidDragDropItem = true;
            // Action onto action is allowed in every position. Before and After reorder it among
            // the target's siblings, and AsChild nests it.
            if (row is AutomationAction && targetRow is AutomationAction)
            {
                isValidDragDropItem = true;
            }

            //From Variable to targetRow
            if (row is AutomationVariable && targetRow is AutomationVariable)
            {
                // Between variables only sibling positions are allowed. A variable cannot contain
                // another variable.
                if (insertType == InsertType.After || insertType == InsertType.Before)
                    isValidDragDropItem = true;
            }
            // A variable can be dropped into the root Automation or into an action, always as a
            // child.
            if (row is AutomationVariable && targetRow is Automation && insertType == InsertType.AsChild)
                isValidDragDropItem = true;
            if (row is AutomationVariable && targetRow is AutomationAction && insertType == InsertType.AsChild)
                isValidDragDropItem = true;

            //From Validity to targetRow
            if (row is AutomationValidity && targetRow is AutomationValidity)
            {
                // Validities follow the same rules as variables: Before or After between
                // validities, and AsChild into an Automation or an action.
                if (insertType == InsertType.After || insertType == InsertType.Before)
                    isValidDragDropItem = true;
            }
            if (row is AutomationValidity && targetRow is Automation && insertType == InsertType.AsChild)
                isValidDragDropItem = true;
            if (row is AutomationValidity && targetRow is AutomationAction && insertType == InsertType.AsChild)
                isValidDragDropItem = true;

            //From ValueAssignment to targetRow
            if (row is AutomationValueAssignment && targetRow is AutomationValueAssignment)
            {
                // A value assignment can move before or after another value assignment.
                if (insertType == InsertType.After || insertType == InsertType.Before)
                    isValidDragDropItem = true;
            }
            // A value assignment can go into any action as a child here. The earlier guard has
            // already refused actions that are not of ValueAssignment type.
            if (row is AutomationValueAssignment && targetRow is AutomationAction 
                    && insertType == InsertType.AsChild)
                isValidDragDropItem = true;

            return isValidDragDropItem;
        }

        /// <summary>
        /// Renumbers the Index of every item, 1-based, in tree display order, starting at the
        /// roots. Children are numbered before their parent node. index and prevType are local to
        /// each call, so every sibling list counts on its own. A run of siblings of the same
        /// runtime type gets 1, 2, 3. A change of type starts again at 1. Folders, the root
        /// Automation and items with a null Index are skipped and do not advance the count.
        /// </summary>
        void NormalizeIndexes(TreeListNodes nodes = null)
        {
            // Starts at a type that never gets numbered, so the first numbered item always
            // restarts at 1.
            Type prevType = typeof(Automation);
            if (nodes == null)
                nodes = tlPreview.Nodes;
            int index = 1;

            nodes.ToList().ForEach(node =>
            {
                var automationBase = tlPreview.GetRow(node.Id) as AutomationBase;

                if (node.Nodes.Count > 0)
                {
                    NormalizeIndexes(node.Nodes);
                }

                if (automationBase == null || automationBase is Automation || automationBase.Index == null)
                    return;

                if (automationBase.GetType() != prevType)
                {
                    prevType = automationBase.GetType();
                    index = 1;
                }
                else
                {
                    index++;
                }

                automationBase.Index = index;
            });
        }

        /// <summary>
        /// InitializeCopyPaste has to run first because it creates _bbiCopy, _bbiPaste,
        /// _bbiPasteAsChild and _bciEnabled, which both ApplyBarHelp and the context menu use. The
        /// context menu links the same BarItems as the toolbar, so the Enabled bindings control
        /// both places.
        /// </summary>
        void InitializeHelpAndShortcuts()
        {
            InitializeCopyPaste();
            AutomationUIHelp.ApplyBarHelp("Tree", bsiAdd, bbiNewVariable, bbiNewValidity, bbiNewAction,
                bsiValueAssignments, bbiNewValueAssignment, bbiRequiredValueAssignments, bbiAllValueAssignments,
                bbiClearValueAssignments, bbiRefresh, bbiDelete, bbiMoveUp, bbiMoveDown, _bbiCopy, _bbiPaste, _bbiPasteAsChild, _bciEnabled);

            //Context menu with the tree commands
            _contextMenu = new PopupMenu(barManager);
            _contextMenu.ItemLinks.Add(bbiNewVariable);
            _contextMenu.ItemLinks.Add(bbiNewValidity);
            _contextMenu.ItemLinks.Add(bbiNewAction);
            _contextMenu.ItemLinks.Add(bsiValueAssignments);
            // The true argument starts a new group, which puts a separator in front of the item.
            _contextMenu.ItemLinks.Add(_bciEnabled, true);
            _contextMenu.ItemLinks.Add(_bbiCopy, true);
            _contextMenu.ItemLinks.Add(_bbiPaste);
            _contextMenu.ItemLinks.Add(_bbiPasteAsChild);
            _contextMenu.ItemLinks.Add(bbiDelete, true);
            _contextMenu.ItemLinks.Add(bbiMoveUp, true);
            _contextMenu.ItemLinks.Add(bbiMoveDown);
            // Added to components so that Dispose disposes the menu together with the bar manager.
            components?.Add(_contextMenu);

            bsiAdd.Popup += (s, e) => { UpdateValueAssignmentsVisibility(); };
            // Visibility, the copy/paste state and the enabled check depend on the focused item
            // and the clipboard. They are therefore recomputed just before each popup rather than
            // kept in bindings.
            _contextMenu.BeforePopup += (s, e) => { UpdateValueAssignmentsVisibility(); UpdateCopyPasteState(); UpdateEnabledState(); };
            tlPreview.MouseUp += tlPreview_MouseUp;
            tlPreview.NodeCellStyle += tlPreview_NodeCellStyle;
            tlPreview.KeyDown += tlPreview_KeyDown;
            tlPreview.DoubleClick += tlPreview_DoubleClick;
        }
        /// <summary>
        /// Hides the whole value-assignment submenu unless the target is a ValueAssignment-type
        /// action. Its separate Enabled binding reads the same CanAddValueAssignments.
        /// </summary>
        void UpdateValueAssignmentsVisibility()
        {
            bsiValueAssignments.Visibility = CanAddValueAssignments
                ? BarItemVisibility.Always : BarItemVisibility.Never;
        }
        void tlPreview_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete and the moves check the same Can* properties as the bound buttons, so the
            // keyboard cannot do what the disabled buttons refuse. Ctrl+Shift+V pastes the
            // clipboard action as a child of the focused action.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None && CanDelete)
                DeleteFocusedItem();
            else if (e.KeyCode == Keys.Up && e.Modifiers == Keys.Control && CanMoveUp)
                MoveFocusedItem(-1);
            else if (e.KeyCode == Keys.Down && e.Modifiers == Keys.Control && CanMoveDown)
                MoveFocusedItem(+1);
            else if (e.KeyCode == Keys.F5 && e.Modifiers == Keys.None)
                RefreshTreeData();
            else if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
                CopyFocusedItem();
            else if (e.KeyCode == Keys.V && e.Modifiers == Keys.Control)
                Paste(asChild: false);
            else if (e.KeyCode == Keys.V && e.Modifiers == (Keys.Control | Keys.Shift))
                Paste(asChild: true);
            else
                return;

            // Set only for keys this control handles, so the tree does not process them as well.
            // Other keys return earlier and reach the tree unchanged.
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
        /// <summary>
        /// Greys out a node when its item or any ancestor is disabled.
        /// </summary>
        void tlPreview_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (IsDisabled(tlPreview.GetRow(e.Node.Id)))
                e.Appearance.ForeColor = DXSkinColors.ForeColors.DisabledText;
        }
        /// <summary>
        /// A folder takes the state of its owner. The loop climbs the Parent chain, so a variable
        /// whose own Enabled is true still counts as disabled if the action above it is off.
        /// </summary>
        static bool IsDisabled(object row)
        {
            for (AutomationBase item = row as AutomationBase ?? (row as AutomationTreeFolder)?.Owner; item != null; item = item.Parent)
            {
                if (!item.Enabled)
                    return true;
            }

            return false;
        }
        void InitializeEnableDisable()
        {
            // Uses "Enabled" as the caption when the localized string lookup returns null.
            _bciEnabled = new BarCheckItem(barManager)
            {
                Name = "bciEnabled",
                Caption = AutomationUIStrings.Get("Tree_Enabled") ?? "Enabled"
            };
            _bciEnabled.CheckBoxVisibility = CheckBoxVisibility.BeforeText;
            _bciEnabled.ItemClick += (s, e) => ToggleFocusedItemEnabled();
        }
        /// <summary>
        /// Hidden when focus is on a folder or nothing is focused. Otherwise it mirrors the focused
        /// item's Enabled.
        /// </summary>
        void UpdateEnabledState()
        {
            AutomationBase item = FocusedItem as AutomationBase;
            _bciEnabled.Visibility = item != null ? BarItemVisibility.Always : BarItemVisibility.Never;
            _bciEnabled.Checked = item?.Enabled ?? false;
        }
        /// <summary>
        /// Descendants are refreshed too, because IsDisabled greys a node through its ancestors.
        /// BeginUpdate and EndUpdate batch the repaint of the subtree.
        /// </summary>
        void ToggleFocusedItemEnabled()
        {
            if (FocusedItem is not AutomationBase item)
                return;

            item.Enabled = !item.Enabled;
            _bciEnabled.Checked = item.Enabled;

            TreeListNode node = tlPreview.FocusedNode;
            if (node != null)
            {
                tlPreview.BeginUpdate();
                try
                {
                    RefreshNodeAndDescendants(node);
                }
                finally
                {
                    tlPreview.EndUpdate();
                }
            }
        }

        void InitializeCopyPaste()
        {
            // Creates the enable item here as well, so the single call in
            // InitializeHelpAndShortcuts sets up all four extra menu items.
            InitializeEnableDisable();
            _bbiCopy = CreateMenuItem("bbiCopy", AutomationUIStrings.Get("Tree_Copy"), "svgimages/edit/copy.svg",
                (s, e) => CopyFocusedItem());
            _bbiPaste = CreateMenuItem("bbiPaste", AutomationUIStrings.Get("Tree_Paste"), "svgimages/edit/paste.svg",
                (s, e) => Paste(asChild: false));
            _bbiPasteAsChild = CreateMenuItem("bbiPasteAsChild", AutomationUIStrings.Get("Tree_PasteAsChild"), null,
                (s, e) => Paste(asChild: true));
        }
        BarButtonItem CreateMenuItem(string name, string caption, string svgImageUri, ItemClickEventHandler onClick)
        {
            // Falls back to the item name as the caption when the localized caption is null.
            BarButtonItem item = new BarButtonItem(barManager, caption ?? name) { Name = name };
            if (!string.IsNullOrEmpty(svgImageUri))
            {
                // If the image fails to load, the item stays without an image instead of failing
                // construction.
                try
                {
                    item.ImageOptions.SvgImage = Framework.Functions.ImageFunctions.GetDevExpressSVGImage(svgImageUri);
                }
                catch (Exception) { }
            }

            item.ItemClick += onClick;
            return item;
        }
        void UpdateCopyPasteState()
        {
            // Paste is enabled only when the clipboard holds a recognised item type and a
            // non-child paste target exists. Paste as child appears only for an action in the
            // clipboard with an action focused. Each call reads the clipboard again, so the state
            // is current every time the menu opens.
            _bbiCopy.Enabled = AutomationClipboard.CanCopy(FocusedItem);
            Type clipboardType = AutomationClipboard.GetItemType(AutomationClipboard.Read());
            _bbiPaste.Enabled = clipboardType is not null
                && GetPasteTarget(clipboardType, asChild: false).Owner is not null;
            _bbiPasteAsChild.Visibility = clipboardType == typeof(AutomationAction) && FocusedItem is AutomationAction
                ? BarItemVisibility.Always : BarItemVisibility.Never;
        }
        void CopyFocusedItem()
        {
            object item = FocusedItem;
            // Only model items that AutomationClipboard.CanCopy accepts are copied. Folders and an
            // empty focus do nothing.
            if (item is AutomationBase automationBase && AutomationClipboard.CanCopy(item))
            {
                AutomationClipboard.Copy(automationBase);
            }
        }
        (AutomationUpperBase Owner, int? Index) GetPasteTarget(Type itemType, bool asChild)
        {
            // As child: only an action can be pasted, and it goes into the focused action with a
            // null index. Otherwise, if the focused item has the same type as the clipboard item
            // and a parent, the paste lands after it: Index 2 gives index 3, and a null Index
            // stays null. Otherwise it goes into TargetUpperBase, or into the parent of the
            // focused item. A value assignment needs a ValueAssignment-type action as owner; any
            // other owner returns (null, null).
            object focus = FocusedItem;
            if (asChild)
                return (itemType == typeof(AutomationAction) ? focus as AutomationAction : null, null);

            int? index = null;
            AutomationUpperBase owner;
            if (focus is AutomationBase item && focus is not Framework.Automations.Automation && focus.GetType() == itemType
                    && item.Parent is not null)
            {
                owner = item.Parent;
                index = item.Index is null ? null : item.Index + 1;
            }
            else
            {
                owner = TargetUpperBase ?? (focus as AutomationBase)?.Parent;
            }

            if (itemType == typeof(AutomationValueAssignment)
                    && (owner as AutomationAction)?.AutomationActionType != AutomationActionType.ValueAssignment)
                return (null, null);
            return (owner, index);
        }
        void Paste(bool asChild)
        {
            // Reads the clipboard once and uses the same data to find the item type and to create
            // the item, so the type and the content always match.
            AutomationClipboardData data = AutomationClipboard.Read();
            Type itemType = AutomationClipboard.GetItemType(data);
            // Does nothing when the clipboard holds no recognised item or no automation is loaded.
            if (itemType is null || Automation is null) return;

            var (owner, index) = GetPasteTarget(itemType, asChild);
            if (owner is null)
            {
                XtraMessageBox.Show(AutomationUIStrings.Get("Tree_PasteNotAllowed"), AutomationUIStrings.Get("Tree_Paste"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            AutomationBase item;
            try
            {
                (item, _) = AutomationClipboard.CreateItem(data);
            }
            catch (Exception ex)
            {
                // Shows the inner exception's message when there is one.
                XtraMessageBox.Show(ex.InnerException?.Message ?? ex.Message, AutomationUIStrings.Get("Tree_Paste"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (item is null) return;

            switch (item)
            {
                case AutomationAction action:
                    owner.Actions.AddIndexed(action, index, owner);
                    // The pasted action may bring nested variables, validities, assignments and
                    // actions. RegisterActionEvents walks all of them.
                    RegisterActionEvents(action);
                    break;
                case AutomationVariable variable:
                    // Renames the pasted variable so its name is unique among the owner's existing
                    // variable names. The other kinds keep their pasted names.
                    variable.Name = AutomationClipboard.GetUniqueName(variable.Name,
                        owner.Variables.Select(v => v.Name));
                    owner.Variables.AddIndexed(variable, index, owner);
                    variable.PropertyChanged += Item_PropertyChanged;
                    break;
                case AutomationValidity validity:
                    owner.Validities.AddIndexed(validity, index, owner);
                    validity.PropertyChanged += Item_PropertyChanged;
                    break;
                // GetPasteTarget returns an owner for a value assignment only when that owner is a
                // ValueAssignment-type action, so the cast below holds.
                case AutomationValueAssignment valueAssignment:
                    ((AutomationAction)owner).ValueAssignments.AddIndexed(valueAssignment, index, owner);
                    valueAssignment.PropertyChanged += Item_PropertyChanged;
                    break;
            }

            RefreshTreeData();
            FocusItem(item);

            // References from the pasted item that cannot be resolved inside this automation are
            // reported afterwards as a warning. The paste itself stays.
            List<AutomationBase> unresolvedReferences = AutomationClipboard.FindUnresolvedReferences(item, Automation);
            if (unresolvedReferences.Any())
            {
                string details = string.Join(Environment.NewLine,
                    unresolvedReferences.Select(i => "• " + GetNodeName(i)));
                // If the localized format is missing, "{0}" is used so that only the list is
                // shown.
                XtraMessageBox.Show(
                    string.Format(AutomationUIStrings.Get("Tree_PasteUnresolvedReferences") ?? "{0}", details),
                    AutomationUIStrings.Get("Tree_Paste"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        void tlPreview_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick gives no location, so the current cursor position is converted and used
            // for the hit test.
            TreeListHitInfo info = tlPreview.CalcHitInfo(tlPreview.PointToClient(Control.MousePosition));
            if (info?.Node == null) return;

            // Only actions of type Automation that name a referenced automation open anything.
            // They open it in its own editor through OpenAutomation.
            if (tlPreview.GetRow(info.Node.Id) is AutomationAction action
                && action.AutomationActionType == AutomationActionType.Automation
                && !string.IsNullOrEmpty(action.Automation))
            {
                OpenAutomation(action.Automation);
            }
        }
        void tlPreview_MouseUp(object sender, MouseEventArgs e)
        {
            // Right-click only, and only over a node. tlPreview_MouseDown has already focused that
            // node, so RefreshBindings and the menu both act on the clicked item.
            if (e.Button != MouseButtons.Right) return;
            if (tlPreview.CalcHitInfo(e.Location)?.Node == null) return;

            RefreshBindings();
            _contextMenu.ShowPopup(tlPreview.PointToScreen(e.Location));
        }

        /// <summary>
        /// Searches every node for the row by reference and expands all ancestors so the node is
        /// shown. Returns false for null or for an item without a node, and
        /// InsertValueAssignmentFields falls back on that result.
        /// </summary>
        public bool FocusItem(object item)
        {
            if (item == null) return false;
            TreeListNode node = tlPreview.NodesIterator.All.FirstOrDefault(n => tlPreview.GetRow(n.Id) == item);
            if (node == null) return false;
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode) parent.Expanded = true;

            tlPreview.FocusedNode = node;
            tlPreview.MakeNodeVisible(node);
            return true;
        }

        /// <summary>
        /// The bound properties are computed from the focused node. RefreshBindings calls ReadValue
        /// on each binding after focus or data changes so the button states stay current.
        /// </summary>
        void InitializeBindings()
        {
            bbiNewVariable.DataBindings.Add(new Binding("Enabled", this, nameof(IsCurrentNodeAutomationUpperBase), true, DataSourceUpdateMode.OnPropertyChanged));
            bbiNewValidity.DataBindings.Add(new Binding("Enabled", this, nameof(IsCurrentNodeAutomationUpperBase), true, DataSourceUpdateMode.OnPropertyChanged));
            bbiNewAction.DataBindings.Add(new Binding("Enabled", this, nameof(IsCurrentNodeAutomationUpperBase), true, DataSourceUpdateMode.OnPropertyChanged));

            bsiValueAssignments.DataBindings.Add(new Binding("Enabled", this, nameof(CanAddValueAssignments), true, DataSourceUpdateMode.OnPropertyChanged));
            bsiAdd.DataBindings.Add(new Binding("Enabled", this, nameof(IsCurrentNodeAutomationUpperBase), true, DataSourceUpdateMode.OnPropertyChanged));

            bbiDelete.DataBindings.Add(new Binding("Enabled", this, nameof(CanDelete), true, DataSourceUpdateMode.OnPropertyChanged));

            bbiMoveUp.DataBindings.Add(new Binding("Enabled", this, nameof(CanMoveUp), true, DataSourceUpdateMode.OnPropertyChanged));
            bbiMoveDown.DataBindings.Add(new Binding("Enabled", this, nameof(CanMoveDown), true, DataSourceUpdateMode.OnPropertyChanged));
        }

        /// <summary>
        /// Setting the property reloads the tree right away. Setting null stores null and leaves
        /// the old nodes in place, because LoadTreeData returns early.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Automation Automation
        {
            get { return _automation; }
            set
            {
                _automation = value;
                LoadTreeData();
            }
        }
        /// <summary>
        /// The container that new children go into. A folder gives its owner, and the Automation or
        /// an action gives itself. Variables, validities and value assignments give null, which
        /// disables the Add commands.
        /// </summary>
        AutomationUpperBase TargetUpperBase
        {
            get
            {
                object item = FocusedItem;
                if (item is AutomationTreeFolder folder) return folder.Owner;
                if (!(item is Automation || item is AutomationAction)) return null;
                return item as AutomationUpperBase;
            }
        }
        public bool IsCurrentNodeAutomationAction => TargetUpperBase is AutomationAction;
        public bool IsCurrentNodeAutomation => TargetUpperBase is Automation;
        public bool IsCurrentNodeAutomationUpperBase => TargetUpperBase != null;

        /// <summary>
        /// Only the four child kinds can be deleted. The root Automation and the folders cannot.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                if (tlPreview.FocusedNode == null) return false;
                return tlPreview.GetRow(tlPreview.FocusedNode.Id) is AutomationAction or AutomationValidity or AutomationVariable or AutomationValueAssignment;
            }
        }

        public bool CanAddValueAssignments
        {
            // True only for actions of ValueAssignment type, reached directly or through one of
            // their folders.
            get { return TargetUpperBase is AutomationAction action && action.AutomationActionType == AutomationActionType.ValueAssignment; }
        }

        /// <summary>
        /// Indexes are 1-based after NormalizeIndexes, so Index 1 is the first item and cannot move
        /// up. The CanDelete check guarantees a focused AutomationBase, so the cast cannot return
        /// null here.
        /// </summary>
        public bool CanMoveUp
        {
            get
            {
                if (!CanDelete) return false;
                return (tlPreview.GetRow(tlPreview.FocusedNode.Id) as AutomationBase).Index > 1;
            }
        }
        /// <summary>
        /// An item is last when its Index equals the count of its collection, which assumes
        /// contiguous 1-based indexes. Example: three variables, and the one with Index 3 cannot
        /// move down.
        /// </summary>
        public bool CanMoveDown
        {
            get
            {
                bool moveAfterLastItem = true;
                if (tlPreview.FocusedNode == null) return moveAfterLastItem;
                switch (tlPreview.GetRow(tlPreview.FocusedNode.Id))
                {
                    case AutomationAction action:
                        moveAfterLastItem = action.Index == action.Parent.Actions.Count;
                        break;
                    case AutomationVariable variable:
                        moveAfterLastItem = variable.Index == variable.Parent.Variables.Count;
                        break;
                    case AutomationValidity validity:
                        moveAfterLastItem = validity.Index == validity.Parent.Validities.Count;
                        break;
                    case AutomationValueAssignment valueAssignment:
                        moveAfterLastItem = valueAssignment.Index == (valueAssignment.Parent as AutomationAction).ValueAssignments.Count;
                        break;
                }
                return CanDelete && !moveAfterLastItem;
            }
        }
        /// <summary>
        /// The row of the focused node: the Automation, a folder or an item. Null when nothing is
        /// focused.
        /// </summary>
        public object FocusedItem => tlPreview.FocusedNode == null ? null : tlPreview.GetRow(tlPreview.FocusedNode.Id);

        /// <summary>
        /// RestoreParents runs before the handlers are attached and before the tree is built. Each
        /// handler is removed before it is added, so loading the same automation again never
        /// subscribes twice.
        /// </summary>
        public void LoadTreeData()
        {
            if (Automation == null)
                return;

            Automation.RestoreParents();
            Automation.PropertyChanged -= Item_PropertyChanged;
            Automation.PropertyChanged += Item_PropertyChanged;
            Automation.Variables.ForEach(variable =>
            {
                variable.PropertyChanged -= Item_PropertyChanged;
                variable.PropertyChanged += Item_PropertyChanged;
            });
            Automation.Validities.ForEach(validity =>
            {
                validity.PropertyChanged -= Item_PropertyChanged;
                validity.PropertyChanged += Item_PropertyChanged;
            });
            Automation.Actions.ForEach(action =>
            {
                RegisterActionEvents(action);
            });

            // Folders from an earlier automation must not be reused. Clearing the cache before the
            // rebuild makes GetFolder create new ones.
            _folders.Clear();
            LoadAutomationTreeData();
            tlPreview.ExpandAll();
            //Variable and value assignment folders start collapsed
            tlPreview.NodesIterator.All
                .Where(n => tlPreview.GetRow(n.Id) is AutomationTreeFolder f
                    && f.Kind is AutomationTreeFolderKind.Variables or AutomationTreeFolderKind.ValueAssignments)
                .ToList().ForEach(n => n.Expanded = false);
            // Focuses the first root node so the bindings have something to work on after a load.
            if (tlPreview.Nodes.Count > 0)
                tlPreview.FocusedNode = tlPreview.Nodes.FirstOrDefault();
        }

        /// <summary>
        /// Recursive over nested actions. The -= before each += makes repeated calls harmless,
        /// which matters because both LoadTreeData and Paste call it.
        /// </summary>
        void RegisterActionEvents(AutomationAction action)
        {
            action.PropertyChanged -= Item_PropertyChanged;
            action.PropertyChanged += Item_PropertyChanged;
            action.Variables.ForEach(variable =>
            {
                variable.PropertyChanged -= Item_PropertyChanged;
                variable.PropertyChanged += Item_PropertyChanged;
            });
            action.Validities.ForEach(validity =>
            {
                validity.PropertyChanged -= Item_PropertyChanged;
                validity.PropertyChanged += Item_PropertyChanged;
            });
            action.ValueAssignments.ForEach(va =>
            {
                va.PropertyChanged -= Item_PropertyChanged;
                va.PropertyChanged += Item_PropertyChanged;
            });
            action.Actions.ForEach(RegisterActionEvents);
        }
        /// <summary>
        /// Removes the handler from every item that AutomationClipboard.GetAllItems returns. The
        /// tree itself is left unchanged.
        /// </summary>
        public void DetachAutomation()
        {
            if (Automation == null)
                return;

            foreach (AutomationBase item in AutomationClipboard.GetAllItems(Automation))
                item.PropertyChanged -= Item_PropertyChanged;
        }
        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores changes while the control is disposed, being disposed, or has no handle,
            // when nothing is focused, and while the automation is loading.
            if (IsDisposed || Disposing || !IsHandleCreated)
                return;
            if (tlPreview.FocusedNode == null) return;
            if (Automation.IsLoading)
                return;

            try
            {
                // Looks up the sender's own node by reference. If the sender has no node, the
                // focused node is refreshed instead.
                TreeListNode node =
                    tlPreview.NodesIterator.All.FirstOrDefault(n => tlPreview.GetRow(n.Id) == sender)
                    ?? tlPreview.FocusedNode;
                // A change to an Automation or action can change how its descendants look, for
                // example through the disabled greying, so the whole subtree is repainted.
                if (sender is AutomationUpperBase)
                {
                    tlPreview.BeginUpdate();
                    try { RefreshNodeAndDescendants(node); }
                    finally { tlPreview.EndUpdate(); }
                }
                else
                {
                    tlPreview.RefreshNode(node);
                }
            }
            catch {}
        }

        /// <summary>
        /// Repaints the node, then recurses into each of its children in depth-first order. A null
        /// node does nothing.
        /// </summary>
        void RefreshNodeAndDescendants(TreeListNode node)
        {
            if (node == null) return;

            tlPreview.RefreshNode(node);
            foreach (TreeListNode child in node.Nodes)
                RefreshNodeAndDescendants(child);
        }
        /// <summary>
        /// Rebuilds both columns. The name column gets 35% and the description 65% of the width
        /// minus the scrollbar. Example: a 1000-pixel client with a 17-pixel scrollbar gives 983,
        /// split 344 / 639. The field names must match the switch in
        /// tlPreview_VirtualTreeGetCellValue.
        /// </summary>
        void LoadAutomationTreeData()
        {
            tlPreview.Columns.Clear();

            int fillWidth = tlPreview.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth;

            TreeListColumn nameColumn = tlPreview.Columns.AddVisible("LocalizedName");
            nameColumn.Caption = Messages.Automation.Name;
            nameColumn.OptionsColumn.AllowEdit = false;
            nameColumn.OptionsColumn.ReadOnly = true;
            nameColumn.Width = Convert.ToInt32(Math.Round(fillWidth * 0.35));
            TreeListColumn descriptionColumn = tlPreview.Columns.AddVisible("DisplayText");
            descriptionColumn.Caption = Messages.Automation.Description;
            descriptionColumn.OptionsColumn.AllowEdit = false;
            descriptionColumn.OptionsColumn.ReadOnly = true;
            descriptionColumn.Width = Convert.ToInt32(Math.Round(fillWidth * 0.65));

            //Virtual tree: nodes are generated from the child nodes event
            WrapperAutomationBase dataSource = new WrapperAutomationBase();
            dataSource.Automation = Automation;
            tlPreview.DataSource = dataSource;
        }
        /// <summary>
        /// Saves the focused item and the expanded rows, rebuilds, and restores both by matching
        /// row references. Focus events are suppressed during the rebuild. Afterwards it re-reads
        /// the bindings and raises FocusedNodeChanged once if focus ended on a different item, for
        /// example after the focused item was deleted.
        /// </summary>
        public void RefreshTreeData()
        {
            object focusedItem = FocusedItem;
            ArrayList expanded = GetExpanded();
            _suppressFocusChanged = true;
            tlPreview.BeginUpdate();
            try
            {
                tlPreview.RefreshDataSource();

                LoadState(expanded);
                TreeListNode node = focusedItem == null ? null : tlPreview.NodesIterator.All.FirstOrDefault(n => tlPreview.GetRow(n.Id) == focusedItem);
                if (node != null)
                    tlPreview.FocusedNode = node;
            }
            finally
            {
                tlPreview.EndUpdate();
                _suppressFocusChanged = false;
            }
            RefreshBindings();

            if (FocusedItem != focusedItem && tlPreview.FocusedNode != null)
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(null, tlPreview.FocusedNode));
        }

        /// <summary>
        /// Lets DevExpress collect the expanded nodes with OperationSaveExpanded and returns what
        /// it gathered.
        /// </summary>
        ArrayList GetExpanded()
        {
            OperationSaveExpanded operationSaveExpanded = new OperationSaveExpanded();
            tlPreview.NodesIterator.DoOperation(operationSaveExpanded);
            return operationSaveExpanded.Nodes;
        }
        /// <summary>
        /// Collapses everything, then expands each node whose row is the same object as a saved
        /// entry. Saved entries that no longer match a row are ignored.
        /// </summary>
        public void LoadState(ArrayList expanded)
        {
            tlPreview.BeginUpdate();
            try
            {
                tlPreview.CollapseAll();
                foreach (object key in expanded)
                {
                    TreeListNode node = tlPreview.NodesIterator.All.FirstOrDefault(n => tlPreview.GetRow(n.Id) == key);
                    if (node != null) node.Expanded = true;
                }
            }
            finally
            {
                tlPreview.EndUpdate();
            }
        }

        /// <summary>
        /// Rows that are not items, such as folders and the wrapper, get no image.
        /// </summary>
        void tlPreview_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            if (tlPreview.GetRow(e.Node.Id) is not AutomationBase item)
            {
                e.NodeImageIndex = -1;
                return;
            }

            string uri = item.IconUri;
            int index = -1;
            if (string.IsNullOrEmpty(uri))
            {
                // Items without an IconUri are matched by name against fixed entries. The numbers
                // are positions in svgImageCollection as filled in InitializeComponent, so that
                // order must not change.
                if (item.Name.Equals(Messages.Automation.Automation_ActionResult))
                    index = 8;
                else if (item.Name.Equals(AutomationActionType.Command.GetDescription()))
                    index = 9;
                else if (item.Name.Equals(AutomationActionType.Automation.GetDescription()))
                    index = 11;
                else if (item.Name.Equals(AutomationActionType.CustomScript.GetDescription()))
                    index = 10;
                else if (item.Name.Equals(AutomationActionType.FindById.GetDescription()))
                    index = 12;
            }
            else
            {
                // Items with an IconUri are looked up by their position among the collection keys.
                // An unknown URI is added on first use and looked up again, so later rows find it
                // directly.
                index = svgImageCollection.Keys.ToList().IndexOf(uri);
                if (index < 0)
                {
                    svgImageCollection.Add(uri, Framework.Functions.ImageFunctions.GetDevExpressSVGImage(uri));
                    index = svgImageCollection.Keys.ToList().IndexOf(uri);
                }
            }

            e.NodeImageIndex = index;
        }

        /// <summary>
        /// Right-click moves focus to the clicked node before tlPreview_MouseUp shows the context
        /// menu, so the commands apply to that node.
        /// </summary>
        void tlPreview_MouseDown(object sender, MouseEventArgs e)
        {
            TreeListHitInfo info = tlPreview.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Right && info?.Node != null)
                tlPreview.FocusedNode = info.Node;
        }
        void bbiNewValidity_ItemClick(object sender, ItemClickEventArgs e)
        {
            NewValidity(TargetUpperBase);
        }
        void NewValidity(AutomationUpperBase parent)
        {
            // With no target container, for example while a variable is focused, nothing is
            // created.
            if (parent == null) return;

            // No collection Add follows: the parent is given only to the constructor. The refresh
            // then lets FocusItem find and select the new node.
            var item = new AutomationValidity(parent);
            item.PropertyChanged += Item_PropertyChanged;
            RefreshTreeData();
            FocusItem(item);
        }
        void bbiNewAction_ItemClick(object sender, ItemClickEventArgs e)
        {
            NewAction(TargetUpperBase);
        }
        void NewAction(AutomationUpperBase parent)
        {
            if (parent == null) return;

            var item = new AutomationAction(parent);
            item.PropertyChanged += Item_PropertyChanged;
            RefreshTreeData();
            FocusItem(item);
        }
        void bbiNewValueAssignment_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Any action is accepted here. The menu limits this command to ValueAssignment-type
            // actions through CanAddValueAssignments.
            AutomationAction action = TargetUpperBase as AutomationAction;
            if (action == null) return;

            var item = new AutomationValueAssignment(action);
            item.PropertyChanged += Item_PropertyChanged;
            RefreshTreeData();
            FocusItem(item);
        }
        void InsertValueAssignmentFields(bool requiredOnly = false)
        {
            // Needs an action with a ResultType. Properties that already have an assignment are
            // never added twice.
            if (TargetUpperBase is not AutomationAction action || action.ResultType == null)
                return;

            // First pass: each default assignment whose key is a property of ResultType and is not
            // yet assigned becomes an ObjectProperty input.
            AutomationHelper.GetDefaultValueAssignments().ToList().ForEach(va =>
            {
                PropertyInfo propertyInfo = action.ResultType?.GetProperty(va.Key);
                AutomationValueAssignment? existItem = action.ValueAssignments.Find(v => v.Property == va.Key);
                if (propertyInfo != null && existItem == null)
                {
                    var valueAssignment = new AutomationValueAssignment(action, AutomationInputType.ObjectProperty, va.Key, va.Value);
                    valueAssignment.PropertyChanged += Item_PropertyChanged;
                }
            });

            //Add other fields
            if (action.ResultType.IsSubclassOf(typeof(Framework.XPO.BaseDBItem)))
            {
                // A new Session is created here only to read XPO metadata, namely the key property
                // and column nullability.
                Session session = new DevExpress.Xpo.Session();
                var resultClassInfo = session.GetClassInfo(action.ResultType);
                string? keyProperty = resultClassInfo?.KeyProperty?.Name;
                // Second pass: writable, persistent properties that are not in the invalid list
                // and are not the key. With requiredOnly, optional properties are skipped as well.
                action.ResultType?.GetProperties()
                    .Where(p => p.GetCustomAttribute<NonPersistentAttribute>() == null)
                    .ToList()
                    .ForEach(p =>
                {
                    if (AutomationHelper.GetInvalidValueAssignments().Contains(p.Name))
                        return;

                    if (!p.CanWrite)
                        return;

                    if (requiredOnly && IsOptional(resultClassInfo, p))
                        return;

                    if (p.Name == keyProperty)
                        return;

                    if (action.ValueAssignments.Find(v => v.Property == p.Name) == null)
                    {
                        // When SourceType has a property of the same name, it is used as the
                        // source. Otherwise the source stays empty.
                        string sourceProperty = string.Empty;
                        PropertyInfo sourceProp = action.SourceType?.GetProperty(p.Name);
                        if (sourceProp != null)
                            sourceProperty = sourceProp.Name;

                        var valueAssignment = new AutomationValueAssignment(action, AutomationInputType.ValueAssignment, p.Name, sourceProperty);
                        valueAssignment.PropertyChanged += Item_PropertyChanged;
                    }
                });
            }

            RefreshTreeData();
            // The ValueAssignments folder has a node only when it has items. If FocusItem cannot
            // find it, focus goes to the action instead.
            AutomationTreeFolder folder = GetFolder(action, AutomationTreeFolderKind.ValueAssignments);
            if (!FocusItem(folder))
                FocusItem(action);
            tlPreview.FocusedNode?.Expand(false);
        }
        /// <summary>
        /// An explicit IsRequired = true makes a property required. Without it, a property with no
        /// XPO column counts as optional, and one with a column follows the column's nullability.
        /// Example: a non-nullable column without the attribute counts as required, so requiredOnly
        /// still adds it.
        /// </summary>
        static bool IsOptional(XPClassInfo classInfo, PropertyInfo property)
        {
            if (property.GetCustomAttributes<Attributes.PropertySettingsAttribute>(true).FirstOrDefault()?.IsRequired == true)
                return false;

            DBColumn column = (classInfo == null ? null : XPOHelper.GetColumnInfo(classInfo, property.Name));
            if (column == null)
                return true;

            return column.IsNullable;
        }
        void bbiAllValueAssignments_ItemClick(object sender, ItemClickEventArgs e)
        {
            InsertValueAssignmentFields();
        }
        void bbiRequiredValueAssignments_ItemClick(object sender, ItemClickEventArgs e)
        {
            InsertValueAssignmentFields(requiredOnly: true);
        }
        void bbiClearValueAssignments_ItemClick(object sender, ItemClickEventArgs e)
        {
            AutomationAction action = TargetUpperBase as AutomationAction;
            // Without a value-assignment target, or with no assignments, nothing happens and no
            // question is shown.
            if (action == null || action.ValueAssignments.Count == 0) return;

            if (XtraMessageBox.Show(AutomationUIStrings.Tree_ConfirmClearValueAssignments, Messages.Automation.Delete,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            action.ValueAssignments.Clear();
            RefreshTreeData();
        }
        void tlPreview_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            // Skipped while RefreshTreeData rebuilds. RefreshTreeData raises its own event at the
            // end instead.
            if (_suppressFocusChanged)
                return;

            RefreshBindings();
            FocusedNodeChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Pulls the current property values into each Enabled binding. InitializeBindings has to
        /// run first, otherwise these binding lookups find nothing.
        /// </summary>
        void RefreshBindings()
        {
            bbiNewVariable.DataBindings["Enabled"].ReadValue();
            bbiNewValidity.DataBindings["Enabled"].ReadValue();
            bbiNewAction.DataBindings["Enabled"].ReadValue();
            bsiValueAssignments.DataBindings["Enabled"].ReadValue();
            bsiAdd.DataBindings["Enabled"].ReadValue();
            bbiDelete.DataBindings["Enabled"].ReadValue();
            bbiMoveUp.DataBindings["Enabled"].ReadValue();
            bbiMoveDown.DataBindings["Enabled"].ReadValue();
        }

        void bbiDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteFocusedItem();
        }

        void DeleteFocusedItem()
        {
            if (tlPreview.FocusedNode == null)
                return;

            object item = tlPreview.GetRow(tlPreview.FocusedNode.Id);
            if (item == null)
                return;

            // Items that use the target are listed in the confirmation, which then shows a warning
            // icon. If an Automation is among them, it uses the item as its event variable.
            List<AutomationBase> dependents = item is AutomationBase targetItem && Automation != null
                ? AutomationClipboard.FindItemsUsing(Automation, targetItem)
                : new List<AutomationBase>();
            if (XtraMessageBox.Show(dependents.Count == 0
                    ? Messages.Automation.Ask_Perform_Delete
                    : string.Format(AutomationUIStrings.Tree_ConfirmDeleteUsedItem,
                            string.Join(Environment.NewLine, dependents.Select(i => "• " + (i is Automation
                                ? string.Format(AutomationUIStrings.Tree_UsedAsEventVariable, i.DisplayText)
                                : i.DisplayText)))),
                    Messages.Automation.Delete,
                    MessageBoxButtons.YesNo, dependents.Count == 0 ? MessageBoxIcon.Question : MessageBoxIcon.Warning)
                != DialogResult.Yes)
                return;

            // The Guids of the item and everything under it are collected before the removal.
            // Afterwards the event variable is cleared if it pointed into the deleted subtree.
            List<Guid> deleted = AutomationClipboard.GetAllItems(item as AutomationBase).Select(i => i.Guid).ToList();
            // Folders and the root match no case, so nothing is removed for them.
            switch (item)
            {
                case AutomationAction action:
                    action.Parent.Actions.Remove(action);
                    break;
                case AutomationValidity validity:
                    validity.Parent.Validities.Remove(validity);
                    break;
                case AutomationVariable variable:
                    variable.Parent.Variables.Remove(variable);
                    break;
                case AutomationValueAssignment valueAssignment:
                    (valueAssignment.Parent as AutomationAction)?.ValueAssignments.Remove(valueAssignment);
                    break;
            }
            if (Automation != null && Automation.EventParameterVariable != Guid.Empty
                    && deleted.Contains(Automation.EventParameterVariable))
                Automation.EventParameterVariable = Guid.Empty;
            // The first refresh removes the deleted nodes so NormalizeIndexes numbers only what is
            // left. The second refresh shows the new numbers. Focus then goes to the deleted
            // item's parent.
            RefreshTreeData();
            NormalizeIndexes();
            RefreshTreeData();
            FocusItem((item as AutomationBase)?.Parent);
        }

        #region VirtualTreeDataSource
        /// <summary>
        /// The wrapper yields the Automation, and a folder yields its items. An Automation or
        /// action yields its non-empty folders in the fixed order Variables, Validities,
        /// ValueAssignments, followed by its actions sorted by Index. Example: two variables, one
        /// assignment and one child action give [Variables, ValueAssignments, action]. Any other
        /// row gets an empty list and becomes a leaf.
        /// </summary>
        void tlPreview_VirtualTreeGetChildNodes(object sender, VirtualTreeGetChildNodesInfo e)
        {
            List<object> children = new List<object>();
            switch (e.Node)
            {
                case WrapperAutomationBase wrapper:
                    children.Add(wrapper.Automation);
                    break;
                case AutomationTreeFolder folder:
                    children.AddRange(folder.GetItems());
                    break;
                case AutomationUpperBase upper:
                {
                    foreach (AutomationTreeFolderKind kind in new[] { AutomationTreeFolderKind.Variables, AutomationTreeFolderKind.Validities, AutomationTreeFolderKind.ValueAssignments })
                    {
                        AutomationTreeFolder folder = GetFolder(upper, kind);
                        if (folder.GetItems().Any())
                            children.Add(folder);
                    }
                    children.AddRange(upper.Actions.OrderBy(a => a.Index));
                    break;
                }
            }
            e.Children = new BindingList<object>(children);
        }

        /// <summary>
        /// Expands the variables folder and all its ancestors, then scrolls the last variable into
        /// view, or the folder itself if it has no children. Does nothing when the owner is null or
        /// the folder has no node.
        /// </summary>
        public void ExpandVariables(AutomationUpperBase owner)
        {
            if (owner == null)
                return;

            AutomationTreeFolder folder = GetFolder(owner, AutomationTreeFolderKind.Variables);
            TreeListNode folderNode = tlPreview.NodesIterator.All.FirstOrDefault(n => tlPreview.GetRow(n.Id) == folder);
            if (folderNode == null)
                return;

            for (TreeListNode node = folderNode; node != null; node = node.ParentNode)
                node.Expanded = true;

            tlPreview.MakeNodeVisible(folderNode.Nodes.LastNode ?? folderNode);
        }
        /// <summary>
        /// Creates a folder on first request and returns the cached instance after that, keeping
        /// folder rows the same objects across refreshes.
        /// </summary>
        AutomationTreeFolder GetFolder(AutomationUpperBase owner, AutomationTreeFolderKind kind)
        {
            if (!_folders.TryGetValue((owner, kind), out AutomationTreeFolder folder))
            {
                folder = new AutomationTreeFolder(owner, kind);
                _folders[(owner, kind)] = folder;
            }
            return folder;
        }

        /// <summary>
        /// Fills cells by column field name. Those names are the two set in LoadAutomationTreeData.
        /// </summary>
        void tlPreview_VirtualTreeGetCellValue(object sender, VirtualTreeGetCellValueInfo e)
        {
            switch (e.Column.FieldName)
            {
                case "LocalizedName":
                    e.CellData = GetNodeName(e.Node);
                    break;
                case "DisplayText":
                    e.CellData = GetNodeDescription(e.Node);
                    break;
            }
        }
        #endregion

        //Display name per kind, raw properties are not localized and several are blank
        static string GetNodeName(object row) => row switch
        {
            AutomationTreeFolder folder => $"{folder.Title} ({folder.GetItems().Count()})",
            Automation automation => automation.LocalizedName,
            AutomationAction action => action.IndexBasedOnParent + ". " + action.LocalizedName,
            AutomationVariable variable => variable.Name,
            AutomationValidity validity => TrimQuotes(OneLine(validity.FailureMessageExpression)) is { Length: > 0 } message
                ? message : validity.FailureAction.GetDescription(),
            AutomationValueAssignment valueAssignment => valueAssignment.Property,
            _ => null
        };
        //The actual content, placement for automations, type for actions, expression for variables/validities
        static string GetNodeDescription(object row)
        {
            // Any exception thrown by a model getter while the text is built gives an empty cell
            // instead of an error. For value assignments only the text after " <- " in DisplayText
            // is shown, behind an arrow. Example: "Name <- Source.Name" becomes "← Source.Name".
            // The + 4 skips the four-character separator.
            try
            {
                return row switch
                {
                    Automation automation => OneLine(automation.SourceName + " · " + automation.PlacementString),
                    AutomationAction action => OneLine(GetActionDescription(action)),
                    AutomationVariable variable => OneLine(WithDetail(variable.Type.GetDescription(), GetVariableDetail(variable))),
                    AutomationValidity validity => OneLine(WithDetail(validity.Type.GetDescription(),
                        validity.IsExpression ? validity.Expression : null)),
                    AutomationValueAssignment valueAssignment => OneLine("← " + (valueAssignment.DisplayText is string display
                        && display.IndexOf(" <- ", StringComparison.Ordinal) is int index and >= 0
                            ? display[(index + 4)..] : valueAssignment.DisplayText)),
                    _ => null
                };
            }
            catch
            {
                return null;
            }
        }
        static string GetActionDescription(AutomationAction action)
        {
            // Adds the part that identifies the action: target type, command, referenced
            // automation file name without extension, id or link. Example: a Command action with
            // CommandString "Save" and source "Order" reads as the type description followed by ":
            // Save · Order".
            string detail = action.AutomationActionType switch
            {
                AutomationActionType.ValueAssignment => string.IsNullOrEmpty(action.ResultTypeDisplayString) ? null : "→ " + action.ResultTypeDisplayString,
                AutomationActionType.Command => action.CommandString,
                AutomationActionType.Automation => string.IsNullOrEmpty(action.Automation) ? null : Path.GetFileNameWithoutExtension(action.Automation),
                AutomationActionType.FindById => action.FindById,
                AutomationActionType.ExternalLink => action.ExternalLink,
                _ => null
            };
            string text = WithDetail(action.AutomationActionType.GetDescription(), detail);
            // The source name is added unless the source is unbounded. ApplyAt is added when it is
            // set.
            if (action.Source.SourceType != AutomationInputType.Unbounded)
                text += " · " + action.Source.Name;
            if (!string.IsNullOrEmpty(action.Source.ApplyAt))
                text += " · " + action.Source.ApplyAt;
            return text;
        }
        /// <summary>
        /// Number, boolean, date or string value, shown as "= value". Otherwise the expression or
        /// SQL query, a GUID constant's localized name when it differs from Name (else its
        /// description), or the DisplayText of the action whose Guid matches.
        /// </summary>
        static string GetVariableDetail(AutomationVariable variable) =>
            variable.Type switch
            {
                AutomationInputType.ValueAssignment => variable.ValueType switch
                {
                    AutomationVariableValueType.Number => "= " + variable.ValueNumber,
                    AutomationVariableValueType.Boolean => "= " + variable.ValueBoolean,
                    AutomationVariableValueType.DateTime => "= " + variable.ValueDateTime.ToShortDateString(),
                    _ => "= " + variable.ValueString
                },
                AutomationInputType.ObjectProperty or AutomationInputType.BoundObjectProperty => variable.Expression,
                AutomationInputType.SqlValue or AutomationInputType.SqlJson => variable.SqlQuery,
                AutomationInputType.GuidConstant => variable.LocalizedName != variable.Name ? variable.LocalizedName : variable.Description,
                AutomationInputType.ActionResult => variable.GetActions()?.FirstOrDefault(a => a.Guid == variable.ActionGuid)?.DisplayText,
                _ => null
            };
        /// <summary>
        /// Example: ("Number", "= 5") gives "Number: = 5". A blank detail returns the text alone.
        /// </summary>
        static string WithDetail(string text, string detail)
            => string.IsNullOrWhiteSpace(detail) ? text : $"{text}: {detail}";
        /// <summary>
        /// Removes the quotes only when the whole text is one single-quoted literal with no quote
        /// inside. "'Hi'" becomes "Hi", while "'a' + 'b'" stays as it is. GetNodeName passes it
        /// OneLine's result, which is never null.
        /// </summary>
        static string TrimQuotes(string text)
            => Regex.Match(text, "^'([^']*)'$") is { Success: true } match ? match.Groups[1].Value : text;
        /// <summary>
        /// Collapses each run of whitespace, newlines included, into one space and trims the ends.
        /// Example: "a\n  b " gives "a b". Null gives an empty string.
        /// </summary>
        static string OneLine(string text)
            => string.IsNullOrEmpty(text) ? text ?? string.Empty : Regex.Replace(text, @"\s+", " ").Trim();

        void bbiNewVariable_ItemClick(object sender, ItemClickEventArgs e)
        {
            NewVariable(TargetUpperBase);
        }
        void NewVariable(AutomationUpperBase parent)
        {
            // With no target container nothing happens. As with NewValidity, the constructor alone
            // links the variable to its parent.
            if (parent == null) return;

            var item = new AutomationVariable(parent);
            item.PropertyChanged += Item_PropertyChanged;
            RefreshTreeData();
            FocusItem(item);
        }
        void bbiRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            RefreshTreeData();
        }
        void bbiMove_ItemClick(object sender, ItemClickEventArgs e)
        {
            // bbiMoveUp and bbiMoveDown carry -1 and +1 in Tag, which is passed on as the offset.
            if (e.Item.Tag == null) return;
            MoveFocusedItem((int)e.Item.Tag);
        }
        void MoveFocusedItem(int offset)
        {
            if (tlPreview.FocusedNode == null)
                return;

            object item = tlPreview.GetRow(tlPreview.FocusedNode.Id);
            if (item is not AutomationBase focusedAutomationBase)
                return;

            // Renumbers first so that Index is the item's contiguous position before Move reads
            // it.
            NormalizeIndexes();
            switch (focusedAutomationBase)
            {
                case AutomationAction action:
                    action.Parent.Actions.Move(focusedAutomationBase.Index, offset);
                    break;
                case AutomationVariable variable:
                    variable.Parent.Variables.Move(focusedAutomationBase.Index, offset);
                    break;
                case AutomationValidity validity:
                    validity.Parent.Validities.Move(focusedAutomationBase.Index, offset);
                    break;
                case AutomationValueAssignment valueAssignment:
                    (valueAssignment.Parent as AutomationAction)?.ValueAssignments.Move(focusedAutomationBase.Index, offset);
                    break;
            }

            // Refreshes, focuses the moved item again and re-reads the bindings, because first and
            // last positions may have changed.
            RefreshTreeData();
            FocusItem(focusedAutomationBase);
            RefreshBindings();
        }

        /// <summary>
        /// Focuses the first root node, which is the Automation node once data is loaded.
        /// </summary>
        public void SelectAutomationNode()
        {
            tlPreview.FocusedNode = tlPreview.Nodes.FirstOrDefault();
        }
        protected override void Dispose(bool disposing)
        {
            // components also holds the bar manager, images, behavior manager and the context
            // menu, so all of them are disposed here.
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        IContainer components;
        LayoutControl layoutControl1;
        LayoutControlGroup Root;
        TreeList tlPreview;
        LayoutControlItem lciPreview;
        BarManager barManager;
        Bar bar;
        BarDockControl barDockControlTop;
        BarDockControl barDockControlBottom;
        BarDockControl barDockControlLeft;
        BarDockControl barDockControlRight;
        /// <summary>
        /// Filled in InitializeComponent. tlPreview_GetStateImage adds more entries at runtime for
        /// icon URIs not yet present.
        /// </summary>
        SvgImageCollection svgImageCollection;
        BarButtonItem bbiNewValueAssignment;
        BarSubItem bsiValueAssignments;
        BarSubItem bsiAdd;
        BarButtonItem bbiRequiredValueAssignments;
        BarButtonItem bbiDelete;
        /// <summary>
        /// Hosts the DragDropBehavior that the constructor attaches to tlPreview.
        /// </summary>
        BehaviorManager behaviorManager;
        BarButtonItem bbiAllValueAssignments;
        BarButtonItem bbiClearValueAssignments;
        BarButtonItem bbiNewValidity;
        RepositoryItemHypertextLabel repositoryItemHypertextLabel1;
        BarButtonItem bbiNewVariable;
        BarButtonItem bbiNewAction;
        BarButtonItem bbiRefresh;
        BarButtonItem bbiMoveUp;
        BarButtonItem bbiMoveDown;

        /// <summary>
        /// Builds the layout, tree, images and bar manager, and wires the tree's image, focus,
        /// virtual-tree and mouse-down events. The other tree events are attached in
        /// InitializeHelpAndShortcuts. The order of the svgImageCollection entries fixes the
        /// positions used in tlPreview_GetStateImage.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutomationTreeView));
            layoutControl1 = new LayoutControl();
            tlPreview = new TreeList();
            repositoryItemHypertextLabel1 = new RepositoryItemHypertextLabel();
            svgImageCollection = new SvgImageCollection(components);
            Root = new LayoutControlGroup();
            lciPreview = new LayoutControlItem();
            barManager = new BarManager(components);
            bar = new Bar();
            bbiNewVariable = new BarButtonItem();
            bbiNewValidity = new BarButtonItem();
            bbiNewAction = new BarButtonItem();
            bsiValueAssignments = new BarSubItem();
            bsiAdd = new BarSubItem();
            bbiNewValueAssignment = new BarButtonItem();
            bbiRequiredValueAssignments = new BarButtonItem();
            bbiAllValueAssignments = new BarButtonItem();
            bbiClearValueAssignments = new BarButtonItem();
            bbiRefresh = new BarButtonItem();
            bbiDelete = new BarButtonItem();
            bbiMoveUp = new BarButtonItem();
            bbiMoveDown = new BarButtonItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            behaviorManager = new BehaviorManager(components);
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)tlPreview).BeginInit();
            ((ISupportInitialize)repositoryItemHypertextLabel1).BeginInit();
            ((ISupportInitialize)svgImageCollection).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)lciPreview).BeginInit();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)behaviorManager).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(tlPreview);
            resources.ApplyResources(layoutControl1, "layoutControl1");
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            // 
            // tlPreview
            // 
            resources.ApplyResources(tlPreview, "tlPreview");
            tlPreview.MinWidth = 23;
            tlPreview.Name = "tlPreview";
            tlPreview.OptionsBehavior.PopulateServiceColumns = true;
            tlPreview.OptionsCustomization.AllowSort = false;
            tlPreview.OptionsFind.AlwaysVisible = true;
            tlPreview.OptionsFind.FindNullPrompt = resources.GetString("tlPreview.OptionsFind.FindNullPrompt");
            tlPreview.OptionsSelection.EnableAppearanceFocusedCell = false;
            tlPreview.OptionsView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            tlPreview.OptionsView.RowImagesShowMode = RowImagesShowMode.InCell;
            tlPreview.OptionsView.ShowIndicator = false;
            tlPreview.ParentFieldName = "Parent";
            tlPreview.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemHypertextLabel1 });
            tlPreview.StateImageList = svgImageCollection;
            tlPreview.TreeLevelWidth = 21;
            tlPreview.GetStateImage += tlPreview_GetStateImage;
            tlPreview.FocusedNodeChanged += tlPreview_FocusedNodeChanged;
            tlPreview.VirtualTreeGetChildNodes += tlPreview_VirtualTreeGetChildNodes;
            tlPreview.VirtualTreeGetCellValue += tlPreview_VirtualTreeGetCellValue;
            tlPreview.MouseDown += tlPreview_MouseDown;
            // 
            // repositoryItemHypertextLabel1
            // 
            repositoryItemHypertextLabel1.Name = "repositoryItemHypertextLabel1";
            // 
            // svgImageCollection
            // 
            svgImageCollection.Add("ScriptValidity", "image://svgimages/content/checkbox.svg");
            svgImageCollection.Add("ScriptAction", "image://svgimages/icon builder/weather_lightning.svg");
            svgImageCollection.Add("ScriptActionValueAssignment", "image://svgimages/spreadsheet/equalto.svg");
            svgImageCollection.Add("ScriptActionSource", "image://svgimages/icon builder/actions_arrow4right.svg");
            svgImageCollection.Add("Inform", "image://svgimages/outlook inspired/about.svg");
            svgImageCollection.Add("Warn", "image://svgimages/business objects/bo_attention.svg");
            svgImageCollection.Add("Stop", "image://svgimages/icon builder/actions_removecircled.svg");
            svgImageCollection.Add("Skip", "image://svgimages/pdf viewer/next.svg");
            svgImageCollection.Add("ScriptActionResult", "image://svgimages/icon builder/actions_arrow4left.svg");
            svgImageCollection.Add("Command", "image://svgimages/dashboards/scatterchartlabeloptions.svg");
            svgImageCollection.Add("CustomScript", "image://svgimages/business objects/bo_list.svg");
            svgImageCollection.Add("ScriptActionPackage", "image://svgimages/outlook inspired/shipmentreceived.svg");
            svgImageCollection.Add("AttachFile", "image://svgimages/business objects/bo_fileattachment.svg");
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { lciPreview });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new Size(902, 508);
            Root.TextVisible = false;
            // 
            // lciPreview
            // 
            lciPreview.Control = tlPreview;
            lciPreview.Location = new Point(0, 0);
            lciPreview.Name = "lciPreview";
            lciPreview.Size = new Size(902, 508);
            lciPreview.TextVisible = false;
            // 
            // barManager
            // 
            barManager.Bars.AddRange(new Bar[] { bar });
            barManager.DockControls.Add(barDockControlTop);
            barManager.DockControls.Add(barDockControlBottom);
            barManager.DockControls.Add(barDockControlLeft);
            barManager.DockControls.Add(barDockControlRight);
            barManager.Form = this;
            barManager.Items.AddRange(new BarItem[] { bbiNewValueAssignment, bsiValueAssignments, bbiRequiredValueAssignments, bbiDelete, bbiAllValueAssignments, bbiClearValueAssignments, bbiNewValidity, bbiNewVariable, bbiNewAction, bbiRefresh, bbiMoveUp, bbiMoveDown, bsiAdd });
            barManager.MainMenu = bar;
            barManager.MaxItemId = 25;
            // 
            // bar
            // 
            bar.BarName = "MainMenu";
            bar.CanDockStyle = BarCanDockStyle.Top;
            bar.DockCol = 0;
            bar.DockRow = 0;
            bar.DockStyle = BarDockStyle.Top;
            bar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(bsiAdd),
                new LinkPersistInfo(bbiDelete, true),
                new LinkPersistInfo(bbiRefresh)});
            bar.OptionsBar.AllowQuickCustomization = false;
            bar.OptionsBar.DisableClose = true;
            bar.OptionsBar.DisableCustomization = true;
            bar.OptionsBar.DrawDragBorder = false;
            bar.OptionsBar.MultiLine = true;
            bar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar, "bar");
            // 
            // bsiAdd
            // 
            resources.ApplyResources(bsiAdd, "bsiAdd");
            bsiAdd.Id = 24;
            bsiAdd.ImageOptions.ImageUri.Uri = "Add";
            bsiAdd.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(bbiNewVariable),
                new LinkPersistInfo(bbiNewValidity),
                new LinkPersistInfo(bbiNewAction),
                new LinkPersistInfo(bsiValueAssignments, true)});
            bsiAdd.Name = "bsiAdd";
            bsiAdd.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // 
            // bbiNewVariable
            // 
            resources.ApplyResources(bbiNewVariable, "bbiNewVariable");
            bbiNewVariable.Id = 18;
            bbiNewVariable.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiNewVariable.ImageOptions.SvgImage");
            bbiNewVariable.Name = "bbiNewVariable";
            bbiNewVariable.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiNewVariable.ItemClick += bbiNewVariable_ItemClick;
            // 
            // bbiNewValidity
            // 
            resources.ApplyResources(bbiNewValidity, "bbiNewValidity");
            bbiNewValidity.Id = 12;
            bbiNewValidity.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiNewValidity.ImageOptions.SvgImage");
            bbiNewValidity.Name = "bbiNewValidity";
            bbiNewValidity.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiNewValidity.ItemClick += bbiNewValidity_ItemClick;
            // 
            // bbiNewAction
            // 
            resources.ApplyResources(bbiNewAction, "bbiNewAction");
            bbiNewAction.Id = 20;
            bbiNewAction.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiNewAction.ImageOptions.SvgImage");
            bbiNewAction.Name = "bbiNewAction";
            bbiNewAction.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiNewAction.ItemClick += bbiNewAction_ItemClick;
            // 
            // bsiValueAssignments
            // 
            resources.ApplyResources(bsiValueAssignments, "bsiValueAssignments");
            bsiValueAssignments.Id = 5;
            bsiValueAssignments.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bsiValueAssignments.ImageOptions.SvgImage");
            bsiValueAssignments.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(bbiNewValueAssignment),
                new LinkPersistInfo(bbiRequiredValueAssignments),
                new LinkPersistInfo(bbiAllValueAssignments),
                new LinkPersistInfo(bbiClearValueAssignments)});
            bsiValueAssignments.Name = "bsiValueAssignments";
            bsiValueAssignments.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            // 
            // bbiNewValueAssignment
            // 
            resources.ApplyResources(bbiNewValueAssignment, "bbiNewValueAssignment");
            bbiNewValueAssignment.Id = 3;
            bbiNewValueAssignment.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiNewValueAssignment.ImageOptions.SvgImage");
            bbiNewValueAssignment.Name = "bbiNewValueAssignment";
            bbiNewValueAssignment.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiNewValueAssignment.ItemClick += bbiNewValueAssignment_ItemClick;
            // 
            // bbiRequiredValueAssignments
            // 
            resources.ApplyResources(bbiRequiredValueAssignments, "bbiRequiredValueAssignments");
            bbiRequiredValueAssignments.Id = 7;
            bbiRequiredValueAssignments.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiRequiredValueAssignments.ImageOptions.SvgImage");
            bbiRequiredValueAssignments.Name = "bbiRequiredValueAssignments";
            bbiRequiredValueAssignments.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiRequiredValueAssignments.ItemClick += bbiRequiredValueAssignments_ItemClick;
            // 
            // bbiAllValueAssignments
            // 
            resources.ApplyResources(bbiAllValueAssignments, "bbiAllValueAssignments");
            bbiAllValueAssignments.Id = 9;
            bbiAllValueAssignments.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiAllValueAssignments.ImageOptions.SvgImage");
            bbiAllValueAssignments.Name = "bbiAllValueAssignments";
            bbiAllValueAssignments.ItemClick += bbiAllValueAssignments_ItemClick;
            // 
            // bbiClearValueAssignments
            // 
            resources.ApplyResources(bbiClearValueAssignments, "bbiClearValueAssignments");
            bbiClearValueAssignments.Id = 10;
            bbiClearValueAssignments.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiClearValueAssignments.ImageOptions.SvgImage");
            bbiClearValueAssignments.Name = "bbiClearValueAssignments";
            bbiClearValueAssignments.ItemClick += bbiClearValueAssignments_ItemClick;
            // 
            // bbiRefresh
            // 
            resources.ApplyResources(bbiRefresh, "bbiRefresh");
            bbiRefresh.Id = 21;
            bbiRefresh.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiRefresh.ImageOptions.SvgImage");
            bbiRefresh.Name = "bbiRefresh";
            bbiRefresh.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiRefresh.ItemClick += bbiRefresh_ItemClick;
            // 
            // bbiDelete
            // 
            resources.ApplyResources(bbiDelete, "bbiDelete");
            bbiDelete.Id = 8;
            bbiDelete.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiDelete.ImageOptions.SvgImage");
            bbiDelete.Name = "bbiDelete";
            bbiDelete.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiDelete.ItemClick += bbiDelete_ItemClick;
            // 
            // bbiMoveUp
            // 
            resources.ApplyResources(bbiMoveUp, "bbiMoveUp");
            bbiMoveUp.Id = 22;
            bbiMoveUp.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiMoveUp.ImageOptions.SvgImage");
            bbiMoveUp.Name = "bbiMoveUp";
            bbiMoveUp.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiMoveUp.Tag = -1;
            bbiMoveUp.ItemClick += bbiMove_ItemClick;
            // 
            // bbiMoveDown
            // 
            resources.ApplyResources(bbiMoveDown, "bbiMoveDown");
            bbiMoveDown.Id = 23;
            bbiMoveDown.ImageOptions.SvgImage = (SvgImage)resources.GetObject("bbiMoveDown.ImageOptions.SvgImage");
            bbiMoveDown.Name = "bbiMoveDown";
            bbiMoveDown.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bbiMoveDown.Tag = 1;
            bbiMoveDown.ItemClick += bbiMove_ItemClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = barManager;
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = barManager;
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = barManager;
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = barManager;
            // 
            // AutomationTreeView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "AutomationTreeView";
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)tlPreview).EndInit();
            ((ISupportInitialize)repositoryItemHypertextLabel1).EndInit();
            ((ISupportInitialize)svgImageCollection).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)lciPreview).EndInit();
            ((ISupportInitialize)barManager).EndInit();
            ((ISupportInitialize)behaviorManager).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
