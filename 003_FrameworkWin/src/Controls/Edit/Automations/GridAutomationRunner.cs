/*
 * Runs grid-placed automations against the rows a grid currently shows, reading rows and row type
 * through delegates each time they are needed. RunAsync refuses overlapping runs through
 * IsRunning, reloads the automation, executes it on the non-null rows and reports failures in a
 * message box. When the run's Completed event fires, the handler detaches itself and calls
 * afterCompleted on the owner's UI thread, provided the owner is not disposed.
 */
using Framework.Automations;
using Framework.Win.Helpers;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Win.Controls.Edit.Automations;

public class GridAutomationRunner(
    Control owner,
    Func<List<object>> rows,
    Func<Type> rowType,
    Func<bool> saveBeforeRun,
    Action afterCompleted)
{
    readonly Control _owner = owner;
    readonly Func<List<object>> _rows = rows;
    readonly Func<Type> _rowType = rowType;
    readonly Func<bool> _saveBeforeRun = saveBeforeRun;
    readonly Action _afterCompleted = afterCompleted;
    bool _isRunning;

    public event EventHandler RunningChanged;

    /// <summary>
    /// RunningChanged is raised only when the value actually changes, so repeated sets of the same
    /// value stay silent.
    /// </summary>
    public bool IsRunning
    {
        get => _isRunning;
        private set
        {
            if (_isRunning == value)
            {
                return;
            }
            _isRunning = value;
            RunningChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public List<Automation> GetChoices()
    {
        Type rowType = _rowType?.Invoke();
        // With no row type delegate, or one returning null, no automations are offered.
        return rowType == null ? [] : AutomationUIHelper.GetAutomations(AutomationPlacement.Grid, rowType);
    }

    public List<object> GetRows()
    {
        // Null rows are dropped, and a missing delegate or a null list gives an empty list.
        return _rows?.Invoke()?.Where(r => r != null).ToList() ?? [];
    }

    public void LoadToRibbon(RibbonControl ribbon)
    {
        // GetRows is passed as a delegate, so rows are read when an automation is triggered, and
        // RunAsync handles each trigger.
        AutomationUIHelper.LoadAutomationsToRibbon(ribbon, AutomationPlacement.Grid, _rowType?.Invoke(),
            GetRows, null, null, RunAsync);
    }

    public async System.Threading.Tasks.Task RunAsync(Automation automation)
    {
        // Returns quietly while a run is in progress, or when the automation or owner is missing
        // or the owner is disposed.
        if (IsRunning || automation == null || _owner == null || _owner.IsDisposed)
        {
            return;
        }
        List<object> targets = GetRows();
        if (targets.Count == 0)
        {
            return;
        }
        Automation run = AutomationUIHelper.ReloadAutomation(automation);
        if (run == null)
        {
            return;
        }

        IsRunning = true;
        try
        {
            // Removing before adding keeps the handler attached once even if the reloaded instance
            // is the same object as an earlier run.
            run.Completed -= Automation_Completed;
            run.Completed += Automation_Completed;
            await AutomationUIHelper.ExecuteAutomation(run, targets, _saveBeforeRun);
        }
        catch (Exception ex)
        {
            // On failure the handler is detached and the error text is shown against the owner's
            // form.
            run.Completed -= Automation_Completed;
            XtraMessageBox.Show(_owner.FindForm(), ex.Message,
                Framework.Localization.Messages.Automation.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            IsRunning = false;
        }
    }

    void Automation_Completed(object sender, EventArgs e)
    {
        if (sender is not Automation completed)
        {
            return;
        }
        // The handler detaches itself, so each subscription serves one completion.
        completed.Completed -= Automation_Completed;
        if (_owner == null || _owner.IsDisposed)
        {
            return;
        }
        if (_owner.InvokeRequired)
        {
            // BeginInvoke queues the call on the owner's thread without waiting for it.
            _owner.BeginInvoke(new Action(AfterCompleted));
        }
        else
        {
            AfterCompleted();
        }
    }

    void AfterCompleted()
    {
        // Checked again because a queued call can run after the owner was disposed.
        if (_owner.IsDisposed)
        {
            return;
        }
        _afterCompleted?.Invoke();
    }
}
