/*
 * Parses a JSON string and shows it as a fully expanded tree: ShowJson clears the control and
 * passes the parsed root to Node, which calls itself once for each child token.
 */
using Newtonsoft.Json.Linq;

namespace Framework.Win.Controls.Base;

/// <summary>
/// A tree of a JSON document: objects and arrays as branches, values as "name: value" leaves.
/// </summary>
public class JsonTreeView : TreeView
{
    public void ShowJson(string json)
    {
        // BeginUpdate and EndUpdate wrap the rebuild so the control redraws once. A null, empty or
        // blank string leaves the tree empty.
        BeginUpdate();
        Nodes.Clear();
        if (!string.IsNullOrWhiteSpace(json))
        {
            TreeNode root = Node("JSON", JToken.Parse(json));
            Nodes.Add(root);
            root.ExpandAll();
        }
        EndUpdate();
    }

    static TreeNode Node(string name, JToken token)
    {
        // For {"a":[1,null]} the tree is JSON, then a [2], then the leaves [0]: 1 and [1]: null,
        // because a JSON null has a null Value.
        if (token is JValue value)
            return new TreeNode($"{name}: {value.Value ?? "null"}");

        TreeNode node = new(token is JArray array ? $"{name} [{array.Count}]" : name);
        if (token is JObject obj)
            foreach (JProperty property in obj.Properties())
                node.Nodes.Add(Node(property.Name, property.Value));
        else
            for (int i = 0; i < token.Count(); i++)
                node.Nodes.Add(Node($"[{i}]", token[i]));
        return node;
    }
}
