/*
 * Used as a tree list node operation, it records the bound data row of each visited node that is
 * expanded and has children. Nodes returns those rows in the order they were visited.
 */
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Collections;

namespace Framework.Win.Controls.Edit.Automations {
    internal class OperationSaveExpanded : TreeListOperation {
        #region Attributes -------------------------------------------------------
        private ArrayList al = new ArrayList();
        #endregion

        public override void Execute(TreeListNode node) {
            if (node.HasChildren && node.Expanded)
                al.Add(node.TreeList.GetRow(node.Id));
        }

        #region Properties & Indexers --------------------------------------------
        public ArrayList Nodes {
            get { return al; }
        }
        #endregion
    }
}
