/*
 * A grid control for editing the aggregation items of an automation. Setting AutomationUpperBase
 * binds the grid to the Aggregation.Items list, but only when the value is an Automation. Just
 * before the property-name editor opens, it gets the source's properties: the columns of the
 * matching dataset table for an automation, or the record properties of an action. Cell edits, row
 * updates and row deletions all reassign Aggregation to itself when the automation's source is a
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Framework.Automations;
using Framework.Win.Controls.Editor;
using Framework.Win.Controls.Editor.ExpressionEditor;

namespace Framework.Win.Controls.Edit.Automations
{
  public partial class AutomationAggregation : UserControl
  {
    AutomationUpperBase _automationUpperBase;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public AutomationUpperBase AutomationUpperBase
    {
      get => _automationUpperBase;
      set
      {
        // Store the value before LoadData, because LoadData reads the field and not the argument.
        _automationUpperBase = value;
        LoadData();
      }
    }

    public AutomationAggregation()
    {
      InitializeComponent();
      riecbType.EnumType = typeof(AutomationAggregationType);
      rieeProperties.BeforeEditorShow += RieeProperties_BeforeEditorShow;
      gridView.CellValueChanged += GridView_CellValueChanged;
      gridView.RowDeleted += (s, e) =>
      {
        ResetSourcePropertiesCache();
      };
      gridView.RowUpdated += (s, e) =>
      {
        ResetSourcePropertiesCache();
      };
    }

    void LoadData()
    {
      // Any other value, such as an AutomationAction, leaves the grid bound to whatever it showed
      // before.
      if (_automationUpperBase is Automation automation)
        gridControl.DataSource = new BindingList<AutomationAggregationItem>(automation.Aggregation.Items);
    }

    void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      if (e.Column == colPropertyName)
      {
        gridView.RefreshRow(e.RowHandle);
      }
      ResetSourcePropertiesCache();
    }

    void ResetSourcePropertiesCache()
    {
      if (_automationUpperBase is Automation automation && automation.SourceIsList)
      {
        // Assigning the property to itself runs the Aggregation setter again without changing the
        // value. Nothing happens when the source is not a list.
        automation.Aggregation = automation.Aggregation;
      }
    }

    void RieeProperties_BeforeEditorShow(object sender, EventArgs e)
    {
      if (!(sender is RepositoryItemExpressionEdit iee))
        return;

      Type objectType = AutomationUpperBase?.SourceType;
      if (iee == null || objectType == null)
        return;

      List<ObjectProperty> properties = new List<ObjectProperty>();
      var from = AutomationUpperBase;
      if (from is Automation a)
      {
        System.Data.DataTable dt = null;
        // dt stays null when there is no dataset or when no table is named DatasetTable.
        if (a.DatasetSource != null)
          dt = a.DatasetSource.Tables.Cast<System.Data.DataTable>().FirstOrDefault(t => t.TableName == a.DatasetTable);
        properties = AutomationHelper.GetObjectProperties(a.SourceType, dt);
      }
      else
      {
        if (from is AutomationAction action)
          properties = action.GetRecordProperties();
      }

      // Column-record source types go to the editor as IDictionary<string, object>, while Columns
      // still lists the properties gathered above.
      if (AutomationHelper.IsColumnRecordType(objectType))
        objectType = typeof(IDictionary<string, object>);
      iee.IncludeNonPersistentProperties = true;
      iee.ObjectType = objectType;
      iee.Columns = properties;
    }
  }
}
