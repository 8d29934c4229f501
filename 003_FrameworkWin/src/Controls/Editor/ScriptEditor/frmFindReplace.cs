/*
 * Find/replace tool window that works on one Scintilla editor at a time. ShowFor attaches the
 * editor, fills the search box from a single-line selection and shows the window near the editor's
 * top-right corner. Buttons and keys call FindNext, Replace and ReplaceAll, which all go through
 * Search: it sets the target range and flags, and after a match they read the match bounds from
 * TargetStart and TargetEnd. When the user closes the window it is hidden rather than closed, so
 * the same instance and its options can be shown again.
 */
using ScintillaNET;
using System;
using System.Windows.Forms;

namespace Framework.Win.Controls.Editor.ScriptEditor;

[Framework.Attributes.HelpPage("automations","script-editor")]
public class frmFindReplace : DevExpress.XtraEditors.XtraForm
{
    /// <summary>
    /// Null until ShowFor is called; each search entry point returns early while it is null or
    /// disposed.
    /// </summary>
    Scintilla _editor;

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.LabelControl lblFind;
    private DevExpress.XtraEditors.TextEdit txtFind;
    private DevExpress.XtraEditors.LabelControl lblReplace;
    private DevExpress.XtraEditors.TextEdit txtReplace;
    private DevExpress.XtraEditors.CheckEdit chkMatchCase;
    private DevExpress.XtraEditors.CheckEdit chkWholeWord;
    private DevExpress.XtraEditors.CheckEdit chkRegex;
    private DevExpress.XtraEditors.SimpleButton btnFindNext;
    private DevExpress.XtraEditors.SimpleButton btnFindPrevious;
    private DevExpress.XtraEditors.SimpleButton btnReplace;
    private DevExpress.XtraEditors.SimpleButton btnReplaceAll;
    private DevExpress.XtraEditors.LabelControl lblStatus;

    public frmFindReplace()
    {
        InitializeComponent();
        Text = ScriptEditorMessages.ScriptEditor_Find;
        lblFind.Text = ScriptEditorMessages.Find_Find;
        lblReplace.Text = ScriptEditorMessages.Find_Replace;
        chkMatchCase.Properties.Caption = ScriptEditorMessages.Find_MatchCase;
        chkWholeWord.Properties.Caption = ScriptEditorMessages.Find_WholeWord;
        chkRegex.Properties.Caption = ScriptEditorMessages.Find_Regex;
        btnFindNext.Text = ScriptEditorMessages.Find_FindNext;
        btnFindPrevious.Text = ScriptEditorMessages.Find_FindPrevious;
        btnReplace.Text = ScriptEditorMessages.Find_ReplaceOne;
        btnReplaceAll.Text = ScriptEditorMessages.Find_ReplaceAll;
        KeyDown += frmFindReplace_KeyDown;
        FormClosing += frmFindReplace_FormClosing;
    }

    public bool HasSearchText => !string.IsNullOrEmpty(txtFind.Text);

    public void ShowFor(Scintilla editor, IWin32Window owner, bool focusReplace)
    {
        _editor = editor;
        string selection = editor.SelectedText;
        // A multi-line selection is ignored and the previous search text is kept.
        if (!string.IsNullOrEmpty(selection) && selection.IndexOfAny(['\r', '\n']) < 0)
            txtFind.Text = selection;
        lblStatus.Text = string.Empty;

        // The window is placed only when it is first shown, so it stays where the user moved it.
        // Example: editor width 800 and form width 520 put it at x 260, y 10 in editor
        // coordinates.
        if (!Visible)
        {
            var p = editor.PointToScreen(new System.Drawing.Point(Math.Max(0, editor.Width - Width - 20), 10));
            Location = p;
            Show(owner);
        }

        Activate();
        var target = focusReplace ? (Control)txtReplace : txtFind;
        target.Focus();
        ((DevExpress.XtraEditors.BaseEdit)target).SelectAll();
    }

    SearchFlags GetFlags()
    {
        var flags = SearchFlags.None;
        if (chkMatchCase.Checked) flags |= SearchFlags.MatchCase;
        if (chkWholeWord.Checked) flags |= SearchFlags.WholeWord;
        // Cxx11Regex makes Scintilla use its C++11 regex engine rather than its basic one.
        if (chkRegex.Checked) flags |= SearchFlags.Regex | SearchFlags.Cxx11Regex;
        return flags;
    }

    /// <summary>
    /// A start greater than end makes Scintilla search backward; on a match it moves the target to
    /// the match bounds.
    /// </summary>
    int Search(int start, int end)
    {
        var editor = _editor;
        editor.TargetStart = start;
        editor.TargetEnd = end;
        editor.SearchFlags = GetFlags();
        return editor.SearchInTarget(txtFind.Text);
    }

    public bool FindNext(bool forward)
    {
        var editor = _editor;
        if (editor == null || editor.IsDisposed || !HasSearchText) return false;
        int found;
        if (forward)
        {
            // Searches from the selection end to the end of the text, then wraps to search from 0
            // up to the old start.
            int start = editor.SelectionEnd;
            found = Search(start, editor.TextLength);
            if (found < 0 && start > 0) found = Search(0, start);
        }
        else
        {
            int start = editor.SelectionStart;
            // Searches backward from the selection start to 0, then wraps to search backward from
            // the end of the text down to the start.
            found = Search(start, 0);
            if (found < 0 && start < editor.TextLength) found = Search(editor.TextLength, start);
        }

        if (found < 0) { lblStatus.Text = ScriptEditorMessages.Find_NotFound; return false; }
        lblStatus.Text = string.Empty;
        // Selects the match with the caret at its end.
        editor.SetSelection(editor.TargetEnd, editor.TargetStart);
        editor.ScrollCaret();
        return true;
    }

    void Replace()
    {
        var editor = _editor;
        if (editor == null || editor.IsDisposed || !HasSearchText) return;
        int start = editor.SelectionStart;
        int end = editor.SelectionEnd;
        // Replaces only when the current selection is exactly one match, so the first press after
        // typing just finds and selects a match.
        if (end > start && Search(start, end) == start && editor.TargetEnd == end)
        {
            if (chkRegex.Checked) editor.ReplaceTargetRe(txtReplace.Text);
            else editor.ReplaceTarget(txtReplace.Text);
            // The caret collapses after the new text, so the following FindNext starts after the
            // replacement instead of matching inside it.
            editor.SetSelection(editor.TargetEnd, editor.TargetEnd);
        }
        FindNext(true);
    }

    void ReplaceAll()
    {
        var editor = _editor;
        if (editor == null || editor.IsDisposed || !HasSearchText) return;
        int count = 0, start = 0;
        // Groups every replacement into one undo step; the finally block closes the group even if
        // a replacement throws.
        editor.BeginUndoAction();
        try
        {
            while (start <= editor.TextLength)
            {
                int found = Search(start, editor.TextLength);
                if (found < 0) break;
                int oldLength = editor.TargetEnd - editor.TargetStart;
                if (chkRegex.Checked) editor.ReplaceTargetRe(txtReplace.Text);
                else editor.ReplaceTarget(txtReplace.Text);
                count++;
                // An empty match, as with regex "^", advances one character so the loop cannot
                // repeat forever. Otherwise scanning resumes after the new text, so replacing "a"
                // with "aa" does not match its own output.
                start = editor.TargetEnd + (oldLength == 0 ? 1 : 0);
            }
        }
        finally { editor.EndUndoAction(); }
        lblStatus.Text = string.Format(ScriptEditorMessages.Find_Replaced, count);
    }

    void btnFindNext_Click(object sender, EventArgs e) => FindNext(true);

    void btnFindPrevious_Click(object sender, EventArgs e) => FindNext(false);

    void btnReplace_Click(object sender, EventArgs e) => Replace();

    void btnReplaceAll_Click(object sender, EventArgs e) => ReplaceAll();

    void frmFindReplace_KeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Escape:
                Hide();
                _editor?.Focus();
                break;

            case Keys.Enter:
            case Keys.F3:
                // Ctrl+Enter in the replace box replaces all, Enter there replaces one, and Enter
                // elsewhere or F3 finds, with Shift searching backward.
                if (e.KeyCode == Keys.Enter && txtReplace.Focused && e.Control) ReplaceAll();
                else if (e.KeyCode == Keys.Enter && txtReplace.Focused) Replace();
                else FindNext(!e.Shift);
                break;

            default:
                return;
        }

        // Works because KeyPreview lets the form see keys before the focused editor; suppressing
        // the key stops it from reaching the text box.
        e.Handled = true;
        e.SuppressKeyPress = true;
    }

    void frmFindReplace_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Only a user close is turned into a hide; other close reasons, such as the owner closing,
        // let the form close normally.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
            _editor?.Focus();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The captions set here are overwritten with localized messages in the constructor after this
    /// runs.
    /// </summary>
    void InitializeComponent()
    {
        lblFind = new DevExpress.XtraEditors.LabelControl();
        txtFind = new DevExpress.XtraEditors.TextEdit();
        lblReplace = new DevExpress.XtraEditors.LabelControl();
        txtReplace = new DevExpress.XtraEditors.TextEdit();
        chkMatchCase = new DevExpress.XtraEditors.CheckEdit();
        chkWholeWord = new DevExpress.XtraEditors.CheckEdit();
        chkRegex = new DevExpress.XtraEditors.CheckEdit();
        btnFindNext = new DevExpress.XtraEditors.SimpleButton();
        btnFindPrevious = new DevExpress.XtraEditors.SimpleButton();
        btnReplace = new DevExpress.XtraEditors.SimpleButton();
        btnReplaceAll = new DevExpress.XtraEditors.SimpleButton();
        lblStatus = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)txtFind.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)txtReplace.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)chkMatchCase.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)chkWholeWord.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)chkRegex.Properties).BeginInit();
        SuspendLayout();
        //
        // lblFind
        //
        lblFind.Location = new System.Drawing.Point(12, 15);
        lblFind.Name = "lblFind";
        lblFind.Size = new System.Drawing.Size(26, 13);
        lblFind.TabIndex = 0;
        lblFind.Text = "Find:";
        //
        // txtFind
        //
        txtFind.Location = new System.Drawing.Point(100, 12);
        txtFind.Name = "txtFind";
        txtFind.Size = new System.Drawing.Size(260, 20);
        txtFind.TabIndex = 1;
        //
        // lblReplace
        //
        lblReplace.Location = new System.Drawing.Point(12, 41);
        lblReplace.Name = "lblReplace";
        lblReplace.Size = new System.Drawing.Size(42, 13);
        lblReplace.TabIndex = 2;
        lblReplace.Text = "Replace:";
        //
        // txtReplace
        //
        txtReplace.Location = new System.Drawing.Point(100, 38);
        txtReplace.Name = "txtReplace";
        txtReplace.Size = new System.Drawing.Size(260, 20);
        txtReplace.TabIndex = 3;
        //
        // chkMatchCase
        //
        chkMatchCase.Location = new System.Drawing.Point(98, 64);
        chkMatchCase.Name = "chkMatchCase";
        chkMatchCase.Properties.Caption = "Match case";
        chkMatchCase.Size = new System.Drawing.Size(262, 20);
        chkMatchCase.TabIndex = 4;
        //
        // chkWholeWord
        //
        chkWholeWord.Location = new System.Drawing.Point(98, 86);
        chkWholeWord.Name = "chkWholeWord";
        chkWholeWord.Properties.Caption = "Whole word";
        chkWholeWord.Size = new System.Drawing.Size(262, 20);
        chkWholeWord.TabIndex = 5;
        //
        // chkRegex
        //
        chkRegex.Location = new System.Drawing.Point(98, 108);
        chkRegex.Name = "chkRegex";
        chkRegex.Properties.Caption = "Regular expression";
        chkRegex.Size = new System.Drawing.Size(262, 20);
        chkRegex.TabIndex = 6;
        //
        // btnFindNext
        //
        btnFindNext.Location = new System.Drawing.Point(372, 10);
        btnFindNext.Name = "btnFindNext";
        btnFindNext.Size = new System.Drawing.Size(130, 23);
        btnFindNext.TabIndex = 7;
        btnFindNext.Text = "Find next";
        btnFindNext.Click += btnFindNext_Click;
        //
        // btnFindPrevious
        //
        btnFindPrevious.Location = new System.Drawing.Point(372, 37);
        btnFindPrevious.Name = "btnFindPrevious";
        btnFindPrevious.Size = new System.Drawing.Size(130, 23);
        btnFindPrevious.TabIndex = 8;
        btnFindPrevious.Text = "Find previous";
        btnFindPrevious.Click += btnFindPrevious_Click;
        //
        // btnReplace
        //
        btnReplace.Location = new System.Drawing.Point(372, 64);
        btnReplace.Name = "btnReplace";
        btnReplace.Size = new System.Drawing.Size(130, 23);
        btnReplace.TabIndex = 9;
        btnReplace.Text = "Replace";
        btnReplace.Click += btnReplace_Click;
        //
        // btnReplaceAll
        //
        btnReplaceAll.Location = new System.Drawing.Point(372, 91);
        btnReplaceAll.Name = "btnReplaceAll";
        btnReplaceAll.Size = new System.Drawing.Size(130, 23);
        btnReplaceAll.TabIndex = 10;
        btnReplaceAll.Text = "Replace all";
        btnReplaceAll.Click += btnReplaceAll_Click;
        //
        // lblStatus
        //
        lblStatus.Location = new System.Drawing.Point(12, 136);
        lblStatus.Name = "lblStatus";
        lblStatus.Size = new System.Drawing.Size(0, 13);
        lblStatus.TabIndex = 11;
        //
        // frmFindReplace
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(514, 160);
        Controls.Add(lblStatus);
        Controls.Add(btnReplaceAll);
        Controls.Add(btnReplace);
        Controls.Add(btnFindPrevious);
        Controls.Add(btnFindNext);
        Controls.Add(chkRegex);
        Controls.Add(chkWholeWord);
        Controls.Add(chkMatchCase);
        Controls.Add(txtReplace);
        Controls.Add(lblReplace);
        Controls.Add(txtFind);
        Controls.Add(lblFind);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmFindReplace";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        Text = "Find / Replace";
        ((System.ComponentModel.ISupportInitialize)txtFind.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)txtReplace.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)chkMatchCase.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)chkWholeWord.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)chkRegex.Properties).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
