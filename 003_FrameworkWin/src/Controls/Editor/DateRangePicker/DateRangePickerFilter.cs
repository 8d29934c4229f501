using DevExpress.Utils.Design;
using System.Collections.Generic;
using System.ComponentModel;

namespace Framework.Win.Controls.Editor.DateRangePicker
{
    /// <summary>
    /// Provides a filter for Date Range Picker controls to selectively hide specific actions and properties in the
    /// design-time UI.
    /// </summary>
    /// <remarks>Use this filter to customize the set of visible actions and properties when working with
    /// Date Range Picker controls in design mode. This can help streamline the interface by removing options that are
    /// not relevant or frequently used, improving developer experience and reducing clutter. The lists of hidden
    /// actions and properties are predefined and cannot be modified at runtime.</remarks>
    public class DateRangePickerFilter : DevExpress.Utils.ControlFilter, ISmartTagFilter2
    {
        /// <summary>
        /// Smart-tag actions with these names are hidden, because FilterMethod returns false for
        /// them.
        /// </summary>
        private readonly HashSet<string> hiddenActions = new HashSet<string>
        {
            "EditBehavior",
            "Buttons",
        };

        private readonly HashSet<string> hiddenActionProperties = new HashSet<string>
        {
           "EditorType",
        };

        public override bool FilterMethod(string methodName, object actionMethodItem)
        {
            if (hiddenActions.Contains(methodName))
            {
                return false;
            }

            return base.FilterMethod(methodName, actionMethodItem);
        }

        /// <summary>
        /// Returning false hides the property; only EditorType is hidden.
        /// </summary>
        public bool FilterProperty(MemberDescriptor descriptor, object actionPropertyItem)
        {
            return !hiddenActionProperties.Contains(descriptor.Name);
        }
    }
}
