/*
 * Wraps a Roslyn namespace symbol so the editor can hold it as a node object.
 */
#region Imports

using Microsoft.CodeAnalysis;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
internal sealed class ScriptNamespaceNode {
    public ScriptNamespaceNode(INamespaceSymbol @namespace) {
        Namespace = @namespace;
    }
    public INamespaceSymbol Namespace { get; }
}
}
