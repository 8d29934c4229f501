/*
 * Shows the change history of one record in a master-detail grid: each change-log entry is a row,
 * and its property changes form the detail level reached through the Properties relation. The
 * constructor stores the type and id before InitializeComponent, sets up both views on one shared
 * session, then calls LoadData.
 */
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.Entities.ChangeLogs;
using Framework.Win.Controls.Base;
using Framework.Win.Extensions;
using Framework.XPO;
using System;

namespace Framework.Win.Controls.Dialog
{
    [HelpPage("change-log", "read")]
    public partial class xucChangeLog : BaseUserControl
    {
        DBItemSession _session = XPOHelper.CreateSession();

        public xucChangeLog(Type type, int recordId)
        {
            _type = type;
            _recordId = recordId;

            InitializeComponent();

            gridView.Setup(typeof(ChangeLog), _session);
            gridViewProperties.Setup(typeof(ChangeLogProperty), _session);
            gridView.OptionsDetail.EnableMasterViewMode = true;
            gridView.OptionsDetail.ShowDetailTabs = false;
            gridViewProperties.OptionsView.ShowGroupPanel = false;
            gridControl.ShowOnlyPredefinedDetails = true;

            LoadData();
        }

        private void LoadData()
        {
            // Matches entries by the type's full name and the record id, newest first, using the
            // same session the views were set up with.
            var xpCollection = new XPCollection(_session, typeof(ChangeLog), DevExpress.Data.Filtering.CriteriaOperator.Parse($"{nameof(ChangeLog.ObjectName)} = ? AND {nameof(ChangeLog.ObjectId)} = ?", _type.FullName, _recordId), new SortProperty(nameof(ChangeLog.DateChanged), DevExpress.Xpo.DB.SortingDirection.Descending));
            gridControl.DataSource = xpCollection;
        }
    }
}
