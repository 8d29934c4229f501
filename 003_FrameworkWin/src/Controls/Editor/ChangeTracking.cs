/*
 * Edits one database's change-tracking settings. Setting DatabaseName builds a ChangeTrackingInfo
 * for that database and binds the two toggles and the retention spin edit to it. Save hands the
 * settings to that object, so DatabaseName must be set first. The auto-cleanup and retention rows
 * follow Enabled through their visibility bindings.
 */
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using Framework.Attributes;
using Framework.Entities;
using Framework.Functions;
using Framework.Objects;
using Framework.Win.Controls.Base;
using Framework.Win.Forms;
using Framework.Win.Objects;
using Framework.XPO;
using System.ComponentModel;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor;

[HelpPage("club-settings", "change-tracking")]
public partial class ChangeTracking : BaseUserControl
{
    private ChangeTrackingInfo _changeTrackingInfo;
    private string _databaseName;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DatabaseName
    {
        get
        {
            return _databaseName;
        }
        set
        {
            _databaseName = value;
            // Each assignment starts from a new settings object and rebinds, so edits that were
            // not saved are dropped.
            _changeTrackingInfo = new ChangeTrackingInfo(_databaseName);
            InitializeBindings();
        }
    }

    public ChangeTracking()
    {
        InitializeComponent();
    }

    private void InitializeBindings()
    {
        // Clearing first matters when DatabaseName is set more than once, because Windows Forms
        // rejects a second binding to the same property.
        tsEnabled.DataBindings.Clear();
        // OnPropertyChanged pushes each toggle or spin change into the settings object
        // immediately, not on validation.
        tsEnabled.DataBindings.Add(new Binding(nameof(tsEnabled.IsOn), _changeTrackingInfo, nameof(ChangeTrackingInfo.Enabled), true, DataSourceUpdateMode.OnPropertyChanged));
        tsAutoCleanUp.DataBindings.Clear();
        tsAutoCleanUp.DataBindings.Add(new Binding(nameof(tsAutoCleanUp.IsOn), _changeTrackingInfo, nameof(ChangeTrackingInfo.AutoCleanUp), true, DataSourceUpdateMode.OnPropertyChanged));
        seRetentionDays.DataBindings.Clear();
        seRetentionDays.DataBindings.Add(new Binding(nameof(seRetentionDays.EditValue), _changeTrackingInfo, nameof(ChangeTrackingInfo.RetentionDays), true, DataSourceUpdateMode.OnPropertyChanged));

        lciAutoCleanUp.DataBindings.Clear();
        lciAutoCleanUp.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciAutoCleanUp.Visibility), _changeTrackingInfo, nameof(ChangeTrackingInfo.Enabled), true, DataSourceUpdateMode.OnPropertyChanged));
        lciRetentionDays.DataBindings.Clear();
        lciRetentionDays.DataBindings.Add(new LayoutItemVisibilityBinding(nameof(lciRetentionDays.Visibility), _changeTrackingInfo, nameof(ChangeTrackingInfo.Enabled), true, DataSourceUpdateMode.OnPropertyChanged));
    }

    public void Save()
    {
        _changeTrackingInfo.Save();
    }
}
