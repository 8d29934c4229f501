/*
 * A DataContext subclass that only adds constructors passing straight to the base, one of them
 * forwarding the suppressListFilling flag.
 */
using DevExpress.Data.Browsing.Design;
using System.ComponentModel.Design;
using DevExpress.Data.Browsing;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{
    public class CustomDataContext : DataContext
    {
        public CustomDataContext() : base()
        {
        }
        public CustomDataContext(bool suppressListFilling) : base(suppressListFilling)
        {
        }

    }
}
