/*
 * Provides Roslyn-backed editor services for a script buffer: completion and item descriptions,
 * quick info, code fixes and refactorings, signature help, symbol tooltips, references, rename,
 * formatting, classification, compilation, and namespace lookup for unbound type names. Nearly
 * every public request first maps the buffer through a ScriptTextMap built from Prelude. It then
 * pushes the mapped text and the references into one cached AdhocWorkspace document through
 * GetDocumentAsync, which holds a semaphore. The Roslyn work runs on a thread-pool task against
 * the returned immutable Document snapshot, and results are mapped back to buffer coordinates,
 * with anything inside the prelude dropped. The MEF host and the reflection-loaded fix and
 * refactoring providers are static and shared by all instances. The type-name index is cached per
 * instance.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Classification;
using Microsoft.CodeAnalysis.CodeActions;
using Microsoft.CodeAnalysis.CodeFixes;
using Microsoft.CodeAnalysis.CodeRefactorings;
using Microsoft.CodeAnalysis.Completion;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Formatting;
using Microsoft.CodeAnalysis.FindSymbols;
using Microsoft.CodeAnalysis.Host.Mef;
using Microsoft.CodeAnalysis.QuickInfo;
using Microsoft.CodeAnalysis.Rename;
using Microsoft.CodeAnalysis.Text;

namespace Framework.Win.Controls.Editor.ScriptEditor
{
    /// <summary>
    /// Provides code completion for a script using a Roslyn <see cref="AdhocWorkspace"/>.
    /// <para>
    /// The workspace is seeded with the scripting defaults (global usings, <see cref="ScriptGlobals"/>
    /// as host object type) and the prelude. Positions are translated between the editor buffer
    /// and the document.
    /// </para>
    /// </summary>
    internal sealed class ScriptCompletionEngine : IDisposable
    {
        /// <summary>
        /// Serializes every read and write of the workspace, solution, project, document, text and
        /// reference fields in GetDocumentAsync and Dispose. Roslyn work that follows
        /// GetDocumentAsync runs outside this lock, on the immutable Document snapshot it returned.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
        private AdhocWorkspace? _workspace;
        /// <summary>
        /// Immutable solution snapshot, replaced whenever the pushed text or references change;
        /// null until CreateSolution runs and again after disposal.
        /// </summary>
        private Solution? _solution;
        private ProjectId? _projectId;
        private DocumentId? _documentId;
        /// <summary>
        /// Last document text pushed into the solution. It is compared ordinally so that an
        /// unchanged request reuses the existing document and its cached analyses.
        /// </summary>
        private string _text;
        /// <summary>
        /// References currently applied to the project. SameReferences compares them by instance,
        /// not by path.
        /// </summary>
        private List<PortableExecutableReference> _references = new List<PortableExecutableReference>();
        /// <summary>
        /// Set outside the lock by Dispose and read inside it by GetDocumentAsync. Volatile, so a
        /// request started after Dispose sees the flag and returns null.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>C# prelude code merged into the script document. Empty when unset.</summary>
        public string Prelude { get; set; } = string.Empty;

        #region Warm up

        /// <summary>
        /// Bootstraps the Roslyn host (MEF discovery of completion providers, diagnostic analyzers,
        /// signature help providers) on a background thread, so the first completion/diagnostics
        /// request of an editor does not pay the full cold-start cost.
        /// </summary>
        public static void WarmUpServices()
        {
            // Once the lazy host has been created, there is nothing to warm. Otherwise creation is
            // started on a thread-pool task that the caller does not await.
            if (_hostServices.IsValueCreated)
            {
                return;
            }
            // A failure is swallowed here. Because the lazy uses PublicationOnly, exceptions are
            // not cached, so the first real request simply retries the MEF composition.
            _ = Task.Run(() =>
            {
                try
                {
                    _ = _hostServices.Value;
                }
                catch (Exception)
                {
                    // warm-up is best-effort only
                }
            });
        }
        /// <summary>
        /// Builds (or refreshes) the document model for the given source and triggers computation of
        /// its lazy syntax/semantic/compilation analyses, so a later request of any kind
        /// (completion, signature help, symbol lookup, rename, diagnostics, decorations) doesn't
        /// stall on the cold-start cost. Invoked once a document has been idle for a short while.
        /// </summary>
        public Task WarmUpAsync(string text, IReadOnlyCollection<string> referencePaths,
            CancellationToken cancellationToken)
        {
            // Started with CancellationToken.None so the task always runs. GetDocumentAsync checks
            // the caller's token itself, and every exception is swallowed below, so the returned
            // task does not fault.
            return Task.Run(async () =>
            {
                try
                {
                    // The text is mapped exactly as the real requests map it. Otherwise the next
                    // request would push different text, replace the document and discard the
                    // analyses computed here.
                    text = CreateMap(text).Apply(text);
                    Document? document = await GetDocumentAsync(text, referencePaths, cancellationToken)
                        .ConfigureAwait(false);
                    if (document is null)
                    {
                        return;
                    }
                    // Forces parsing, binding and the semantic model. The completion at the end of
                    // the text then makes the completion providers load. Both results are
                    // discarded.
                    _ = await document.GetSemanticModelAsync(cancellationToken).ConfigureAwait(false);
                    CompletionService? service = CompletionService.GetService(document);
                    if (service is not null)
                    {
                        _ = await service.GetCompletionsAsync(document, text.Length,
                                default(CompletionTrigger), (ImmutableHashSet<string>?)null,
                                (Microsoft.CodeAnalysis.Options.OptionSet?)null, cancellationToken)
                            .ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception)
                {
                }
            }, CancellationToken.None);
        }

        #endregion Warm up

        #region Completion

        /// <summary>
        /// Computes completions for the given position in the source.
        /// All processing runs on a background thread, so the editor stays responsive while
        /// Roslyn analyzes the script.
        /// </summary>
        /// <param name="text">The full source code of the editor buffer.</param>
        /// <param name="position">The caret position within <paramref name="text"/>.</param>
        /// <param name="triggerChar">The character typed that triggered the completion request, if any.</param>
        /// <param name="referencePaths">The resolved reference assemblies paths.</param>
        /// <param name="cancellationToken">Cancellation for the request.</param>
        public Task<ScriptCompletionResult?> GetCompletionsAsync(string text, int position, char? triggerChar,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            // Each request runs on the thread pool. Passing the caller's token means a request
            // cancelled before it starts never runs.
            return Task.Run(async () =>
            {
                // The map is rebuilt from the current Prelude on every call, so a changed prelude
                // takes effect on the next request.
                ScriptTextMap map = CreateMap(text);
                Document? document = await GetDocumentAsync(map.Apply(text), referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return null;
                }
                CompletionService? service = CompletionService.GetService(document);
                if (service is null)
                {
                    return null;
                }
                // The caret is clamped to the buffer before mapping: for example, position 50 in a
                // 40-character buffer becomes 40.
                position = Math.Clamp(position, 0, text.Length);
                int offset = map.ToDocument(position);
                // A typed character becomes an insertion trigger, so the providers decide whether
                // it should open a list. With no character, the request counts as an explicit
                // invoke.
                CompletionTrigger trigger = triggerChar.HasValue
                    ? CompletionTrigger.CreateInsertionTrigger(triggerChar.Value)
                    : CompletionTrigger.Invoke;
                CompletionList? list =
                    await service.GetCompletionsAsync(document, offset, trigger, (ImmutableHashSet<string>?)null,
                        (Microsoft.CodeAnalysis.Options.OptionSet?)null, cancellationToken).ConfigureAwait(false);
                // A list computed after the request was cancelled is discarded, so the editor does
                // not show completions for stale text.
                if (list is null || cancellationToken.IsCancellationRequested)
                {
                    return null;
                }
                var seen = new HashSet<string>(StringComparer.Ordinal);
                List<ScriptCompletionEntry> entries = new List<ScriptCompletionEntry>(list.ItemsList.Count);
                foreach (CompletionItem item in list.ItemsList)
                {
                    // Items carrying an inline description, and items that
                    // ScriptCompletionEntry.IsListable rejects, are left out of the list.
                    if (!string.IsNullOrEmpty(item.InlineDescription)
                        || !ScriptCompletionEntry.IsListable(item.DisplayTextPrefix, item.DisplayText, item.DisplayTextSuffix))
                    {
                        continue;
                    }
                    // The key is the display text plus its suffix, so for example "List" with
                    // suffix "<>" gives "List<>" and stays distinct from a plain "List". For
                    // duplicate keys, only the first item in Roslyn's order is kept.
                    string name = item.DisplayText + item.DisplayTextSuffix;
                    if (seen.Add(name))
                    {
                        entries.Add(new ScriptCompletionEntry(name, item.FilterText, item.SortText, item));
                    }
                }
                // Entries are ordered by SortText, ignoring case, with an ordinal comparison of
                // Name as tie-breaker, so equal sort texts still come out in a stable order.
                entries.Sort((a, b) =>
                {
                    int r = string.Compare(a.SortText, b.SortText, StringComparison.OrdinalIgnoreCase);
                    return r != 0 ? r : string.CompareOrdinal(a.Name, b.Name);
                });
                // The start of the span to replace is mapped back to the buffer and clamped to [0,
                // position], so the editor's replacement range cannot begin after the caret.
                int start = Math.Clamp(map.FromDocument(list.Span.Start), 0, position);
                // The Document snapshot is kept in the result. GetDescriptionAsync can then query
                // the same snapshot the items came from, without touching the shared workspace.
                return new ScriptCompletionResult(text, start, entries, document);
            }, cancellationToken);
        }

        /// <summary>
        /// The description text of a completion entry, or null when no completion service is available.
        /// Runs on a background thread.
        /// </summary>
        public static Task<string?> GetDescriptionAsync(ScriptCompletionResult result, ScriptCompletionEntry entry,
            CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                // Uses the document stored in the result rather than the current workspace state,
                // because the CompletionItem belongs to that snapshot's completion list.
                CompletionService? service = CompletionService.GetService(result.Document);
                if (service is null)
                {
                    return null;
                }
                CompletionDescription? description = await service
                    .GetDescriptionAsync(result.Document, entry.Item, cancellationToken)
                    .ConfigureAwait(false);
                return description?.Text;
            }, cancellationToken);
        }

        /// <summary>
        /// Quick info text (sections joined by new lines) for the given position, or null when there is none.
        /// Runs on a background thread.
        /// </summary>
        public Task<string?> GetQuickInfoAsync(string text, int position, IReadOnlyCollection<string> referencePaths,
            CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                ScriptTextMap map = CreateMap(text);
                Document? document = await GetDocumentAsync(map.Apply(text), referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return null;
                }
                QuickInfoService? service = QuickInfoService.GetService(document);
                if (service is null)
                {
                    return null;
                }
                // The caret is clamped in buffer coordinates and only then mapped into the
                // document.
                position = map.ToDocument(Math.Clamp(position, 0, text.Length));
                QuickInfoItem? info = await service.GetQuickInfoAsync(document, position, cancellationToken)
                    .ConfigureAwait(false);
                if (info is null)
                {
                    return null;
                }
                // Sections whose text is empty or whitespace are dropped; if none remain, the
                // result is null rather than an empty tooltip.
                List<string> sections = info.Sections
                    .Select(s => s.Text)
                    .Where(t => !string.IsNullOrWhiteSpace(t))
                    .ToList();
                return sections.Count == 0 ? null : string.Join(Environment.NewLine, sections);
            }, cancellationToken);
        }

        /// <summary>
        /// Fix and refactoring providers are instantiated by reflection on the first code-action
        /// request and shared by all engines. With PublicationOnly, concurrent first calls may each
        /// load them, but only one list is kept.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<CodeFixProvider>> _codeFixProviders =
            new Lazy<IReadOnlyList<CodeFixProvider>>(() => LoadProviders<CodeFixProvider>(typeof(ExportCodeFixProviderAttribute)), LazyThreadSafetyMode.PublicationOnly);
        private static readonly Lazy<IReadOnlyList<CodeRefactoringProvider>> _refactoringProviders =
            new Lazy<IReadOnlyList<CodeRefactoringProvider>>(() => LoadProviders<CodeRefactoringProvider>(typeof(ExportCodeRefactoringProviderAttribute)), LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Code actions (fixes and refactorings) for the given selection. Quick fixes are offered for
        /// the diagnostics on the line of the selection start, so error markers produce their fixes
        /// even when the caret sits elsewhere on that line.
        /// </summary>
        public Task<List<ScriptCodeAction>> GetCodeActionsAsync(string text, int selectionStart, int selectionLength,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                // The result is an empty list rather than null when nothing can be computed.
                List<ScriptCodeAction> result = new List<ScriptCodeAction>();
                ScriptTextMap map = CreateMap(text);
                string source = map.Apply(text);
                Document? document = await GetDocumentAsync(source, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return result;
                }
                // The selection is clamped to the buffer. For example, with 10 characters, start 8
                // and length 5, the length becomes 2.
                selectionStart = Math.Clamp(selectionStart, 0, text.Length);
                selectionLength = Math.Clamp(selectionLength, 0, text.Length - selectionStart);
                int start = map.ToDocument(selectionStart);
                // The selection end is mapped separately. Math.Max below keeps the span valid if
                // mapping ever puts the end before the start.
                int end = selectionLength == 0 ? start : map.ToDocument(selectionStart + selectionLength);
                TextSpan span = TextSpan.FromBounds(start, Math.Max(start, end));
                SemanticModel? semanticModel = await document.GetSemanticModelAsync(cancellationToken).ConfigureAwait(false);
                SourceText? sourceText = await document.GetTextAsync(cancellationToken).ConfigureAwait(false);
                if (semanticModel is null)
                {
                    return result;
                }
                var actions = new List<CodeAction>();
                // The line is taken from the selection start in document coordinates. Every
                // non-hidden diagnostic on that whole line is offered for fixing, not just
                // diagnostics under the selection.
                TextLine line = sourceText.Lines.GetLineFromPosition(start);
                List<Diagnostic> diagnostics = semanticModel
                    .GetDiagnostics(line.Span, cancellationToken)
                    .Where(d => d.Severity != DiagnosticSeverity.Hidden)
                    .ToList();
                // Every provider whose fixable IDs include the diagnostic's ID registers fixes. A
                // provider that throws is skipped, while OperationCanceledException escapes the
                // filter and ends the request.
                foreach (Diagnostic diagnostic in diagnostics)
                {
                    foreach (CodeFixProvider provider in _codeFixProviders.Value
                        .Where(p => SafeFixableIds(p).Contains(diagnostic.Id)))
                    {
                        try
                        {
                            // locked: fixers commonly fan out parallel FixAllAsync tasks that share the context
                            var context = new CodeFixContext(document, diagnostic,
                                (action, _) =>
                                {
                                    lock (actions)
                                    {
                                        actions.Add(action);
                                    }
                                }, cancellationToken);
                            await provider.RegisterCodeFixesAsync(context).ConfigureAwait(false);
                        }
                        catch (Exception exc) when (exc is not OperationCanceledException)
                        {
                        }
                    }
                }
                // Refactorings see the mapped selection span. Cancellation is checked before each
                // provider, since the list of providers can be long.
                foreach (CodeRefactoringProvider provider in _refactoringProviders.Value)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    try
                    {
                        var context = new CodeRefactoringContext(document, span,
                            action =>
                            {
                                lock (actions)
                                {
                                    actions.Add(action);
                                }
                            }, cancellationToken);
                        await provider.ComputeRefactoringsAsync(context).ConfigureAwait(false);
                    }
                    catch (Exception exc) when (exc is not OperationCanceledException)
                    {
                    }
                }
                // Fixes were collected before refactorings, so when a fix and a refactoring share
                // a title, the fix is kept. Duplicate titles are compared ordinally.
                var seen = new HashSet<string>(StringComparer.Ordinal);
                foreach ((string title, CodeAction action) in actions.SelectMany(a => Flatten(a, string.Empty)))
                {
                    // The test runs on the full flattened title, so a group titled for example
                    // "Fix all" is dropped together with every child path under it. The prefixes
                    // are matched ignoring case.
                    if (string.IsNullOrWhiteSpace(title) || _excludedActionPrefixes.Any(p => title.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                    if (seen.Add(title))
                    {
                        result.Add(new ScriptCodeAction(title, action, document, map));
                    }
                    // Checked after each add, so the list holds at most MaxCodeActions entries.
                    if (result.Count >= MaxCodeActions)
                    {
                        break;
                    }
                }
                return result;
            }, cancellationToken);
        }

        /// <summary>
        /// Upper bound on the number of code actions returned by one GetCodeActionsAsync call.
        /// </summary>
        private const int MaxCodeActions = 30;
        /// <summary>
        /// Title prefixes of actions that are not offered in the editor.
        /// </summary>
        private static readonly string[] _excludedActionPrefixes = { "Suppress", "Configure", "Fix all", "Introduce parameter" };

        /// <summary>
        /// Applies a code action produced by <see cref="GetCodeActionsAsync"/> and returns its text
        /// edits, in original-source coordinates so the editor can apply them directly.
        /// (Interactive actions that require user input, e.g. a dialog, are not supported.)
        /// </summary>
        public static Task<List<ScriptTextChange>> ApplyCodeActionAsync(ScriptCodeAction codeAction,
            CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                // Only the first ApplyChangesOperation is used. If there is none, or its solution
                // lacks the script document, no changes are returned.
                System.Collections.Immutable.ImmutableArray<CodeActionOperation> operations =
                    await codeAction.Action.GetOperationsAsync(cancellationToken).ConfigureAwait(false);
                ApplyChangesOperation? apply = operations.OfType<ApplyChangesOperation>().FirstOrDefault();
                Document? changed = apply?.ChangedSolution.GetDocument(codeAction.Document.Id);
                if (changed is null)
                {
                    return new List<ScriptTextChange>();
                }
                // The changed document is diffed against the snapshot stored in the code action,
                // not against the live workspace. The edits then match the text the action was
                // computed for.
                List<ScriptTextChange> changes = await GetChangesAsync(changed, codeAction.Document, cancellationToken)
                    .ConfigureAwait(false);
                // Edits inside the prelude are dropped and the rest are moved back to buffer
                // positions.
                return MapChanges(changes, codeAction.Map);
            }, cancellationToken);
        }

        /// <summary>The fixable diagnostic ids of a provider, tolerating reflection failures.</summary>
        private static IEnumerable<string?> SafeFixableIds(CodeFixProvider provider)
        {
            try
            {
                // A provider whose FixableDiagnosticIds getter throws is treated as fixing
                // nothing, so one faulty provider cannot break the fix loop.
                return provider.FixableDiagnosticIds;
            }
            catch (Exception)
            {
                return Enumerable.Empty<string?>();
            }
        }

        /// <summary>
        /// Leaf actions of a fix/refactoring, with group ancestors (e.g. "Fix all …") joined into the
        /// title as a path so different fixes stay distinguishable. Uses the internal
        /// NestedActions member via reflection.
        /// </summary>
        private static IEnumerable<(string Title, CodeAction Action)> Flatten(CodeAction action, string prefix)
        {
            // A leaf yields its title behind the accumulated path. A group yields nothing itself
            // but extends the path for its children: a group "A" holding "B" yields "A → B".
            List<CodeAction> nested = GetNestedActions(action);
            if (nested.Count == 0)
            {
                yield return (prefix + action.Title, action);
            }
            else
            {
                foreach (CodeAction child in nested)
                {
                    foreach ((string title, CodeAction a) in Flatten(child, prefix + action.Title + " → "))
                    {
                        yield return (title, a);
                    }
                }
            }
        }

        private static List<CodeAction> GetNestedActions(CodeAction action)
        {
            try
            {
                // The property is looked up on the runtime type, public or not, under either name.
                // Any enumerable value is filtered down to its CodeAction elements.
                PropertyInfo? p = action.GetType().GetProperty("NestedActions", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    ?? action.GetType().GetProperty("NestedCodeActions", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // A missing property or a null value gives an empty list, which makes the action a
                // leaf in Flatten.
                return (p?.GetValue(action) as System.Collections.IEnumerable)?.OfType<CodeAction>().ToList() ?? new List<CodeAction>();
            }
            catch (Exception)
            {
                return new List<CodeAction>();
            }
        }

        /// <summary>
        /// Instantiates all (Roslyn internal) providers of the feature assemblies exported with the
        /// given MEF attribute matching the C# language.
        /// </summary>
        private static IReadOnlyList<T> LoadProviders<T>(Type exportAttribute) where T : class
        {
            var result = new List<T>();
            // Only these two feature assemblies are scanned. An assembly that cannot be loaded is
            // skipped.
            foreach (string asmName in new[] { "Microsoft.CodeAnalysis.CSharp.Features", "Microsoft.CodeAnalysis.Features" })
            {
                Type[] types;
                try
                {
                    types = System.Reflection.Assembly.Load(asmName).GetTypes();
                }
                catch (ReflectionTypeLoadException r)
                {
                    // When some types fail to load, the types that did load are still used; the
                    // failed ones appear as null entries and are skipped below.
                    types = r.Types;
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    // Only concrete, closed types assignable to T can be instantiated.
                    if (type == null || type.IsAbstract || type.ContainsGenericParameters
                        || !typeof(T).IsAssignableFrom(type))
                    {
                        continue;
                    }
                    try
                    {
                        // The attribute is read without inheritance. Its Languages property is
                        // fetched by reflection, and a type is kept only when that array contains
                        // "C#"; a missing or null array counts as empty.
                        object? attribute = type.GetCustomAttributes(exportAttribute, false).FirstOrDefault();
                        if (attribute == null
                            || !(exportAttribute.GetProperty("Languages")?.GetValue(attribute) as string[] ?? Array.Empty<string>()).Contains("C#"))
                        {
                            continue;
                        }
                        // A parameterless instance constructor of any accessibility is required.
                        // Types without one, or whose constructor throws, are left out.
                        if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null)
                            ?.Invoke(null) is T instance)
                        {
                            result.Add(instance);
                        }
                    }
                    catch (Exception)
                    {
                        // skip providers we cannot instantiate
                    }
                }
            }
            return result;
        }

        #endregion Completion

        #region Workspace/document management

        /// <summary>Default global usings of a script (the things the editor imports by default).</summary>
        internal static IReadOnlyList<string> DefaultUsings => _defaultUsings;

        private ScriptTextMap CreateMap(string text) => ScriptTextMap.Create(text, Prelude);

        #endregion

        #region Roslyn helpers

        /// <summary>
        /// One MEF host is shared by every workspace the engines create. It is composed from
        /// Roslyn's default assemblies on first use, or earlier through WarmUpServices.
        /// </summary>
        private static readonly System.Lazy<MefHostServices> _hostServices = new System.Lazy<MefHostServices>(() => MefHostServices.Create(MefHostServices.DefaultAssemblies), LazyThreadSafetyMode.PublicationOnly);
        /// <summary>
        /// Applied as global usings through the compilation options in CreateSolution, so scripts
        /// can use these namespaces without using directives.
        /// </summary>
        private static readonly string[] _defaultUsings = new[]
        {
            "System", "System.IO", "System.Text", "System.Text.RegularExpressions", "System.Linq", "System.Collections", "System.Collections.Generic",
            "System.Collections.Concurrent", "System.Threading.Tasks", "System.Reflection", "System.Net", "System.Net.Http"
        };

        private async Task<Document?> GetDocumentAsync(string text, IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            // The wait itself cannot be cancelled; cancellation and disposal are checked once the
            // lock is held.
            await _lock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (_disposed || cancellationToken.IsCancellationRequested)
                {
                    return null;
                }
                // The solution is created lazily on the first request. After Dispose, the
                // _disposed check above returns first, so the solution is not rebuilt.
                if (_solution is null || _projectId is null || _documentId is null)
                {
                    CreateSolution();
                }
                // References are recomputed from the text and paths on every call. They replace
                // the project's references only when the list differs from the last one applied.
                List<PortableExecutableReference> references = ScriptReferences.GetCompletionReferences(text, referencePaths);
                if (!SameReferences(references, _references))
                {
                    _solution = _solution!.WithProjectMetadataReferences(_projectId!, references);
                    _references = references;
                }
                if (!string.Equals(_text, text, StringComparison.Ordinal))
                {
                    // The text is replaced only when it changed. An unchanged request therefore
                    // gets the same document, and the syntax and semantic results already computed
                    // for it, including those forced by WarmUpAsync.
                    _solution = _solution!.WithDocumentText(_documentId!, SourceText.From(text), PreservationMode.PreserveIdentity);
                    _text = text;
                }
                // The caller receives an immutable snapshot, so it can keep working on it after
                // the lock is released and while later requests replace the solution.
                return _solution!.GetDocument(_documentId!);
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Builds a new workspace with one project and one script document. It is called only from
        /// GetDocumentAsync, with the lock held.
        /// </summary>
        private void CreateSolution()
        {
            _workspace = new AdhocWorkspace(_hostServices.Value);
            _projectId = ProjectId.CreateNewId();
            _documentId = DocumentId.CreateNewId(_projectId);
            // DocumentationMode.Parse makes doc comments written in the script part of the syntax,
            // so GetSummary can read them for symbols declared in the script.
            var parseOptions = new CSharpParseOptions(languageVersion: LanguageVersion.Latest, documentationMode: DocumentationMode.Parse, kind: SourceCodeKind.Script);
            var compilationOptions = new CSharpCompilationOptions(
                OutputKind.DynamicallyLinkedLibrary,
                usings: _defaultUsings,
                optimizationLevel: OptimizationLevel.Debug,
                checkOverflow: false,
                allowUnsafe: true,
                metadataReferenceResolver: null!,
                assemblyIdentityComparer: null!,
                strongNameProvider: null!);
            // isSubmission together with the ScriptGlobals host type makes the members of
            // ScriptGlobals visible as globals in the script, as in Roslyn's scripting model.
            ProjectInfo projectInfo = ProjectInfo.Create(
                _projectId,
                VersionStamp.Create(),
                "Script",
                "Script",
                LanguageNames.CSharp,
                compilationOptions: compilationOptions,
                parseOptions: parseOptions,
                isSubmission: true,
                hostObjectType: typeof(ScriptGlobals));
            // The document starts empty; the first GetDocumentAsync call replaces its text with
            // the real script.
            DocumentInfo documentInfo = DocumentInfo.Create(
                _documentId,
                "Script.csx",
                sourceCodeKind: SourceCodeKind.Script,
                loader: TextLoader.From(TextAndVersion.Create(SourceText.From(string.Empty), VersionStamp.Create())));
            _solution = _workspace.CurrentSolution.AddProject(projectInfo).AddDocument(documentInfo);
            // Resetting the cached text and references makes the next comparison in
            // GetDocumentAsync push the actual text and references into the new solution.
            _text = string.Empty;
            _references = new List<PortableExecutableReference>();
        }

        /// <summary>
        /// Lists count as equal only when they hold the same instances at the same positions. Equal
        /// but newly created reference objects count as different and cause a reference update.
        /// </summary>
        private static bool SameReferences(List<PortableExecutableReference> a, List<PortableExecutableReference> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (!ReferenceEquals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Roslyn helpers

        #region IDisposable

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // The flag is set at once, so new requests return null. The workspace itself is torn
            // down on a background task that first waits for the lock, letting an in-flight
            // GetDocumentAsync finish. Dispose does not wait for that task.
            _disposed = true;
            _ = Task.Run(async () =>
            {
                await _lock.WaitAsync().ConfigureAwait(false);
                try
                {
                    _workspace?.Dispose();
                    _workspace = null;
                    _solution = null;
                }
                finally
                {
                    _lock.Release();
                }
            });
        }

        #endregion IDisposable

        #region Analysis

        /// <summary>
        /// Compiles the current source and returns the compilation, for the diagnostics pass.
        /// Runs on a background thread. May be null when it cannot be computed.
        /// </summary>
        public Task<Compilation?> GetCompilationAsync(string text, IReadOnlyCollection<string> referencePaths,
            CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                ScriptTextMap map = CreateMap(text);
                Document? document = await GetDocumentAsync(map.Apply(text), referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                // The compilation is of the mapped document, so it includes the prelude. A caller
                // mapping its diagnostics has to account for that.
                return document is null
                    ? null
                    : await document.Project.GetCompilationAsync(cancellationToken).ConfigureAwait(false);
            }, cancellationToken);
        }

        /// <summary>Returns the classified spans of the given source (display coordinates).</summary>
        public Task<List<ScriptClassifiedSpan>> GetClassificationsAsync(string text, IReadOnlyCollection<string> referencePaths,
            CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                List<ScriptClassifiedSpan> result = new List<ScriptClassifiedSpan>();
                ScriptTextMap map = CreateMap(text);
                string source = map.Apply(text);
                Document? document = await GetDocumentAsync(source, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return result;
                }
                // The whole mapped document is classified. Spans that start in the prelude, or
                // whose classification type is not in _classifications, are skipped. The remaining
                // starts are mapped back to the buffer and their lengths kept.
                IEnumerable<ClassifiedSpan> spans = await Classifier
                    .GetClassifiedSpansAsync(document, new TextSpan(0, source.Length), cancellationToken)
                    .ConfigureAwait(false);
                foreach (ClassifiedSpan span in spans)
                {
                    if (map.IsInPrelude(span.TextSpan.Start) || !_classifications.TryGetValue(span.ClassificationType, out ScriptClassification c))
                    {
                        continue;
                    }
                    result.Add(new ScriptClassifiedSpan(map.FromDocument(span.TextSpan.Start), span.TextSpan.Length, c));
                }
                return result;
            }, cancellationToken);
        }

        /// <summary>
        /// Translates Roslyn classification names into the editor's categories. Names not listed
        /// here, such as keywords, strings or comments, produce no span.
        /// </summary>
        private static readonly Dictionary<string, ScriptClassification> _classifications = new Dictionary<string, ScriptClassification>(StringComparer.Ordinal)
        {
            { ClassificationTypeNames.ClassName, ScriptClassification.Type },
            { ClassificationTypeNames.RecordClassName, ScriptClassification.Type },
            { ClassificationTypeNames.StructName, ScriptClassification.Type },
            { ClassificationTypeNames.RecordStructName, ScriptClassification.Type },
            { ClassificationTypeNames.InterfaceName, ScriptClassification.Type },
            { ClassificationTypeNames.EnumName, ScriptClassification.Type },
            { ClassificationTypeNames.DelegateName, ScriptClassification.Type },
            { ClassificationTypeNames.TypeParameterName, ScriptClassification.Type },
            { ClassificationTypeNames.ModuleName, ScriptClassification.Type },
            { ClassificationTypeNames.MethodName, ScriptClassification.Method },
            { ClassificationTypeNames.ExtensionMethodName, ScriptClassification.Method },
            { ClassificationTypeNames.LocalName, ScriptClassification.Local },
            { ClassificationTypeNames.ParameterName, ScriptClassification.Local },
            { ClassificationTypeNames.PropertyName, ScriptClassification.Member },
            { ClassificationTypeNames.FieldName, ScriptClassification.Member },
            { ClassificationTypeNames.EventName, ScriptClassification.Member },
            { ClassificationTypeNames.EnumMemberName, ScriptClassification.Constant },
            { ClassificationTypeNames.ConstantName, ScriptClassification.Constant },
        };

        /// <summary>
        /// Signature help (parameter info) of the method invocation / object creation at the
        /// caret, or null when the caret is not within an invocation. Runs on a background
        /// thread.
        /// </summary>
        public Task<ScriptSignatureHelp?> GetSignatureHelpAsync(string text, int position,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                ScriptTextMap map = CreateMap(text);
                // The caret is clamped against the original buffer and mapped before text is
                // replaced by the mapped document text.
                position = map.ToDocument(Math.Clamp(position, 0, text.Length));
                text = map.Apply(text);
                Document? document = await GetDocumentAsync(text, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                // An empty document returns null, which also keeps the text.Length - 1 bound below
                // from becoming negative.
                if (document is null || text.Length == 0) return null;
                SyntaxNode? root = await document.GetSyntaxRootAsync(cancellationToken).ConfigureAwait(false);
                SemanticModel? model = await document.GetSemanticModelAsync(cancellationToken).ConfigureAwait(false);
                if (root is null || model is null) return null;
                position = Math.Clamp(position, 0, text.Length);
                // The token just before the caret is used, so a caret right after "(" lands inside
                // that argument list.
                SyntaxToken token = root.FindToken(Math.Clamp(position - 1, 0, text.Length - 1));
                // Argument lists are visited from the innermost outward, so in Foo(Bar(|)) the
                // help describes Bar.
                foreach (ArgumentListSyntax arguments in token.Parent?.AncestorsAndSelf().OfType<ArgumentListSyntax>()
                    ?? Enumerable.Empty<ArgumentListSyntax>())
                {
                    // A list is skipped when the caret is at or before its "(" or after an
                    // existing ")". A missing ")" in an unfinished call leaves the list open.
                    if (position <= arguments.OpenParenToken.SpanStart
                        || (!arguments.CloseParenToken.IsMissing && position > arguments.CloseParenToken.SpanStart))
                    {
                        continue;
                    }
                    // The argument index is the number of commas before the caret: in "Foo(a, b|"
                    // one comma precedes it, giving index 1.
                    int argumentIndex = arguments.Arguments.GetSeparators()
                        .Count(s => s.SpanStart < position);
                    SyntaxNode? parent = arguments.Parent;
                    List<IMethodSymbol> candidates;
                    IMethodSymbol? selected;
                    if (parent is InvocationExpressionSyntax invocation)
                    {
                        // For a call, the candidates are the method group of the called
                        // expression, and the selected overload is the one the call binds to, if
                        // any.
                        candidates = model.GetMemberGroup(invocation.Expression, cancellationToken)
                            .OfType<IMethodSymbol>().ToList();
                        selected = model.GetSymbolInfo(invocation, cancellationToken).Symbol as IMethodSymbol;
                    }
                    else if (parent is BaseObjectCreationExpressionSyntax creation)
                    {
                        // For object creation, the candidates are the public instance constructors
                        // of the created type.
                        candidates = (model.GetTypeInfo(creation, cancellationToken).Type as INamedTypeSymbol)
                            ?.InstanceConstructors.Where(c => c.DeclaredAccessibility == Accessibility.Public).ToList()
                            ?? new List<IMethodSymbol>();
                        selected = model.GetSymbolInfo(creation, cancellationToken).Symbol as IMethodSymbol;
                    }
                    else
                    {
                        continue;
                    }
                    // When the innermost matching call has no candidates, the search stops instead
                    // of moving to an outer call.
                    if (candidates.Count == 0)
                    {
                        return null;
                    }
                    // When no overload is bound, the one with the fewest parameters that can still
                    // take this argument is chosen: at index 2, overloads with 1, 3 and 4
                    // parameters give the 3-parameter one. A trailing params array always
                    // qualifies. If none fits, the first candidate is used.
                    IMethodSymbol method = selected
                        ?? candidates.Where(m => m.Parameters.Length > argumentIndex
                            || (m.Parameters.Length > 0 && m.Parameters[m.Parameters.Length - 1].IsParams))
                        .OrderBy(m => m.Parameters.Length).FirstOrDefault()
                        ?? candidates[0];
                    // The "(" position is mapped back to the buffer, and the candidate count goes
                    // into the overload note.
                    return BuildSignatureHelp(method, candidates.Count, argumentIndex,
                        map.FromDocument(arguments.OpenParenToken.SpanStart), cancellationToken);
                }
                return null;
            }, cancellationToken);
        }

        private static ScriptSignatureHelp BuildSignatureHelp(IMethodSymbol method, int overloads, int argumentIndex,
            int argumentsStart, CancellationToken cancellationToken)
        {
            SymbolDisplayFormat format = SymbolDisplayFormat.MinimallyQualifiedFormat;
            StringBuilder builder = new StringBuilder();
            // A constructor shows only its type. Other methods show their return type, the simple
            // name of the containing type, the method name and any type arguments.
            if (method.MethodKind == MethodKind.Constructor)
            {
                builder.Append(method.ContainingType!.ToDisplayString(format));
            }
            else
            {
                builder.Append(method.ReturnType.ToDisplayString(format)).Append(' ');
                if (method.ContainingType is not null)
                {
                    builder.Append(method.ContainingType.Name).Append('.');
                }
                builder.Append(method.Name);
                if (method.TypeArguments.Length > 0)
                {
                    builder.Append('<').Append(string.Join(", ", method.TypeArguments.Select(t => t.ToDisplayString(format)))).Append('>');
                }
            }
            builder.Append('(');
            int argumentStart = -1, argumentEnd = -1;
            for (int i = 0; i < method.Parameters.Length; i++)
            {
                IParameterSymbol parameter = method.Parameters[i];
                if (i > 0)
                {
                    builder.Append(", ");
                }
                // For the argument at the caret, the character range of its parameter in the text
                // is recorded. A params parameter stays highlighted for every index at or past it.
                // With no match, both ends stay -1.
                int start = builder.Length;
                builder.Append(parameter.ToDisplayString(format));
                if (i == argumentIndex || (parameter.IsParams && argumentIndex >= i))
                {
                    argumentStart = start;
                    argumentEnd = builder.Length;
                }
            }
            builder.Append(')');
            if (overloads > 1)
            {
                // For example, 3 candidates give "(+2 overloads)" and 2 give "(+1 overload)".
                builder.Append($"   (+{overloads - 1} overload{(overloads > 2 ? "s" : string.Empty)})");
            }
            // For a reduced extension method, the documentation is read from the static method it
            // was reduced from.
            string summary = GetSummary(method.ReducedFrom ?? method, cancellationToken);
            if (summary.Length > 0)
            {
                builder.Append('\n').Append(summary);
            }
            return new ScriptSignatureHelp(builder.ToString(), argumentStart, argumentEnd, argumentsStart);
        }

        /// <summary>
        /// Summaries longer than this are cut and end in "...".
        /// </summary>
        private const int MaxSummaryLength = 300;
        private static readonly Regex _xmlTags = new Regex(@"<[^>]+>", RegexOptions.Compiled);
        private static readonly Regex _whitespace = new Regex(@"\s+", RegexOptions.Compiled);

        /// <summary>The plain text of the symbol's documentation summary, empty when missing.</summary>
        private static string GetSummary(ISymbol symbol, CancellationToken cancellationToken)
        {
            string? xml;
            try
            {
                // Include elements are not expanded. An exception while reading the XML gives an
                // empty summary.
                xml = symbol.GetDocumentationCommentXml(cancellationToken: cancellationToken, expandIncludes: false);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(xml))
            {
                return string.Empty;
            }
            // Only the text between the first "<summary>" and the first "</summary>" is used.
            // Without both, in that order, the summary is empty.
            int start = xml.IndexOf("<summary>", StringComparison.Ordinal);
            int end = xml.IndexOf("</summary>", StringComparison.Ordinal);
            if (start < 0 || end <= start)
            {
                return string.Empty;
            }
            string text = xml.Substring(start + "<summary>".Length, end - start - "<summary>".Length);
            // A self-closing see or seealso whose cref has a one-letter kind prefix is replaced by
            // the last dotted segment of the name: "T:System.String" becomes "String".
            text = Regex.Replace(text, @"<see(also)? cref=""\w:([^""]+)""\s*/>", m => m.Groups[2].Value.Split('.').Last());
            text = _xmlTags.Replace(text, string.Empty);
            text = _whitespace.Replace(text, " ").Trim();
            // Entities are decoded only after the tags are stripped, so a decoded "&lt;" is not
            // mistaken for the start of a tag.
            text = WebUtility.HtmlDecode(text);
            return text.Length > MaxSummaryLength ? text.Substring(0, MaxSummaryLength) + "..." : text;
        }

        /// <summary>The symbol at position, falling back to the previous character (caret after name).</summary>
        private static async Task<ISymbol?> FindSymbolAsync(Document document, int position, int textLength,
            CancellationToken cancellationToken)
        {
            // A caret just after a name, as in "count|", sits at the end of the token rather than
            // inside it, so the position before it is tried when the caret finds nothing.
            position = Math.Clamp(position, 0, textLength);
            ISymbol? symbol = await SymbolFinder.FindSymbolAtPositionAsync(document, position, cancellationToken)
                .ConfigureAwait(false);
            if (symbol is null && position > 0)
            {
                symbol = await SymbolFinder.FindSymbolAtPositionAsync(document, position - 1, cancellationToken)
                    .ConfigureAwait(false);
            }
            return symbol;
        }

        /// <summary>
        /// Tooltip information for the symbol at the caret, or null when there is none.
        /// Runs on a background thread.
        /// </summary>
        public Task<ScriptSymbolInfo?> GetSymbolAtAsync(string text, int position, IReadOnlyCollection<string> referencePaths,
            CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                ScriptTextMap map = CreateMap(text);
                // The caret is mapped against the original buffer before text is replaced by the
                // document text.
                position = map.ToDocument(Math.Clamp(position, 0, text.Length));
                text = map.Apply(text);
                Document? document = await GetDocumentAsync(text, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return null;
                }
                ISymbol? symbol = await FindSymbolAsync(document, position, text.Length, cancellationToken)
                    .ConfigureAwait(false);
                if (symbol is null)
                {
                    return null;
                }
                SyntaxTree? tree = await document.GetSyntaxTreeAsync(cancellationToken).ConfigureAwait(false);
                // A location is kept only if it lies in this script's tree outside the prelude.
                // Symbols from metadata or the prelude get none, which selects the assembly line
                // below.
                Location? location = symbol.Locations.FirstOrDefault(l => l.IsInSource && l.SourceTree == tree
                    && !map.IsInPrelude(l.SourceSpan.Start));
                StringBuilder display = new StringBuilder(symbol.ToDisplayString(SymbolDisplayFormat.CSharpErrorMessageFormat));
                if (location is null && symbol.ContainingAssembly is not null)
                {
                    display.Append('\n').Append($"[{symbol.ContainingAssembly.Identity.Name} {symbol.ContainingAssembly.Identity.Version}]");
                }
                string summary = GetSummary(symbol, cancellationToken);
                if (summary.Length > 0)
                {
                    display.Append('\n').Append(summary);
                }
                // The definition position is in buffer coordinates, or -1 when the symbol has no
                // location in the script outside the prelude.
                return new ScriptSymbolInfo(symbol.Name, display.ToString(), location is null ? -1 : map.FromDocument(location.SourceSpan.Start));
            }, cancellationToken);
        }

        /// <summary>
        /// References of the symbol at the given position within the script (definitions and usages),
        /// ordered by position, with their line numbers and line texts. Runs on a background thread.
        /// </summary>
        public Task<List<ScriptSymbolReference>> FindReferencesAsync(string text, int position,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                List<ScriptSymbolReference> result = new List<ScriptSymbolReference>();
                ScriptTextMap map = CreateMap(text);
                string source = map.Apply(text);
                Document? document = await GetDocumentAsync(source, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return result;
                }
                ISymbol? symbol = await FindSymbolAsync(document, map.ToDocument(Math.Clamp(position, 0, text.Length)),
                    source.Length, cancellationToken).ConfigureAwait(false);
                if (symbol is null)
                {
                    return result;
                }
                SyntaxTree? tree = await document.GetSyntaxTreeAsync(cancellationToken).ConfigureAwait(false);
                // Collects the symbol's definitions in this tree and its references in this
                // document, as start, length and whether each is a definition.
                var found = new List<(int Start, int Length, bool IsDefinition)>();
                foreach (Location location in symbol.Locations.Where(l => l.IsInSource && l.SourceTree == tree))
                {
                    found.Add((location.SourceSpan.Start, location.SourceSpan.Length, true));
                }
                IEnumerable<ReferencedSymbol> referencedSymbols = await SymbolFinder
                    .FindReferencesAsync(symbol, document.Project.Solution, cancellationToken)
                    .ConfigureAwait(false);
                foreach (ReferencedSymbol referenced in referencedSymbols)
                {
                    foreach (ReferenceLocation reference in referenced.Locations.Where(l => l.Document.Id == document.Id))
                    {
                        found.Add((reference.Location.SourceSpan.Start, reference.Location.SourceSpan.Length, false));
                    }
                }
                // Lines are taken from the original buffer, since starts are mapped back to buffer
                // coordinates before CountLines runs.
                string[] lines = text.Split('\n');
                // Prelude entries are removed. Entries with the same start collapse into one,
                // marked as a definition if any of them is, and the rest are ordered by position.
                foreach ((int start, int length, bool isDefinition) in found
                    .Where(f => !map.IsInPrelude(f.Start))
                    .GroupBy(f => f.Start)
                    .Select(g => g.OrderByDescending(f => f.IsDefinition).First())
                    .OrderBy(f => f.Start))
                {
                    int sourceStart = map.FromDocument(start);
                    int line = CountLines(text, sourceStart);
                    result.Add(new ScriptSymbolReference(sourceStart, length, line,
                        line < lines.Length ? lines[line].TrimEnd('\r') : string.Empty, isDefinition));
                }
                return result;
            }, cancellationToken);
        }

        /// <summary>The number of line breaks before the given position.</summary>
        private static int CountLines(string text, int position)
        {
            // The result is a zero-based line index: in "a\nb", position 2 gives 1. A position
            // past the text counts up to its end.
            int count = 0;
            for (int i = 0; i < position && i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Renames the symbol at the given position across its documents.
        /// Returns the text changes per document, or null when nothing can be renamed.
        /// Runs on a background thread.
        /// </summary>
        public Task<List<ScriptTextChange>?> RenameAsync(string text, int position, string newName,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                ScriptTextMap map = CreateMap(text);
                position = map.ToDocument(Math.Clamp(position, 0, text.Length));
                text = map.Apply(text);
                Document? document = await GetDocumentAsync(text, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return null;
                }
                ISymbol? symbol = await FindSymbolAsync(document, position, text.Length, cancellationToken)
                    .ConfigureAwait(false);
                // A symbol defined only in metadata or only in the prelude cannot be renamed, and
                // the result is null.
                if (symbol is null || !symbol.Locations.Any(l => l.IsInSource && !map.IsInPrelude(l.SourceSpan.Start)))
                {
                    return null;
                }
                // The rename uses default options across the solution, but only the script
                // document's changes are diffed and returned.
                Solution solution = await Renamer
                    .RenameSymbolAsync(document.Project.Solution, symbol, new SymbolRenameOptions(), newName, cancellationToken)
                    .ConfigureAwait(false);
                Document? changed = solution.GetDocument(document.Id);
                if (changed is null)
                {
                    return null;
                }
                List<ScriptTextChange> changes = await GetChangesAsync(changed, document, cancellationToken)
                    .ConfigureAwait(false);
                return MapChanges(changes, map);
            }, cancellationToken);
        }

        /// <summary>
        /// Formats the whole document (<paramref name="length"/> 0) or the given selection.
        /// The single change spans the touched region rather than the whole document, so the
        /// editor's undo entry stays small.
        /// </summary>
        public Task<List<ScriptTextChange>> FormatAsync(string text, int start, int length,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                ScriptTextMap map = CreateMap(text);
                start = Math.Clamp(start, 0, text.Length);
                length = Math.Clamp(length, 0, text.Length - start);
                // The selection end is mapped before start is overwritten with its document
                // position.
                int end = map.ToDocument(start + length);
                start = map.ToDocument(start);
                // A length of 0 asks for the whole document: a caret with no selection formats
                // everything.
                length = length == 0 ? 0 : end - start;
                text = map.Apply(text);
                Document? document = await GetDocumentAsync(text, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return new List<ScriptTextChange>();
                }
                Document formatted = length > 0
                    ? await Formatter.FormatAsync(document, new TextSpan(start, length), (Microsoft.CodeAnalysis.Options.OptionSet?)null, cancellationToken).ConfigureAwait(false)
                    : await Formatter.FormatAsync(document, (Microsoft.CodeAnalysis.Options.OptionSet?)null, cancellationToken).ConfigureAwait(false);
                List<ScriptTextChange> changes = await GetChangesAsync(formatted, document, cancellationToken)
                    .ConfigureAwait(false);
                return MapChanges(changes, map);
            }, cancellationToken);
        }

        /// <summary>Maps document-coordinate changes to source coordinates, dropping prelude-only ones.</summary>
        private static List<ScriptTextChange> MapChanges(List<ScriptTextChange> changes, ScriptTextMap map)
        {
            // With no prelude, the changes are returned without mapping.
            if (map.Length == 0)
            {
                return changes;
            }
            int preludeStart = map.InsertAt;
            int preludeEnd = map.InsertAt + map.Length;
            // Only changes that lie entirely before or entirely after the prelude range are kept.
            // With InsertAt 0 and Length 100, a change at 120 is kept and mapped, while one from
            // 90 to 110 is dropped.
            return changes
                .Where(c => c.Start + c.Length <= preludeStart || c.Start >= preludeEnd)
                .Select(c => new ScriptTextChange(map.FromDocument(c.Start), c.Length, c.NewText))
                .ToList();
        }

        private static async Task<List<ScriptTextChange>> GetChangesAsync(Document changed, Document original,
            CancellationToken cancellationToken)
        {
            IEnumerable<TextChange> changes = await changed.GetTextChangesAsync(original, cancellationToken).ConfigureAwait(false);
            // A null NewText becomes an empty string, so the change counts as a deletion. Changes
            // are sorted by start in document coordinates.
            return changes.Select(c => new ScriptTextChange(c.Span.Start, c.Span.Length, c.NewText ?? string.Empty))
                .OrderBy(c => c.Start).ToList();
        }

        #endregion Analysis

        #region Unbound names / namespace resolution

        /// <summary>
        /// The identifier at the position, when it refers to a type that isn't available in the
        /// current compilation, together with the namespaces that contain a type of that name
        /// (public types of the available target-framework assemblies). Empty list when nothing
        /// matches or the name is resolvable.
        /// </summary>
        public Task<(string Name, List<string> Namespaces)> FindNamespacesForNameAsync(string text, int position,
            IReadOnlyCollection<string> referencePaths, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                (string Name, List<string> Namespaces) none = (string.Empty, new List<string>());
                ScriptTextMap map = CreateMap(text);
                // The caret is mapped against the original buffer before text is replaced by the
                // document text.
                position = map.ToDocument(Math.Clamp(position, 0, text.Length));
                text = map.Apply(text);
                Document? document = await GetDocumentAsync(text, referencePaths, cancellationToken)
                    .ConfigureAwait(false);
                if (document is null)
                {
                    return none;
                }
                SyntaxNode? node = await document.GetSyntaxRootAsync(cancellationToken).ConfigureAwait(false);
                // Empty text returns early, which also keeps the text.Length - 1 bound below from
                // becoming negative.
                if (node is null || text.Length == 0)
                {
                    return none;
                }
                position = Math.Clamp(position, 0, text.Length);
                SyntaxToken token = node.FindToken(Math.Clamp(position, 0, text.Length - 1), false);
                // If the token at the caret does not start with a letter or underscore, the one
                // before the caret is tried, so a caret just after a name still finds it.
                if (token.ValueText.Length == 0 || (!char.IsLetter(token.ValueText[0]) && token.ValueText[0] != '_'))
                {
                    token = node.FindToken(Math.Clamp(position - 1, 0, text.Length - 1), false);
                }
                string name = token.ValueText;
                if (name.Length == 0 || (!char.IsLetter(name[0]) && name[0] != '_'))
                {
                    return none;
                }
                SemanticModel? semanticModel = await document.GetSemanticModelAsync(cancellationToken)
                    .ConfigureAwait(false);
                if (semanticModel is null || token.Parent is null)
                {
                    return none;
                }
                // A name that binds to a symbol, or that has candidate symbols such as
                // inaccessible or ambiguous ones, counts as resolvable, and nothing is offered.
                if (semanticModel.GetSymbolInfo(token.Parent, cancellationToken).Symbol is not null ||
                    !semanticModel.GetSymbolInfo(token.Parent, cancellationToken).CandidateSymbols.IsEmpty)
                {
                    return none;
                }
                Compilation? compilation = await document.Project.GetCompilationAsync(cancellationToken)
                    .ConfigureAwait(false);
                if (compilation is null)
                {
                    return none;
                }
                Dictionary<string, SortedSet<string>> index = GetTypeIndex(compilation, cancellationToken);
                // The lookup uses the simple name only, and the namespaces come out in ordinal
                // order. An unknown name returns the name with an empty list.
                return (name, index.TryGetValue(name, out SortedSet<string>? namespaces)
                    ? namespaces.ToList()
                    : new List<string>());
            }, cancellationToken);
        }

        /// <summary>
        /// References the cached index was built from, compared by instance to decide whether the
        /// index can be reused.
        /// </summary>
        private List<MetadataReference>? _typeIndexReferences;
        private Dictionary<string, SortedSet<string>>? _typeIndex;
        /// <summary>
        /// Guards only the two cache fields; it is separate from the workspace semaphore.
        /// </summary>
        private readonly object _typeIndexLock = new object();

        /// <summary>
        /// Type name (without namespace/generic suffix) to namespaces, computed from the public
        /// types of the compilation's references. Cached per reference set (project assemblies).
        /// </summary>
        private Dictionary<string, SortedSet<string>> GetTypeIndex(Compilation compilation, CancellationToken cancellationToken)
        {
            List<MetadataReference> references = compilation.References.ToList();
            lock (_typeIndexLock)
            {
                // The cache is reused only when the references are the same instances in the same
                // order.
                if (_typeIndex is not null && _typeIndexReferences is not null
                    && _typeIndexReferences.Count == references.Count
                    && _typeIndexReferences.Zip(references).All(p => ReferenceEquals(p.Item1, p.Item2)))
                {
                    return _typeIndex;
                }
            }
            // The index is built outside the lock, so concurrent callers may each build one; the
            // last one stored wins.
            var index = new Dictionary<string, SortedSet<string>>(StringComparer.Ordinal);
            foreach (MetadataReference reference in references)
            {
                // A cancellation thrown here escapes the task and marks it cancelled.
                cancellationToken.ThrowIfCancellationRequested();
                // References that do not resolve to an assembly symbol add no types.
                if (compilation.GetAssemblyOrModuleSymbol(reference) is not IAssemblySymbol assembly)
                {
                    continue;
                }
                AddTypes(assembly.GlobalNamespace, index);
            }
            lock (_typeIndexLock)
            {
                _typeIndex = index;
                _typeIndexReferences = references;
            }
            return index;
        }

        private static void AddTypes(INamespaceSymbol @namespace, Dictionary<string, SortedSet<string>> index)
        {
            foreach (INamedTypeSymbol type in @namespace.GetTypeMembers())
            {
                // Only public types declared directly in a named namespace are indexed; types in
                // the global namespace are skipped. Nested types are not visited, since only
                // namespace members are walked.
                if (type.DeclaredAccessibility != Accessibility.Public || @namespace.IsGlobalNamespace)
                {
                    continue;
                }
                if (!index.TryGetValue(type.Name, out SortedSet<string>? namespaces))
                {
                    // Generic types are keyed by name without arity, so List<T> is indexed under
                    // "List".
                    index[type.Name] = namespaces = new SortedSet<string>(StringComparer.Ordinal);
                }
                namespaces.Add(@namespace.ToDisplayString());
            }
            foreach (INamespaceSymbol child in @namespace.GetNamespaceMembers())
            {
                // Recurses through child namespaces, so every namespace in each assembly is
                // visited.
                AddTypes(child, index);
            }
        }

        #endregion
    }
}
