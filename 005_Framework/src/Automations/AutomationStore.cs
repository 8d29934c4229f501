/*
 * Stores automations as AutomationDBItem rows, addressed by a file-like reference. GetFilename
 * reduces every reference to a bare name, and Find matches that name against the Filename column.
 * Each public method opens and disposes its own session. The listing methods re-append the .msap
 * extension, and Save and Delete set GlobalVariables.Automations to null after committing.
 */
using DevExpress.Xpo;
using Framework.Entities.Automations;
using Framework.XPO;

namespace Framework.Automations;

/// <summary>
/// FileName carries the .msap extension, and Description comes from the row's Name.
/// </summary>
public class AutomationFileInfo
{
    public string FileName { get; set; }
    public string Description { get; set; }
}

public static class AutomationStore
{
	/// <summary>
	/// A null or empty reference is returned unchanged. Otherwise the reference is trimmed,
	/// everything up to the last slash or backslash is cut, and a trailing .msap is removed
	/// case-insensitively. For example, " C:\flows/Order.MSAP " becomes "Order". Input made only of
	/// whitespace becomes an empty string.
	/// </summary>
	public static string GetFilename(string reference)
	{
		if (string.IsNullOrEmpty(reference))
		{
			return reference;
		}

		string name = reference.Trim();

		int pathSeparatorIndex = name.LastIndexOfAny(['\\', '/']);
		if (pathSeparatorIndex >= 0)
		{
			name = name.Substring(pathSeparatorIndex + 1);
		}

		const string extension = ".msap";
		if (name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
		{
			name = name.Substring(0, name.Length - extension.Length);
		}

		return name;
	}

    private static AutomationDBItem Find(DevExpress.Xpo.Session session, string reference)
    {
        string filename = GetFilename(reference);
        // A blank name returns null without querying, so every caller treats it as "not found".
        if (string.IsNullOrEmpty(filename))
        {
            return null;
        }

        return session.FindObject<AutomationDBItem>(DevExpress.Data.Filtering.CriteriaOperator.Parse("[Filename] = ?", filename));
    }

    public static bool Exists(string reference)
    {
        // A blank reference is rejected before any session is opened.
        if (string.IsNullOrEmpty(GetFilename(reference))) return false;

        using var session = XPOHelper.CreateSession();
        return Find(session, reference) != null;
    }

    public static bool IsTaken(string reference, int exceptId)
    {
        using var session = XPOHelper.CreateSession();
        var existing = Find(session, reference);
        // The name counts as taken only if a different row holds it, so the row being edited,
        // identified by exceptId, does not block itself. A blank reference is never taken.
        return existing != null && existing.AutomationDBItemId != exceptId;
    }

    public static string GetXml(string reference)
    {
        using var session = XPOHelper.CreateSession();
        // Returns null when no row matches.
        return Find(session, reference)?.Data;
    }

    public static Automation Load(string reference)
    {
        using var session = XPOHelper.CreateSession();
        var entity = Find(session, reference);
        if (entity == null) return null;

        var automation = new Automation();
        // The row's stored Filename is passed to LoadFromXml, not the caller's raw reference.
        automation.LoadFromXml(entity.Data, entity.Filename);
        return automation;
    }

    public static List<string> GetFileList()
    {
        using var session = XPOHelper.CreateSession();
        // Only the Filename column is queried. Filtering, sorting and adding the extension happen
        // in memory, and the sort runs on the bare names before .msap is appended.
        return new XPQuery<AutomationDBItem>(session)
            .Select(a => a.Filename)
            .ToList()
            .Where(f => !string.IsNullOrEmpty(f))
            .Select(f => f)
            .OrderBy(f => f)
            .Select(f => f + ".msap")
            .ToList();
    }

    public static List<AutomationFileInfo> GetFiles()
    {
        var result = new List<AutomationFileInfo>();
        using var session = XPOHelper.CreateSession();
        foreach (var entity in new XPCollection<AutomationDBItem>(session))
        {
            if (string.IsNullOrEmpty(entity.Filename)) continue;
            result.Add(new AutomationFileInfo { FileName = entity.Filename + ".msap", Description = entity.Name });
        }

        // Unlike GetFileList, sorting here is on FileName with the extension already appended.
        return result.OrderBy(f => f.FileName).ToList();
    }

    // Saves under `automation.Filename`. Pass `originalFilename` so a rename
    // updates that row instead of creating a duplicate.
    public static void Save(Automation automation, string originalFilename = null)
    {
        using var session = XPOHelper.CreateSession();
        // The row is looked up by originalFilename, then by automation.Filename, and a new row is
        // created only if both lookups miss. If originalFilename is "A", automation.Filename is
        // "B" and both rows exist, row A is the one written.
        var entity = string.IsNullOrEmpty(originalFilename) ? null : Find(session, originalFilename);
        entity ??= Find(session, automation.Filename) ?? new AutomationDBItem(session);
        entity.Automation = automation;
        entity.Save();
        session.CommitChanges();

        GlobalVariables.Automations = null;
    }

    public static void Delete(string reference)
    {
        using var session = XPOHelper.CreateSession();
        var entity = Find(session, reference);
        // Deleting a reference that matches no row does nothing.
        if (entity == null) return;

        entity.Delete();
        session.CommitChanges();

        GlobalVariables.Automations = null;
    }

    public static List<Automation> LoadEnabled()
    {
        var automations = new List<Automation>();
        using var session = XPOHelper.CreateSession();
        // Every row is parsed, including rows with an empty Filename, and only those whose Enabled
        // flag is set are kept. The result is ordered by Index, then by LocalizedName.
        foreach (var entity in new XPCollection<AutomationDBItem>(session))
        {
            var automation = new Automation();
            automation.LoadFromXml(entity.Data, entity.Filename);
            if (automation.Enabled) automations.Add(automation);
        }

        return automations.OrderBy(s => s.Index).ThenBy(s => s.LocalizedName).ToList();
    }
}
