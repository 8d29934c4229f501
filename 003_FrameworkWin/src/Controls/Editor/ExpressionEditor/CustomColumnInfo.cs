using DevExpress.Data.Controls.ExpressionEditor;

namespace Framework.Win.Controls.Editor.ExpressionEditor {
    /// <summary>
    /// Column metadata enriched with a <see cref="FieldName"/> (data field name)
    /// and helpers that compose the dotted full names used by the editors.
    /// </summary>
    public class CustomColumnInfo : ColumnInfo {
        public string FieldName { get; set; }

        public CustomColumnInfo() { }
        public CustomColumnInfo(string category) : base(category) { }
        public CustomColumnInfo(ColumnInfo other) : base(other) { }

        /// <summary>Returns the dot-separated path to the underlying data field.</summary>
        public string GetFullFieldName() {
            // A root column's path is just its own field name.
            if(Parent == null)
                return FieldName;
            // Every ancestor must also be a CustomColumnInfo, or the cast throws; e.g. Order and
            // Id give Order.Id.
            return ((CustomColumnInfo)Parent).GetFullFieldName() + "." + FieldName;
        }

        /// <summary>Returns the dot-separated path to the displayed column.</summary>
        public string GetFullName() {
            // Same as GetFullFieldName but built from display names.
            if(Parent == null)
                return Name;
            return ((CustomColumnInfo)Parent).GetFullName() + "." + Name;
        }
    }
}
