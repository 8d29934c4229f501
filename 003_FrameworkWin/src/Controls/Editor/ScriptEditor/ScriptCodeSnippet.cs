/*
 * Defines the named code templates the script editor can expand from a short keyword. Each
 * template marks editable fields as $name$ placeholders, and a field that appears more than once
 * shares one name, as $session$ does in the XPO templates. Templates use bare "\n" line breaks and
 * four-space indentation. The Defaults list has one shortcut per control-flow, output, parameter
 * and XPO data-access pattern.
 */
#region Imports

using System.Collections.Generic;

#endregion

namespace Framework.Win.Controls.Editor.ScriptEditor {
public sealed class ScriptCodeSnippet {
    public ScriptCodeSnippet(string shortcut, string template) {
        Shortcut = shortcut;
        Template = template;
    }
    public string Shortcut { get; }
    public string Template { get; }
    /// <summary>
    /// A single static list that all callers share, so adding or removing entries changes the
    /// snippets everywhere. The "param" template indexes the parameters array that ScriptGlobals
    /// exposes.
    /// </summary>
    public static List<ScriptCodeSnippet> Defaults { get; } = [
        new ScriptCodeSnippet("if", "if ($condition$)\n{\n    $body$\n}"),
        new ScriptCodeSnippet("else", "else\n{\n    $body$\n}"),
        new ScriptCodeSnippet("for", "for (int i = 0; i < $count$; i++)\n{\n    $body$\n}"),
        new ScriptCodeSnippet("foreach", "foreach (var $item$ in $collection$)\n{\n    $body$\n}"),
        new ScriptCodeSnippet("while", "while ($condition$)\n{\n    $body$\n}"),
        new ScriptCodeSnippet("try", "try\n{\n    $body$\n}\ncatch (Exception ex)\n{\n    $handler$\n}"),
        new ScriptCodeSnippet("tryf", "try\n{\n    $body$\n}\nfinally\n{\n    $cleanup$\n}"),
        new ScriptCodeSnippet("using", "using (var $name$ = $expression$)\n{\n    $body$\n}"),
        new ScriptCodeSnippet("switch", "switch ($value$)\n{\n    case $case$:\n        break;\n    default:\n        break;\n}"),
        new ScriptCodeSnippet("cw", "Console.WriteLine($text$);"),
        new ScriptCodeSnippet("param", "var $name$ = parameters[$index$];"),
        new ScriptCodeSnippet("ret", "return $value$;"),
        new ScriptCodeSnippet("getobj", "var $obj$ = $session$.GetObjectByKey<$Type$>($key$);"),
        new ScriptCodeSnippet("findobj", "var $obj$ = $session$.FindObject<$Type$>(CriteriaOperator.Parse(\"$criteria$\"));"),
        new ScriptCodeSnippet("xpcol", "var $items$ = new XPCollection<$Type$>($session$, CriteriaOperator.Parse(\"$criteria$\"));"),
        new ScriptCodeSnippet("xpquery", "var $items$ = new XPQuery<$Type$>($session$).Where(x => $condition$).ToList();"),
        new ScriptCodeSnippet("uow", "using (var uow = new UnitOfWork($session$.DataLayer))\n{\n    $body$\n    uow.CommitChanges();\n}"),
        new ScriptCodeSnippet("foreachdet", "foreach (var $detail$ in $master$.$Details$)\n{\n    $body$\n}"),
    ];
}
}
