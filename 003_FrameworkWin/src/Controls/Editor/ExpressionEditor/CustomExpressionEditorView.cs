/*
 * Expression editor view that adds a Help hyperlink to the right of the first item in its layout
 * root; clicking the link opens its target through the shell. Both constructors add the link once
 * the base view is built, and nothing is added when the view has no LayoutControl.
 */
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.DataAccess.UI.Native;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using Framework.Attributes;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{
    [HelpPage("automations", "expression-editor")]
    public class CustomExpressionEditorView : ExpressionEditorView
    {
        private HyperlinkLabelControl _hyperLinkLabelHelp;
        public CustomExpressionEditorView(UserLookAndFeel lookAndFeel, ExpressionEditorControl expressionEditor) : base(lookAndFeel, expressionEditor)
        {
            LayoutControl lc = Controls.OfType<LayoutControl>().FirstOrDefault();
            CreateHelpHyperLinkLabel(lc);
        }

        private void CreateHelpHyperLinkLabel(LayoutControl lc)
        {
            if (lc == null)
                return;

            _hyperLinkLabelHelp = new HyperlinkLabelControl();
            _hyperLinkLabelHelp.Name = "_hyperLinkLabelHelp";
            // The link target comes from this markup and reaches the click handler as e.Link.
            _hyperLinkLabelHelp.Text = @"<href=https://docs.devexpress.com/CoreLibraries/4928/devexpress-data-library/criteria-language-syntax#>Help</href>";
            LayoutControlItem item = new LayoutControlItem();
            item.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0); ;
            item.TextVisible = false;
            item.Name = "lciHelp";
            item.OptionsCustomization.AllowDrag = ItemDragDropMode.Allow;
            item.OptionsCustomization.AllowDrop = ItemDragDropMode.Allow;
            // This later padding replaces the one set above, leaving 15 on the left.
            item.Padding = new DevExpress.XtraLayout.Utils.Padding(15, 0, 0, 0); ;

            item.Control = _hyperLinkLabelHelp;

            // The root must hold at least one item; the link is placed to the right of the first
            // one.
            BaseLayoutItem tabbedGroup = lc.Root.Items[0];
            lc.Root.AddItem(item, tabbedGroup, InsertType.Right);
            _hyperLinkLabelHelp.HyperlinkClick += HyperLinkLabelHelp_HyperlinkClick;
        }

        /// <summary>
        /// Marks the link visited and starts its target with UseShellExecute, so the system's
        /// default handler opens it; any exception from starting it is ignored.
        /// </summary>
        private void HyperLinkLabelHelp_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            try
            {
                (sender as HyperlinkLabelControl).LinkVisited = true;
                ProcessStartInfo psi = new ProcessStartInfo()
                {
                    FileName = e.Link,
                    UseShellExecute = true,
                };

                Process.Start(psi);
            }
            catch
            {
            }
        }

        public CustomExpressionEditorView(UserLookAndFeel lookAndFeel, ExpressionEditorControl expressionEditor,
                System.Windows.Forms.Control ownerControl) : base(lookAndFeel, expressionEditor, ownerControl)
        {
            LayoutControl lc = Controls.OfType<LayoutControl>().FirstOrDefault();
            CreateHelpHyperLinkLabel(lc);
        }


    }
}
