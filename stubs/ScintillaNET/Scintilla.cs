// Stand-in for ScintillaNET: the editor control is a text box that holds and shows the script, with target search and replace and undo groups
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ScintillaNET
{
    [Flags]
    public enum SearchFlags { None = 0, WholeWord = 2, MatchCase = 4, WordStart = 0x100000, Regex = 0x200000, Posix = 0x400000, Cxx11Regex = 0x800000 }

    public class Scintilla : Control
    {
        readonly TextBox _box = new() { Multiline = true, AcceptsTab = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, HideSelection = false, Font = new Font(FontFamily.GenericMonospace, 10f) };
        Match _lastMatch;
        int _undoDepth;
        string _undoText;

        public Scintilla()
        {
            Controls.Add(_box);
            // Inside an undo group no TextChanged is raised, and EndUndoAction raises a single one
            // if the text changed, where Scintilla raises it for each change.
            _box.TextChanged += (_, e) => { if (_undoDepth == 0) OnTextChanged(e); };
            _box.KeyDown += (_, e) => OnKeyDown(e);
            _box.KeyPress += (_, e) => OnKeyPress(e);
            _box.KeyUp += (_, e) => OnKeyUp(e);
            _box.MouseUp += (_, e) => OnMouseUp(e);
            _box.Enter += (_, e) => OnEnter(e);
            _box.Leave += (_, e) => OnLeave(e);
        }

        public override string Text { get => _box.Text; set => _box.Text = value ?? string.Empty; }
        public override Font Font { get => _box.Font; set => _box.Font = value; }
        public int TextLength => _box.TextLength;
        public bool ReadOnly { get => _box.ReadOnly; set => _box.ReadOnly = value; }
        public bool WrapMode { get => _box.WordWrap; set => _box.WordWrap = value; }
        public int SelectionStart { get => _box.SelectionStart; set => SetSelection(SelectionEnd, value); }
        public int SelectionEnd { get => _box.SelectionStart + _box.SelectionLength; set => SetSelection(value, SelectionStart); }
        /// <summary>
        /// Here the caret and the anchor both read as the lower end of the selection, and
        /// SetSelection drops its direction; in Scintilla, CurrentPosition is the caret, which is
        /// the end of a forward selection.
        /// </summary>
        public int CurrentPosition { get => _box.SelectionStart; set => GotoPosition(value); }
        public int AnchorPosition => SelectionStart;
        public string SelectedText => _box.SelectedText;
        public int CurrentLine => _box.GetLineFromCharIndex(_box.SelectionStart);
        public int LineCount => Math.Max(1, _box.Lines.Length);
        public bool CanUndo => _box.CanUndo;
        public bool Modified { get => _box.Modified; set => _box.Modified = value; }
        public int TargetStart { get; set; }
        public int TargetEnd { get; set; }
        public string TargetText => _box.Text.Substring(Math.Min(TargetStart, TargetEnd), Math.Abs(TargetEnd - TargetStart));
        public SearchFlags SearchFlags { get; set; }

        public void SetSelection(int caret, int anchor)
        {
            int start = Clamp(Math.Min(caret, anchor)), end = Clamp(Math.Max(caret, anchor));
            _box.Select(start, end - start);
        }
        public void SelectAll() => _box.SelectAll();
        public void GotoPosition(int position) => _box.Select(Clamp(position), 0);
        public void ScrollCaret() => _box.ScrollToCaret();
        public void TargetWholeDocument() { TargetStart = 0; TargetEnd = TextLength; }
        int Clamp(int p) => Math.Max(0, Math.Min(p, TextLength));

        // Searches the target range (backwards when TargetStart > TargetEnd); on a match the target becomes the match.
        public int SearchInTarget(string text)
        {
            if (string.IsNullOrEmpty(text)) return -1;
            bool backwards = TargetStart > TargetEnd;
            int start = Clamp(Math.Min(TargetStart, TargetEnd)), end = Clamp(Math.Max(TargetStart, TargetEnd));
            // Every regex flag uses .NET syntax here, where Scintilla's own engine without Posix
            // takes \( and \) for groups.
            string pattern = (SearchFlags & (SearchFlags.Regex | SearchFlags.Cxx11Regex | SearchFlags.Posix)) != 0 ? text : Regex.Escape(text);
            if ((SearchFlags & SearchFlags.WholeWord) != 0) pattern = @"\b" + pattern + @"\b";
            else if ((SearchFlags & SearchFlags.WordStart) != 0) pattern = @"\b" + pattern;
            RegexOptions options = (SearchFlags & SearchFlags.MatchCase) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase;
            if (backwards) options |= RegexOptions.RightToLeft;
            Match m;
            try { m = new Regex(pattern, options | RegexOptions.Multiline).Match(_box.Text, start, end - start); }
            catch (ArgumentException) { return -1; }
            if (!m.Success) { _lastMatch = null; return -1; }
            _lastMatch = m;
            TargetStart = m.Index;
            TargetEnd = m.Index + m.Length;
            return m.Index;
        }

        public int ReplaceTarget(string text)
        {
            text ??= string.Empty;
            int start = Clamp(Math.Min(TargetStart, TargetEnd)), end = Clamp(Math.Max(TargetStart, TargetEnd));
            _box.Select(start, end - start);
            _box.SelectedText = text;
            _box.Modified = true;
            TargetStart = start;
            TargetEnd = start + text.Length;
            return text.Length;
        }

        // \0..\9 in the replacement stand for the groups of the last regex match.
        public int ReplaceTargetRe(string text) =>
            ReplaceTarget(_lastMatch == null ? text : Regex.Replace(text ?? string.Empty, @"\\(\d)", g => _lastMatch.Groups[int.Parse(g.Groups[1].Value)].Value));

        public void InsertText(int position, string text) { int at = position < 0 ? _box.SelectionStart : Clamp(position); _box.Select(at, 0); _box.SelectedText = text ?? string.Empty; }
        public void AppendText(string text) => _box.AppendText(text ?? string.Empty);
        public void AddText(string text) => _box.SelectedText = text ?? string.Empty;
        public void ReplaceSelection(string text) => _box.SelectedText = text ?? string.Empty;
        public void DeleteRange(int position, int length) { _box.Select(Clamp(position), Math.Max(0, Math.Min(length, TextLength - Clamp(position)))); _box.SelectedText = string.Empty; }
        public void ClearAll() => _box.Clear();
        public string GetTextRange(int position, int length) => _box.Text.Substring(Clamp(position), Math.Max(0, Math.Min(length, TextLength - Clamp(position))));
        public int LineFromPosition(int position) => _box.GetLineFromCharIndex(Clamp(position));
        public int PositionFromLine(int line) => _box.GetFirstCharIndexFromLine(line);

        // An undo group: the text before the first action is restored by one Undo.
        public void BeginUndoAction() { if (_undoDepth++ == 0) _undoText = _box.Text; }
        public void EndUndoAction()
        {
            if (_undoDepth == 0 || --_undoDepth > 0) return;
            string before = _undoText, after = _box.Text;
            if (before == after) return;
            int caret = _box.SelectionStart;
            _box.Text = before;
            _box.SelectAll();
            _box.SelectedText = after;
            _box.Select(Clamp(caret), 0);
            OnTextChanged(EventArgs.Empty);
        }
        /// <summary>
        /// A text box keeps one undo step, so only the last change or the last undo group can be
        /// undone, unlike Scintilla's undo history.
        /// </summary>
        public void Undo() => _box.Undo();
        public void Redo() => _box.Undo(); // a text box's single undo step toggles back
        public void EmptyUndoBuffer() => _box.ClearUndo();
        public void Cut() => _box.Cut();
        public void Copy() => _box.Copy();
        public void Paste() => _box.Paste();
    }
}
