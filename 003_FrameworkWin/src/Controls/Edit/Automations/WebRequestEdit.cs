/*
 * Keeps the headers in a BindingList bound to a grid. Headers copies the list in and out, and
 * HeadersChanged is raised on every change the list reports.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using Framework.Entities;

namespace Framework.Win.Controls.Edit.Automations;

/// <summary>
/// Edits the headers of an automation's web request, one name and value per row.
/// </summary>
public class WebRequestEdit : XtraUserControl
{
    readonly DataGridView _grid = new() { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
    BindingList<WebRequestHeader> _headers = new();

    public WebRequestEdit()
    {
        Controls.Add(_grid);
        Bind();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<WebRequestHeader> Headers
    {
        // Returns a new list on each read, so changing that list does not change the grid. Its
        // items are the same header objects the grid edits.
        get => _headers.ToList();
        set
        {
            // A null value gives an empty list. The caller's list is copied, so it is never bound
            // to the grid itself.
            _headers = new BindingList<WebRequestHeader>(value?.ToList() ?? []);
            Bind();
        }
    }

    public event EventHandler HeadersChanged;

    void Bind()
    {
        // Bind runs for every new list, so the grid and the HeadersChanged handler always follow
        // the list the grid currently shows.
        _headers.ListChanged += (s, e) => HeadersChanged?.Invoke(this, EventArgs.Empty);
        _grid.DataSource = _headers;
    }
}
