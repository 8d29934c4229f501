/*
 * Holds the per-item state of an automation run, and a snapshot that can roll a database session
 * back to an earlier point. AutomationSessionMark.Take records which objects the session has
 * queued for saving, along with the writable persistent values of each one. DiscardChangesSince
 * later drops anything queued after that snapshot and writes the recorded values back. The run
 * state keeps two such marks as internal properties.
 */
namespace Framework.Automations;

public class AutomationItemRunState
{
    public UIActionResult UserAnswer { get; set; }
    public object RuntimeSource { get; set; }
    public bool IsRunning { get; set; }
    public string LogGroupInfo { get; set; }
    public bool IsBatchRun { get; set; }
    public bool SaveRequestedByCalledAutomation { get; set; }
    internal AutomationSessionMark PendingBeforeRun { get; set; }
    internal AutomationSessionMark PendingBeforeRecord { get; set; }
    public object ResultObject { get; set; }
    public string LogGroupLabel { get; set; }
    public int LogExecutionCount { get; set; }
    public Automation CalledAutomation { get; set; }
    public string CalledAutomationFile { get; set; }
    public object Value { get; set; }
    public bool ValidityResult { get; set; }
    public string FailureMessage { get; set; }
    public AutomationValidityFailureAction? RuntimeFailureAction { get; set; }
    public bool ValidityEvaluated { get; set; }
    public List<AutomationValidityFailure> ValidityFailures { get; set; }
    /// <summary>
    /// Result and ResultObjects start as empty instances, so readers need no null check unless a
    /// caller assigns null.
    /// </summary>
    public AutomationUpperBaseResult Result { get; set; } = new AutomationUpperBaseResult();
    public List<object> ResultObjects { get; set; } = new List<object>();
}

internal sealed class AutomationSessionMark
{
    /// <summary>
    /// Objects that were in the save list when Take ran. They are compared by reference, so an
    /// entity that overrides Equals cannot make a newly queued object look as if it was already
    /// pending.
    /// </summary>
    private readonly HashSet<object> _pending;
    /// <summary>
    /// For each pending BaseDBItem, the member/value pairs captured at Take time, in the order
    /// GetValues returned them.
    /// </summary>
    private readonly List<(Framework.XPO.BaseDBItem Item, List<(DevExpress.Xpo.Metadata.XPMemberInfo Member, object Value)> Values)> _values;

    private AutomationSessionMark(HashSet<object> pending, List<(Framework.XPO.BaseDBItem Item, List<(DevExpress.Xpo.Metadata.XPMemberInfo Member, object Value)> Values)> values)
    {
        _pending = pending;
        _values = values;
    }

    public static AutomationSessionMark Take(Framework.XPO.DBItemSession session)
    {
        // The save list is copied once, so the identity set and the value snapshot are built from
        // the same objects.
        var pending = ((DevExpress.Xpo.Session)session).GetObjectsToSave().Cast<object>().ToList();
        var values = pending
            .OfType<Framework.XPO.BaseDBItem>()
            .Select(item => (item, GetValues(session, item)))
            .ToList();
        return new AutomationSessionMark(new HashSet<object>(pending, ReferenceEqualityComparer.Instance), values);
    }

    private static List<(DevExpress.Xpo.Metadata.XPMemberInfo Member, object Value)> GetValues(DevExpress.Xpo.Session session, Framework.XPO.BaseDBItem item)
    {
        return session.GetClassInfo(item)
            .PersistentProperties
            .Cast<DevExpress.Xpo.Metadata.XPMemberInfo>()
            .Where(member => !member.IsKey && !member.IsReadOnly && !member.IsDelayed)
            .Select(member => (member, member.GetValue(item)))
            .ToList();
    }

    public void DiscardChangesSince(Framework.XPO.DBItemSession session)
    {
        // Automation processing is switched off during the rollback, and the previous setting is
        // restored in the finally block even if a reload or SetValue throws.
        bool processAutomations = session.ProcessAutomations;
        session.ProcessAutomations = false;
        try
        {
            // Anything now queued but absent from the mark was added since Take. The list is
            // materialized first because the loop removes these items from the save list.
            var added = ((DevExpress.Xpo.Session)session).GetObjectsToSave().OfType<Framework.XPO.BaseDBItem>().Where(item => !_pending.Contains(item)).ToList();
            foreach (var item in added)
            {
                // IsNew is read before removal. New objects are only dropped from the save list,
                // while existing ones are also reloaded to drop their in-memory edits.
                bool isNew = item.IsNew(session);
                ((DevExpress.Xpo.Session)session).RemoveFromSaveList(item);
                if (!isNew) ((DevExpress.Xpo.Session)session).Reload(item);
            }

            foreach (var row in _values)
            {
                foreach (var value in row.Values)
                {
                    // Values are compared with object.Equals and written only when they differ.
                    // For example, a member that held 5 at Take and now holds 7 is set back to 5,
                    // while one still at 5 is left untouched.
                    if (!Equals(value.Member.GetValue(row.Item), value.Value)) value.Member.SetValue(row.Item, value.Value);
                }
            }
        }
        finally
        {
            session.ProcessAutomations = processAutomations;
        }
    }
}
