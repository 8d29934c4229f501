// Stand-in for DevExpress DataAccess UI: the query builder (table, columns, filter or custom SQL) and the wizard service interfaces
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.DataAccess.Native.Sql.QueryBuilder;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.UI.Wizard.Services;
using DevExpress.DataAccess.Wizard.Services;
using DevExpress.LookAndFeel;
using DevExpress.Xpo.DB;
using DevExpress.XtraLayout;

namespace DevExpress.DataAccess.Wizard.Services
{
    public interface IExceptionHandler { void HandleException(Exception exception); }
    public interface IParameterService { }
}

namespace DevExpress.DataAccess.UI.Wizard.Services
{
    public interface IRepositoryItemsProvider { }
}

namespace DevExpress.DataAccess.UI.Wizard { internal static class Placeholder { } }

namespace DevExpress.DataAccess.Native.Sql.QueryBuilder
{
    public class QueryBuilderEditQueryContext
    {
        public bool EnableCustomSql { get; set; }
        public IParameterService ParameterService { get; set; }
        public IDisplayNameProvider DisplayNameProvider { get; set; }
        public IRepositoryItemsProvider RepositoryItemsProvider { get; set; }
        public IWin32Window Owner { get; set; }
        public UserLookAndFeel LookAndFeel { get; set; }
        public IServiceProvider PropertyGridServices { get; set; }
    }

    public interface IQueryBuilderView { bool Run(); }

    public interface IQueryBuilderViewModel
    {
        DBSchema Schema { get; }
        SqlDataConnection Connection { get; }
        SqlQuery Query { get; set; }
        bool EnableCustomSql { get; }
    }

    public class QueryBuilderViewModel : IQueryBuilderViewModel
    {
        public QueryBuilderViewModel(DBSchema schema, SqlDataConnection connection, SqlQuery query, bool enableCustomSql)
        { Schema = schema; Connection = connection; Query = query; EnableCustomSql = enableCustomSql; }
        public DBSchema Schema { get; }
        public SqlDataConnection Connection { get; }
        public SqlQuery Query { get; set; }
        public bool EnableCustomSql { get; }
    }
}

namespace DevExpress.DataAccess.UI.Native.Sql.QueryBuilder
{
    public class QueryBuilderRunner
    {
        readonly DBSchema _schema;
        readonly SqlDataConnection _connection;
        public QueryBuilderRunner(DBSchema dbSchema, SqlDataConnection connection, QueryBuilderEditQueryContext context)
        {
            _schema = dbSchema;
            _connection = connection;
            context ??= new QueryBuilderEditQueryContext();
            EnableCustomSql = context.EnableCustomSql;
            Owner = context.Owner;
            LookAndFeel = context.LookAndFeel ?? UserLookAndFeel.Default;
            ParameterService = context.ParameterService;
            DisplayNameProvider = context.DisplayNameProvider;
            RepositoryItemsProvider = context.RepositoryItemsProvider;
            PropertyGridServices = context.PropertyGridServices;
        }
        protected IWin32Window Owner { get; }
        protected UserLookAndFeel LookAndFeel { get; }
        protected IParameterService ParameterService { get; }
        protected IServiceProvider PropertyGridServices { get; }
        protected bool EnableCustomSql { get; }
        protected bool Light { get; set; }
        protected IDisplayNameProvider DisplayNameProvider { get; }
        protected bool NoDiagramControl { get; set; } = true;
        protected bool LegacyExpressionEditor { get; set; }
        protected IExceptionHandler LoaderExceptionHandler { get; set; }
        protected IRepositoryItemsProvider RepositoryItemsProvider { get; }

        protected virtual IQueryBuilderView CreateView(QueryBuilderViewModel queryBuilderViewModel) =>
            new QueryBuilderView(queryBuilderViewModel, Owner, LookAndFeel, ParameterService, PropertyGridServices, !EnableCustomSql, Light, DisplayNameProvider, NoDiagramControl, LegacyExpressionEditor, LoaderExceptionHandler, RepositoryItemsProvider);

        public bool Run(SqlQuery query)
        {
            QueryBuilderViewModel model = new(_schema, _connection, query, EnableCustomSql);
            IQueryBuilderView view = CreateView(model);
            try { return view.Run(); }
            finally { (view as IDisposable)?.Dispose(); }
        }
    }

    // The builder window: a table and its columns with a filter for a select query, or the SQL text of a custom query.
    public class QueryBuilderView : DevExpress.XtraEditors.XtraForm, IQueryBuilderView
    {
        readonly IQueryBuilderViewModel _model;
        readonly IWin32Window _owner;
        protected LayoutControl layoutControl1;
        protected LayoutControlItem layoutItemFilterButton, layoutItemParametersButton, layoutItemPreviewButton;
        readonly ComboBox _table = new() { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly CheckedListBox _columns = new() { Dock = DockStyle.Fill, CheckOnClick = true };
        readonly TextBox _filter = new() { Dock = DockStyle.Bottom };
        readonly TextBox _sql = new() { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
        readonly CheckBox _custom = new() { Text = "SQL", Dock = DockStyle.Top };

        /// <summary>
        /// Only the view model and owner are used; the look and feel, parameter service, property
        /// grid services, light, display name, diagram, expression editor, exception handler and
        /// repository item arguments are ignored, unlike the DevExpress Query Builder, which
        /// applies them.
        /// </summary>
        public QueryBuilderView(IQueryBuilderViewModel viewModel, IWin32Window owner, UserLookAndFeel lookAndFeel, IParameterService parameterService, IServiceProvider propertyGridServices,
            bool noCustomSql, bool light, IDisplayNameProvider displayNameProvider, bool noDiagram, bool legacyExpressionEditor, IExceptionHandler loaderExceptionHandler, IRepositoryItemsProvider repositoryItemsProvider)
        {
            _model = viewModel;
            _owner = owner;
            Text = "Query Builder";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;

            Panel select = new() { Dock = DockStyle.Fill };
            select.Controls.Add(_columns);
            select.Controls.Add(new Label { Text = "Filter", Dock = DockStyle.Bottom, Height = 18 });
            select.Controls.Add(_filter);
            select.Controls.Add(_table);
            Panel body = new() { Dock = DockStyle.Fill };
            body.Controls.Add(_sql);
            body.Controls.Add(select);
            if (!noCustomSql) body.Controls.Add(_custom);
            _custom.CheckedChanged += (_, _) => ShowMode();

            Button filter = new() { Text = "Filter" }, parameters = new() { Text = "Parameters" }, preview = new() { Text = "Preview" };
            // The Filter button only switches off SQL mode and focuses the text box, whereas
            // DevExpress opens a filter editor here.
            filter.Click += (_, _) => { _custom.Checked = false; _filter.Focus(); };
            parameters.Click += (_, _) => ShowParameters();
            // Preview shows the generated SQL text in a message box instead of running the query
            // and showing its rows as DevExpress does.
            preview.Click += (_, _) => MessageBox.Show(this, CurrentSql() ?? string.Empty, Text);
            layoutControl1 = new LayoutControl { Dock = DockStyle.Bottom, Height = 40 };
            layoutItemFilterButton = new LayoutControlItem { Control = filter, TextVisible = false, Name = "layoutItemFilterButton" };
            layoutItemParametersButton = new LayoutControlItem { Control = parameters, TextVisible = false, Name = "layoutItemParametersButton" };
            layoutItemPreviewButton = new LayoutControlItem { Control = preview, TextVisible = false, Name = "layoutItemPreviewButton" };
            layoutControl1.Root.AddItem(layoutItemFilterButton);
            layoutControl1.Root.AddItem(layoutItemParametersButton);
            layoutControl1.Root.AddItem(layoutItemPreviewButton);

            FlowLayoutPanel buttons = new() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button ok = new() { Text = "OK", DialogResult = DialogResult.OK }, cancel = new() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(body);
            Controls.Add(layoutControl1);
            Controls.Add(buttons);

            DBSchema schema = viewModel.Schema;
            foreach (DBTable t in (schema?.Tables ?? []).Concat(schema?.Views ?? [])) _table.Items.Add(t.Name);
            _table.SelectedIndexChanged += (_, _) => FillColumns(null);
            LoadQuery();
        }

        void ShowMode() { _sql.Visible = _custom.Checked || _model.Query is CustomSqlQuery && !_model.EnableCustomSql; _sql.BringToFront(); }

        void LoadQuery()
        {
            switch (_model.Query)
            {
                case CustomSqlQuery custom:
                    _sql.Text = custom.Sql;
                    _custom.Checked = true;
                    break;
                case SelectQuery select:
                    string table = select.Tables.FirstOrDefault()?.Name;
                    if (table != null && !_table.Items.Contains(table)) _table.Items.Add(table);
                    _table.SelectedItem = table;
                    FillColumns(select.Columns.Select(c => c.ColumnName).ToList());
                    _filter.Text = select.FilterString;
                    _sql.Text = select.GetSql(_model.Schema);
                    break;
            }
            ShowMode();
        }

        void FillColumns(List<string> chosen)
        {
            _columns.Items.Clear();
            DBTable table = (_model.Schema?.Tables ?? []).Concat(_model.Schema?.Views ?? []).FirstOrDefault(t => t.Name == (string)_table.SelectedItem);
            if (table == null) return;
            if (table.Columns.Count == 0) _model.Connection?.LoadDBColumns(table);
            foreach (DBColumn column in table.Columns) _columns.Items.Add(column.Name, chosen?.Contains(column.Name) ?? false);
        }

        void ShowParameters()
        {
            using Form form = new() { Text = "Parameters", Size = new Size(500, 300), StartPosition = FormStartPosition.CenterParent };
            DataGridView grid = new() { Dock = DockStyle.Fill, AutoGenerateColumns = true, DataSource = new System.ComponentModel.BindingList<QueryParameter>(_model.Query.Parameters) };
            form.Controls.Add(grid);
            form.ShowDialog(this);
        }

        string CurrentSql()
        {
            if (_custom.Checked) return _sql.Text;
            SelectQuery query = new(_model.Query?.Name) { FilterString = _filter.Text };
            if (_table.SelectedItem is string name)
            {
                Table t = query.AddTable(name);
                foreach (string column in _columns.CheckedItems) query.SelectColumn(t, column, column);
            }
            return query.GetSql(_model.Schema);
        }

        public bool Run()
        {
            if ((_owner != null ? ShowDialog(_owner) : ShowDialog()) != DialogResult.OK) return false;
            if (_custom.Checked)
            {
                CustomSqlQuery custom = _model.Query as CustomSqlQuery ?? new CustomSqlQuery(_model.Query?.Name, null);
                custom.Sql = _sql.Text;
                Replace(custom);
            }
            else
            {
                SelectQuery select = _model.Query as SelectQuery ?? new SelectQuery(_model.Query?.Name);
                select.Tables.Clear();
                select.Columns.Clear();
                select.FilterString = string.IsNullOrWhiteSpace(_filter.Text) ? null : _filter.Text;
                // Only one table can be chosen, and each checked column gets its own name as
                // alias, whereas the DevExpress builder can join several tables.
                if (_table.SelectedItem is string name)
                {
                    Table t = select.AddTable(name);
                    foreach (string column in _columns.CheckedItems) select.SelectColumn(t, column, column);
                }
                Replace(select);
            }
            return true;
        }

        void Replace(SqlQuery query)
        {
            if (ReferenceEquals(query, _model.Query)) return;
            query.Parameters.AddRange(_model.Query?.Parameters ?? []);
            SqlDataSource source = _model.Query?.DataSource;
            if (source != null) { int i = source.Queries.IndexOf(_model.Query); source.Queries.RemoveAt(i); source.Queries.Insert(i, query); query.DataSource = source; }
            _model.Query = query;
        }
    }
}

namespace DevExpress.DataAccess.UI.Sql
{
    using DevExpress.DataAccess.UI.Native.Sql.QueryBuilder;

    public static class SqlDataSourceUIHelper
    {
        public static bool EditQueryWithQueryBuilder(SqlQuery query, QueryBuilderEditQueryContext context, Func<DBSchema, SqlDataConnection, QueryBuilderEditQueryContext, QueryBuilderRunner> createRunner)
        {
            SqlDataConnection connection = query.DataSource?.Connection ?? new SqlDataConnection();
            DBSchema schema = connection.GetDBSchema();
            return createRunner(schema, connection, context).Run(query);
        }
    }
}
