/*
 * Supporting types for running automations: event args that carry progress, user-interaction and
 * UI requests between the engine and its host, result objects with outcome, stop and skip flags,
 * and a reflection helper for dotted member paths. AutomationFieldMember is created by For, which
 * checks the path against declared types, and then GetValue and SetValue walk live objects.
 * UIActionEventArgs has settable Result and ApplyToAll so a handler can answer through them.
 */
using Framework.Entities;
using Framework.Enums;

namespace Framework.Automations;

/// <summary>
/// A property offered to the expression editors: name and type.
/// </summary>
public class ObjectProperty(string name, Type type)
{
    public string Name { get; set; } = name;
    public Type Type { get; set; } = type;
    /// <summary>
    /// string is excluded because it is itself IEnumerable; e.g. List&lt;int&gt; counts as a list,
    /// while string and null do not.
    /// </summary>
    public bool IsList => Type != null && Type != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(Type);
}

public class AutomationProgressEventArgs : EventArgs
{
    public AutomationProgressEventArgs(NotificationType nt, string message, AutomationBase automationBase)
    {
        Type = nt;
        Message = message;
        Sender = automationBase;
    }

    /// <summary>
    /// Chains to the first constructor, so this form always reports NotificationType.Error.
    /// </summary>
    public AutomationProgressEventArgs(Exception ex, string message, AutomationBase automationBase) : this(NotificationType.Error, message, automationBase)
    {
        Exception = ex;
    }

    public AutomationBase Sender { get; }
    public NotificationType Type { get; }
    public string Message { get; }
    public Exception Exception { get; }
}

/// <summary>
/// Run result of an automation or of one of its items.
/// </summary>
public class AutomationUpperBaseResult
{
    /// <summary>
    /// A fresh result counts as success until Fail or Stop is called.
    /// </summary>
    public AutomationOutcome Outcome { get; set; } = AutomationOutcome.Success;
    public bool Stopped { get; private set; }
    public bool Skipped { get; private set; }
    public bool Success => Outcome == AutomationOutcome.Success;
    public bool IsFailure => Outcome == AutomationOutcome.Failure;

    public void Fail() => Outcome = AutomationOutcome.Failure;
    public void Succeed() => Outcome = AutomationOutcome.Success;
    /// <summary>
    /// Stop also fails the outcome; Skip leaves Outcome unchanged, and a later Succeed clears the
    /// failure while Stopped stays true.
    /// </summary>
    public void Stop() { Stopped = true; Outcome = AutomationOutcome.Failure; }
    public void Skip() => Skipped = true;
}

/// <summary>
/// A computed input value, or the error met computing it.
/// </summary>
public class AutomationInputTypeValue
{
    public object Value { get; set; }
    public string ErrorMessage { get; set; }
    public Type ValueType { get; set; }
    public string ApplyAt { get; set; }
    public AutomationAction FromUpperBase { get; set; }

    /// <summary>
    /// string is matched before IEnumerable so text isn't split into characters; a list of 1 and 2
    /// shows as "1, 2".
    /// </summary>
    public string GetValueDisplayText() => Value switch
    {
        null => "null",
        string s => s,
        System.Collections.IEnumerable list => string.Join(", ", list.Cast<object>()),
        _ => Value.ToString()
    };
}

public class AutomationActionCustomScriptResult
{
    public string Message { get; set; }
    public bool Success { get; set; }
    public object ReturnObject { get; set; }
}

/// <summary>
/// Reads and writes a field or property of a record, also along a dotted path ("A.B.C").
/// </summary>
public class AutomationFieldMember
{
    private readonly string[] _path;

    private AutomationFieldMember(string[] path, Type type)
    {
        _path = path;
        Type = type;
    }

    public Type Type { get; }

    /// <summary>
    /// Walks each segment through declared member types, starting from the record's runtime type; a
    /// null record, an empty path or any missing segment returns null, otherwise Type is the last
    /// segment's declared type.
    /// </summary>
    public static AutomationFieldMember For(object record, string path)
    {
        if (record == null || string.IsNullOrEmpty(path)) return null;
        var parts = path.Split('.');
        var type = record.GetType();
        foreach (var part in parts)
        {
            type = MemberType(type, part);
            if (type == null) return null;
        }
        return new AutomationFieldMember(parts, type);
    }

    /// <summary>
    /// Public instance members only; a property is preferred over a field of the same name.
    /// </summary>
    private static Type MemberType(Type type, string name)
    {
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
        return type.GetProperty(name, flags)?.PropertyType ?? type.GetField(name, flags)?.FieldType;
    }

    /// <summary>
    /// Looks up on the runtime type of each intermediate object, so a subclass's members are found
    /// although For checked declared types; returns null when neither a property nor a field
    /// exists.
    /// </summary>
    private static object Get(object target, string name)
    {
        var type = target.GetType();
        var property = type.GetProperty(name);
        return property != null ? property.GetValue(target) : type.GetField(name)?.GetValue(target);
    }

    /// <summary>
    /// A null anywhere along the path returns null instead of throwing.
    /// </summary>
    public object GetValue(object target)
    {
        foreach (var part in _path)
        {
            if (target == null) return null;
            target = Get(target, part);
        }
        return target;
    }

    public void SetValue(object target, object value)
    {
        // Walks to the owner of the last segment; a null owner or a missing member makes the set
        // do nothing, and value reaches reflection unconverted.
        for (var i = 0; i < _path.Length - 1 && target != null; i++) target = Get(target, _path[i]);
        if (target == null) return;
        var name = _path[_path.Length - 1];
        var property = target.GetType().GetProperty(name);
        if (property != null) property.SetValue(target, value);
        else target.GetType().GetField(name)?.SetValue(target, value);
    }
}

public class AutomationUserInteractionEventArgs(AutomationUserInteractionType type) : EventArgs
{
    public AutomationUserInteractionType Type { get; } = type;
    public AutomationUserBaseArgs AutomationUserBaseArgs { get; set; }
}

public class AutomationUserBaseArgs
{
    public string Caption { get; set; }
}

public class AutomationUserParametersArgs : AutomationUserBaseArgs
{
    public List<UserParameter> UserParameters { get; set; } = [];
    public List<ParameterCondition> ParameterConditions { get; set; } = [];
}

/// <summary>
/// Settings of a file variable: which dialog, the starting folder and the file filter.
/// </summary>
public class AutomationUserFile
{
    public string ExtensionFilter { get; set; }
    public string InitialPath { get; set; }
    public FileDialogType Type { get; set; }
}

/// <summary>
/// Marker type of a printer variable.
/// </summary>
public class AutomationPrinterDialog
{
}

public interface IAutomationItemCollection
{
    AutomationUpperBase Owner { get; }
    void SetOwner(AutomationUpperBase owner);
}

/// <summary>
/// A list of automation items kept in the order of their Index.
/// </summary>
public class AutomationSortedCollection<T> : List<T> where T : AutomationBase
{
    public void SortItems()
    {
        // Items without an Index sort last; OrderBy is stable, so equal indexes keep their current
        // order.
        var sorted = this.OrderBy(item => item.Index ?? int.MaxValue).ToList();
        Clear();
        base.AddRange(sorted);
    }
}

public class UIActionEventArgs(UIActionType type, object[] arguments) : EventArgs
{
    public UIActionType Type { get; } = type;
    public AutomationAction.Commands Command => (AutomationAction.Commands)(int)Type;
    /// <summary>
    /// A null argument array becomes empty, so handlers can index Arguments without a null check.
    /// </summary>
    public object[] Arguments { get; } = arguments ?? [];
    public UIActionResult? Result { get; set; }
    public bool ApplyToAll { get; set; }
}
