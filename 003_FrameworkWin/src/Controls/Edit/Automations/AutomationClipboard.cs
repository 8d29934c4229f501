/*
 * Copies automation items (actions, variables, validities, value assignments) to the Windows
 * clipboard as XML and reads them back. The XML sits in an envelope that records the item's type
 * name. Creating an item from the envelope deserializes it, restores its parents and gives it and
 * every nested item a fresh Guid, rewriting internal Guid references through an old-to-new map.
 * Tree-walking helpers list every item under a root and the Guids each one references. They find
 * references a pasted item cannot resolve in a target automation, and items that depend on a
 * subtree about to be deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Framework.Automations;

namespace Framework.Win.Controls.Edit.Automations
{
  public class AutomationClipboardData
  {
    public string ItemType { get; set; }
    public string ItemXml { get; set; }
  }

  static class AutomationClipboard
  {
    const string ClipboardFormat = "Framework.Automations.Item";
    /// <summary>
    /// Matching is by exact runtime type, so a subclass of these types cannot be copied.
    /// </summary>
    static readonly Type[] SupportedTypes = new Type[]
    {
      typeof(AutomationAction),
      typeof(AutomationVariable),
      typeof(AutomationValidity),
      typeof(AutomationValueAssignment)
    };

    public static bool CanCopy(object item) =>
      item != null && SupportedTypes.Contains(item.GetType());

    public static bool Copy(AutomationBase item)
    {
      if (!CanCopy(item))
      {
        return false;
      }

      // Only the short type name is stored; GetItemType later matches it by Name against
      // SupportedTypes.
      AutomationClipboardData data = new AutomationClipboardData
      {
        ItemType = item.GetType().Name,
        ItemXml = Serialize(item, item.GetType())
      };
      DataObject dataObject = new DataObject();
      // The custom format carries the whole envelope as a UTF-8 stream, while SetText adds the
      // bare item XML as plain text.
      dataObject.SetData(ClipboardFormat, new MemoryStream(Encoding.UTF8.GetBytes(Serialize(data, typeof(AutomationClipboardData)))));
      dataObject.SetText(data.ItemXml);
      try
      {
        // The data stays on the clipboard after the application exits, and setting it is tried 5
        // times, 100 ms apart. Any exception makes Copy return false.
        Clipboard.SetDataObject(dataObject, true, 5, 100);
        return true;
      }
      catch
      {
        return false;
      }
    }

    public static AutomationClipboardData Read()
    {
      try
      {
        if (!Clipboard.ContainsData(ClipboardFormat))
          return null;

        object data = Clipboard.GetDataObject()?.GetData(ClipboardFormat);
        // The format's data may come back as a MemoryStream or another Stream; anything else
        // yields null and so a null result.
        string xml = data switch
        {
          MemoryStream stream => Encoding.UTF8.GetString(stream.ToArray()),
          Stream stream => ReadText(stream),
          _ => null,
        };
        // Trailing NUL characters are removed so they never reach the XML parser.
        xml = xml?.TrimEnd('\0');
        if (string.IsNullOrEmpty(xml))
          return null;

        var clipboardData = Deserialize(xml, typeof(AutomationClipboardData)) as AutomationClipboardData;
        // An envelope whose ItemType names no supported type is treated like empty clipboard data.
        return GetItemType(clipboardData) == null ? null : clipboardData;
      }
      catch
      {
        return null;
      }
    }

    static string ReadText(Stream stream)
    {
      using StreamReader reader = new StreamReader(stream, Encoding.UTF8);
      return reader.ReadToEnd();
    }

    public static Type GetItemType(AutomationClipboardData data) =>
      data == null ? null : SupportedTypes.FirstOrDefault(t => t.Name == data.ItemType);

    public static (AutomationBase Item, Dictionary<Guid, Guid> Guids) CreateItem(AutomationClipboardData data)
    {
      Type itemType = GetItemType(data);
      if (itemType == null)
      {
        return (null, null);
      }

      // Malformed ItemXml makes Deserialize throw out of this method. XML that does not yield an
      // AutomationBase returns (null, null).
      var item = Deserialize(data.ItemXml, itemType) as AutomationBase;
      if (item == null)
      {
        return (null, null);
      }

      (item as AutomationUpperBase)?.RestoreParents();

      // The returned map lets callers translate old Guids to the new ones.
      var guids = AssignNewGuids(item);

      return (item, guids);
    }

    public static List<AutomationBase> FindUnresolvedReferences(AutomationBase root, Automation automation)
    {
      // An item is unresolved when any non-empty Guid it references is absent from the target
      // automation. A source is reported as its parent, and Distinct removes repeats.
      var known = new HashSet<Guid>(GetAllItems(automation).Select(i => i.Guid));
      return GetAllItems(root)
        .Where(item => GetUsedReferences(item).Any(g => g != Guid.Empty && !known.Contains(g)))
        .Select(item => item is AutomationSource s && s.Parent != null ? s.Parent : item)
        .Distinct()
        .ToList();
    }

    /// <summary>
    /// Comparison ignores case and a numeric suffix starts at 2. For example, "Total" with existing
    /// "total" and "Total2" returns "Total3". A null or empty name is returned unchanged.
    /// </summary>
    public static string GetUniqueName(string name, IEnumerable<string> existingNames)
    {
      if (string.IsNullOrEmpty(name))
      {
        return name;
      }

      var names = new HashSet<string>(existingNames.Where(n => n != null), StringComparer.OrdinalIgnoreCase);
      if (!names.Contains(name))
      {
        return name;
      }

      int suffix = 2;
      while (names.Contains(name + suffix))
      {
        suffix++;
      }

      return name + suffix;
    }

    /// <summary>
    /// In the first pass every item gets a new Guid, and each non-empty old Guid is mapped to its
    /// first item's new Guid. In the second pass every Guid reference property whose value is in
    /// the map is rewritten. References to Guids outside the copied tree keep their old values.
    /// </summary>
    static Dictionary<Guid, Guid> AssignNewGuids(AutomationBase root)
    {
      var items = GetAllItems(root).ToList();
      Dictionary<Guid, Guid> map = new Dictionary<Guid, Guid>();
      foreach (var item in items)
      {
        var newGuid = Guid.NewGuid();
        if (item.Guid != Guid.Empty && !map.ContainsKey(item.Guid))
          map[item.Guid] = newGuid;
        item.Guid = newGuid;
      }

      foreach (var item in items)
      {
        foreach (var property in GetReferenceProperties(item))
        {
          var old = (Guid)property.GetValue(item);
          if (map.TryGetValue(old, out Guid newGuid))
            property.SetValue(item, newGuid);
        }
      }

      return map;
    }

    /// <summary>
    /// Returns items outside the subtree rooted at item that reference any Guid inside it, with
    /// sources reported as their parents. A subtree with only empty Guids returns an empty list.
    /// </summary>
    public static List<AutomationBase> FindItemsUsing(AutomationBase automation, AutomationBase item)
    {
      var itemsToDelete = GetAllItems(item).ToList();
      var deletedGuids = new HashSet<Guid>(itemsToDelete.Select(i => i.Guid).Where(g => g != Guid.Empty));
      if (deletedGuids.Count == 0)
      {
        return new List<AutomationBase>();
      }

      return GetAllItems(automation)
        .Where(i => !itemsToDelete.Contains(i) && GetUsedReferences(i).Any(deletedGuids.Contains))
        .Select(i => i is AutomationSource s && s.Parent != null ? s.Parent : i)
        .Distinct()
        .ToList();
    }

    /// <summary>
    /// The walk is depth-first: root, then an action's source and assignments, then variables,
    /// validities and each child action recursively. Each collection is copied with ToList before
    /// yielding, so callers may change it while enumerating.
    /// </summary>
    public static IEnumerable<AutomationBase> GetAllItems(AutomationBase root)
    {
      if (root == null)
        yield break;

      yield return root;
      if (root is AutomationAction action)
      {
        if (action.Source != null)
          yield return action.Source;

        foreach (var assignment in action.ValueAssignments.ToList())
          yield return assignment;
      }

      if (root is AutomationUpperBase upperBase)
      {
        foreach (var variable in upperBase.Variables.ToList())
          yield return variable;
        foreach (var validity in upperBase.Validities.ToList())
          yield return validity;
        foreach (var actionItem in upperBase.Actions.ToList())
        {
          foreach (var child in GetAllItems(actionItem))
            yield return child;
        }
      }
    }

    /// <summary>
    /// Each item yields at most one Guid, chosen by its type and input type. Input types other than
    /// action-like or Variable yield nothing.
    /// </summary>
    static IEnumerable<Guid> GetUsedReferences(AutomationBase item)
    {
      switch (item)
      {
        case AutomationSource source:
          if (IsActionReference(source.SourceType))
            yield return source.ActionGuid;
          else if (source.SourceType == AutomationInputType.Variable)
            yield return source.VariableGuid;
          break;
        case AutomationValueAssignment assignment:
          if (IsActionReference(assignment.Type))
            yield return assignment.ActionGuid;
          else if (assignment.Type == AutomationInputType.Variable)
            yield return assignment.VariableGuid;
          break;
        case AutomationVariable variable:
          if (IsActionReference(variable.Type))
            yield return variable.ActionGuid;
          break;
        case AutomationAction action:
          if (action.IsWebRequest)
            yield return action.WebRequestVariableGuid;
          break;
        case Automation automation:
          if (automation.IsPlacedOnEventWithParameter)
            yield return automation.EventParameterVariable;
          break;
      }
    }

    /// <summary>
    /// Query and Variation inputs point at an action, and a null type counts as neither.
    /// </summary>
    static bool IsActionReference(AutomationInputType? type) =>
      type == AutomationInputType.Query || type == AutomationInputType.Variation;

    /// <summary>
    /// Selects every public, readable, writable, non-indexed Guid property except the item's own
    /// Guid. On actions it also skips ActionGuid and VariableGuid, so these keep their values when
    /// Guids are reassigned.
    /// </summary>
    static IEnumerable<PropertyInfo> GetReferenceProperties(AutomationBase item) =>
      item.GetType().GetProperties()
        .Where(p => p.PropertyType == typeof(Guid) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != nameof(AutomationBase.Guid) && (!(item is AutomationAction) || (p.Name != nameof(AutomationAction.ActionGuid) && p.Name != nameof(AutomationAction.VariableGuid))));

    /// <summary>
    /// A new XmlSerializer is built for the given type on every call, as in Deserialize.
    /// </summary>
    static string Serialize(object value, Type type)
    {
      var serializer = new XmlSerializer(type);
      using StringWriter writer = new StringWriter();
      serializer.Serialize(writer, value);
      return writer.ToString();
    }

    static object Deserialize(string xml, Type type)
    {
      var serializer = new XmlSerializer(type);
      using StringReader reader = new StringReader(xml);
      return serializer.Deserialize(reader);
    }
  }
}
