/*
 * A WinForms Binding that converts between a boolean data value and DevExpress LayoutVisibility,
 * so data can show or hide a layout item. Every constructor hooks the same handler to both Format
 * (data to control) and Parse (control to data). The handler picks the direction from the runtime
 * type of the value: a bool becomes a LayoutVisibility, and a LayoutVisibility becomes a bool when
 * a bool is wanted. VisibleValue should be set before the first formatting, because until then it
 * holds the enum's default value.
 */
using DevExpress.XtraLayout.Utils;
using System;
using System.Windows.Forms;

namespace Framework.Win.Objects {
	public class LayoutItemVisibilityBinding : Binding {
		/// <summary>
		/// The visibility used when the bound value is true. It is read at each conversion, so a
		/// change applies from the next format onward.
		/// </summary>
		public LayoutVisibility VisibleValue { get; set; }

		public LayoutItemVisibilityBinding(string propertyName, object dataSource, string dataMember) : base(propertyName, dataSource, dataMember) {
			Format += LayoutItemVisibilityBinding_Format;
			// Parse reuses the handler, so the item's LayoutVisibility is turned back into a bool
			// when it is written to the data source.
			Parse += LayoutItemVisibilityBinding_Format;
		}

		public LayoutItemVisibilityBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled) : base(propertyName, dataSource, dataMember, formattingEnabled) {
			Format += LayoutItemVisibilityBinding_Format;
			Parse += LayoutItemVisibilityBinding_Format;
		}

		public LayoutItemVisibilityBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode dataSourceUpdateMode) : base(propertyName, dataSource, dataMember, formattingEnabled, dataSourceUpdateMode) {
			Format += LayoutItemVisibilityBinding_Format;
			Parse += LayoutItemVisibilityBinding_Format;
		}

		public LayoutItemVisibilityBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode dataSourceUpdateMode, object nullValue) : base(propertyName, dataSource, dataMember, formattingEnabled, dataSourceUpdateMode, nullValue) {
			Format += LayoutItemVisibilityBinding_Format;
			Parse += LayoutItemVisibilityBinding_Format;
		}

		public LayoutItemVisibilityBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode dataSourceUpdateMode, object nullValue, string formatString) : base(propertyName, dataSource, dataMember, formattingEnabled, dataSourceUpdateMode, nullValue, formatString) {
			Format += LayoutItemVisibilityBinding_Format;
			Parse += LayoutItemVisibilityBinding_Format;
		}

		public LayoutItemVisibilityBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode dataSourceUpdateMode, object nullValue, string formatString, IFormatProvider formatInfo) : base(propertyName, dataSource, dataMember, formattingEnabled, dataSourceUpdateMode, nullValue, formatString, formatInfo) {
			Format += LayoutItemVisibilityBinding_Format;
			Parse += LayoutItemVisibilityBinding_Format;
		}

		private void LayoutItemVisibilityBinding_Format(object sender, ConvertEventArgs e) {
			switch(e.Value) {
				// With VisibleValue = OnlyInRuntime, true yields OnlyInRuntime; false always
				// yields Never.
				case bool visible: {
					if(visible) {
						e.Value = VisibleValue;
					}
					else {
						e.Value = LayoutVisibility.Never;
					}
					break;
				}
				case LayoutVisibility visibility: {
					// When the target is not bool, the LayoutVisibility is passed on as it is,
					// apart from the enum remapping below.
					if(e.DesiredType.Equals(typeof(bool))) {
						// Never and OnlyInCustomization give false. For example, OnlyInRuntime
						// gives true because the item is visible while the program runs.
						if(visibility == LayoutVisibility.Always || visibility == LayoutVisibility.OnlyInRuntime) {
							e.Value = true;
						}
						else {
							e.Value = false;
						}
					}
					break;
				}
			}
			// A bar item's visibility is its own enum with the same values: .NET sets it from the
			// LayoutVisibility by number, Mono's binding does not, so the number is handed over here.
			if(e.Value is LayoutVisibility value && e.DesiredType.IsEnum && e.DesiredType != typeof(LayoutVisibility))
				e.Value = Enum.ToObject(e.DesiredType, (int)value);
		}
	}
}
