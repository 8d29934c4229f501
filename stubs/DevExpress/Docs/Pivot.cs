// Stand-in for DevExpress PivotGrid: a pivot control that sums its data fields by the row and column fields into a grid, filters by criteria and saves its layout as XML
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.XtraPivotGrid
{
    public enum PivotArea { RowArea, ColumnArea, FilterArea, DataArea }
    /// <summary>
    /// Only five summary types; the DevExpress enum also has kinds such as StdDev, Var and Custom.
    /// </summary>
    public enum PivotSummaryType { Count, Sum, Min, Max, Average }

    public class PivotGridField
    {
        public PivotGridField() { }
        public PivotGridField(string fieldName, PivotArea area) { FieldName = fieldName; Area = area; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public PivotArea Area { get; set; } = PivotArea.FilterArea;
        public int AreaIndex { get; set; }
        public bool Visible { get; set; } = true;
        public PivotSummaryType SummaryType { get; set; } = PivotSummaryType.Sum;
        public string CellFormat { get; set; }
        public override string ToString() => Caption ?? FieldName;
    }

    public class PivotGridFieldCollection : List<PivotGridField>
    {
        public PivotGridField this[string fieldName] => this.FirstOrDefault(f => f.FieldName == fieldName || f.Name == fieldName);
        public PivotGridField Add(string fieldName, PivotArea area) { PivotGridField f = new(fieldName, area); Add(f); return f; }
    }

    public class PivotGridFilter
    {
        readonly PivotGridControl _owner;
        CriteriaOperator _criteria;
        internal PivotGridFilter(PivotGridControl owner) { _owner = owner; }
        public CriteriaOperator Criteria { get => _criteria; set { _criteria = value; _owner.RefreshData(); } }
        public bool IsEmpty => ReferenceEquals(_criteria, null);
        public void Clear() => Criteria = null;
    }

    public class PivotGridControl : UserControl
    {
        readonly DataGridView _grid = new() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
        // The field list, as the real control's customization form: each field's area (none, rows, columns, data) and summary.
        readonly DataGridView _fieldList = new() { Dock = DockStyle.Right, Width = 320, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, EditMode = DataGridViewEditMode.EditOnEnter };
        static readonly string[] AreaNames = ["Γραμμές", "Στήλες", "", "Δεδομένα"];
        object _dataSource;
        int _updates;
        bool _listing;

        public PivotGridControl()
        {
            ActiveFilter = new PivotGridFilter(this);
            Controls.Add(_grid);
            // The field list stays docked at the right of the grid at all times, while the real
            // control's customization form is a separate window opened on demand.
            Controls.Add(_fieldList);
            _fieldList.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Πεδίο", ReadOnly = true });
            _fieldList.Columns.Add(new DataGridViewComboBoxColumn { HeaderText = "Περιοχή", DataSource = AreaNames.Where(a => a != null).OrderBy(a => a.Length > 0).ToList() });
            _fieldList.Columns.Add(new DataGridViewComboBoxColumn { HeaderText = "Σύνοψη", DataSource = Enum.GetNames(typeof(PivotSummaryType)) });
            _fieldList.CurrentCellDirtyStateChanged += (_, _) => { if (_fieldList.IsCurrentCellDirty) _fieldList.CommitEdit(DataGridViewDataErrorContexts.Commit); };
            _fieldList.CellValueChanged += (_, e) =>
            {
                if (_listing || e.RowIndex < 0 || e.RowIndex >= Fields.Count) return;
                PivotGridField field = Fields[e.RowIndex];
                field.Area = (PivotArea)Math.Max(0, Array.IndexOf(AreaNames, Convert.ToString(_fieldList[1, e.RowIndex].Value)));
                field.Visible = field.Area != PivotArea.FilterArea;
                field.AreaIndex = Fields.Count(f => f != field && f.Visible && f.Area == field.Area);
                if (Enum.TryParse(Convert.ToString(_fieldList[2, e.RowIndex].Value), out PivotSummaryType summary)) field.SummaryType = summary;
                RefreshData();
            };
        }
        void ListFields()
        {
            _listing = true;
            _fieldList.Rows.Clear();
            foreach (PivotGridField f in Fields) _fieldList.Rows.Add(f.ToString(), f.Visible ? AreaNames[(int)f.Area] : "", f.SummaryType.ToString());
            _listing = false;
        }

        public PivotGridFieldCollection Fields { get; } = new();
        public PivotGridFilter ActiveFilter { get; }
        public object DataSource { get => _dataSource; set { _dataSource = value; RefreshData(); } }
        /// <summary>
        /// This stub raises the event at the end of every refresh, so also after a filter, field
        /// list or EndUpdate change, whereas the DevExpress control raises DataSourceChanged when
        /// DataSource itself changes.
        /// </summary>
        public event EventHandler DataSourceChanged;

        public void BeginUpdate() => _updates++;
        public void EndUpdate() { if (--_updates <= 0) { _updates = 0; RefreshData(); } }

        List<object> Rows()
        {
            object source = _dataSource is IListSource ls ? ls.GetList() : _dataSource;
            List<object> rows = source is IEnumerable e && source is not string ? e.Cast<object>().ToList() : [];
            if (ActiveFilter.IsEmpty || rows.Count == 0) return rows;
            ExpressionEvaluator evaluator = new(TypeDescriptor.GetProperties(rows[0]), ActiveFilter.Criteria);
            return rows.Where(evaluator.Fit).ToList();
        }

        static object Value(object row, string path)
        {
            foreach (string part in (path ?? string.Empty).Split('.'))
                row = row == null ? null : TypeDescriptor.GetProperties(row)[part]?.GetValue(row);
            return row;
        }

        public void RetrieveFields()
        {
            List<object> rows = Rows();
            if (rows.Count == 0) return;
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(rows[0]))
                if (Fields[pd.Name] == null) Fields.Add(new PivotGridField(pd.Name, PivotArea.FilterArea) { Caption = pd.DisplayName, Visible = false });
            ListFields();
        }

        /// <summary>
        /// Each column key and data field pair becomes one flat column headed as key - field, and
        /// no row, column or grand totals are added; the real pivot grid nests its column headers
        /// and shows totals by default.
        /// </summary>
        public void RefreshData()
        {
            if (_updates > 0) return;
            List<object> rows = Rows();
            List<PivotGridField> rowFields = Area(PivotArea.RowArea), columnFields = Area(PivotArea.ColumnArea), dataFields = Area(PivotArea.DataArea);
            string Key(object r, List<PivotGridField> fields) => string.Join(" | ", fields.Select(f => Convert.ToString(Value(r, f.FieldName))));
            List<string> columnKeys = rows.Select(r => Key(r, columnFields)).Distinct().OrderBy(k => k).ToList();
            _grid.Columns.Clear();
            _grid.Rows.Clear();
            foreach (PivotGridField f in rowFields) _grid.Columns.Add(f.FieldName, f.ToString());
            foreach (string ck in columnKeys) foreach (PivotGridField f in dataFields) _grid.Columns.Add(ck + "/" + f.FieldName, (ck.Length > 0 ? ck + " - " : "") + f);
            if (_grid.Columns.Count == 0) { DataSourceChanged?.Invoke(this, EventArgs.Empty); return; }
            foreach (var group in rows.GroupBy(r => Key(r, rowFields)).OrderBy(g => g.Key))
            {
                List<object> cells = rowFields.Select(f => Value(group.First(), f.FieldName)).ToList();
                foreach (string ck in columnKeys)
                    foreach (PivotGridField f in dataFields)
                    {
                        List<object> values = group.Where(r => Key(r, columnFields) == ck).Select(r => Value(r, f.FieldName)).Where(v => v != null).ToList();
                        List<decimal> numbers = values.Select(v => { try { return Convert.ToDecimal(v); } catch (Exception) { return 0m; } }).ToList();
                        cells.Add(f.SummaryType switch
                        {
                            PivotSummaryType.Count => values.Count,
                            PivotSummaryType.Min => numbers.Count == 0 ? null : numbers.Min(),
                            PivotSummaryType.Max => numbers.Count == 0 ? null : numbers.Max(),
                            PivotSummaryType.Average => numbers.Count == 0 ? null : numbers.Average(),
                            _ => numbers.Sum()
                        });
                    }
                _grid.Rows.Add(cells.ToArray());
            }
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        List<PivotGridField> Area(PivotArea area) => Fields.Where(f => f.Visible && f.Area == area).OrderBy(f => f.AreaIndex).ToList();

        /// <summary>
        /// The XML is a PivotGridLayout element with the filter text and one flat Field element per
        /// field, not the XtraSerializer layout that DevExpress writes, so neither can read the
        /// other's files.
        /// </summary>
        public void SaveLayoutToStream(Stream stream) =>
            new XDocument(new XElement("PivotGridLayout",
                ActiveFilter.IsEmpty ? null : new XAttribute("Filter", ActiveFilter.Criteria.ToString()),
                Fields.Select(f => new XElement("Field", new XAttribute("FieldName", f.FieldName ?? ""), new XAttribute("Name", f.Name ?? ""), new XAttribute("Caption", f.Caption ?? ""),
                    new XAttribute("Area", f.Area), new XAttribute("AreaIndex", f.AreaIndex), new XAttribute("Visible", f.Visible), new XAttribute("SummaryType", f.SummaryType))))).Save(stream);
        public void SaveLayoutToXml(string path) { using FileStream fs = File.Create(path); SaveLayoutToStream(fs); }

        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            BeginUpdate();
            Fields.Clear();
            foreach (XElement e in root.Elements("Field"))
                Fields.Add(new PivotGridField((string)e.Attribute("FieldName"), Enum.TryParse((string)e.Attribute("Area"), out PivotArea a) ? a : PivotArea.FilterArea)
                {
                    Name = NullIfEmpty((string)e.Attribute("Name")), Caption = NullIfEmpty((string)e.Attribute("Caption")), AreaIndex = (int?)e.Attribute("AreaIndex") ?? 0,
                    Visible = (bool?)e.Attribute("Visible") ?? true, SummaryType = Enum.TryParse((string)e.Attribute("SummaryType"), out PivotSummaryType s) ? s : PivotSummaryType.Sum
                });
            string filter = (string)root.Attribute("Filter");
            ActiveFilter.Criteria = string.IsNullOrEmpty(filter) ? null : CriteriaOperator.Parse(filter);
            EndUpdate();
            ListFields();
        }
        public void RestoreLayoutFromXml(string path) { using FileStream fs = File.OpenRead(path); RestoreLayoutFromStream(fs); }

        static string NullIfEmpty(string s) => string.IsNullOrEmpty(s) ? null : s;
    }
}
