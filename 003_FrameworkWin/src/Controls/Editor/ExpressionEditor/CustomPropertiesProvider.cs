/*
 * A PropertiesProvider subclass with two constructors that pass straight to the base, one of them
 * taking a data context and a type-specifics service.
 */
using DevExpress.Data.Browsing;
using DevExpress.Data.Browsing.Design;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Framework.Win.Controls.Editor.ExpressionEditor
{
    public class CustomPropertiesProvider : PropertiesProvider
    {
        public CustomPropertiesProvider() : base()
        {
        }

        public CustomPropertiesProvider(DataContext dataContext, ITypeSpecificsService serv) : base(dataContext, serv)
        {
        }
    }
}
