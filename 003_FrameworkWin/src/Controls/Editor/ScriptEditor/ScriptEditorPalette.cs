using System;
using System.Drawing;

namespace Framework.Win.Controls.Editor.ScriptEditor;

/// <summary>
/// Per-instance palette consumed by the script editor's Scintilla setup and
/// by its header/status strip.
/// </summary>
internal sealed class ScriptEditorPalette
{
    /// <summary>
    /// Every member is init-only, so a palette never changes once built; Light and Dark are shared
    /// singletons and a different scheme needs a new instance.
    /// </summary>
    public Color Back { get; init; }
    public Color Fore { get; init; }
    public Color Comment { get; init; }
    public Color DocComment { get; init; }
    public Color Keyword { get; init; }
    public Color TypeKeyword { get; init; }
    public Color String { get; init; }
    public Color Number { get; init; }
    public Color Preprocessor { get; init; }
    public Color Operator { get; init; }
    public Color TypeName { get; init; }
    public Color Method { get; init; }
    public Color Local { get; init; }
    public Color Member { get; init; }
    public Color Constant { get; init; }
    public Color MarginBack { get; init; }
    public Color LineNumber { get; init; }
    public Color CaretLine { get; init; }
    public Color Selection { get; init; }
    public Color BraceBack { get; init; }
    /// <summary>
    /// Error and Warning are indicator colours drawn over the text, so each must stay readable
    /// against Back in its own scheme.
    /// </summary>
    public Color Error { get; init; }
    public Color Warning { get; init; }
    public Color WordHighlight { get; init; }
    public Color SnippetField { get; init; }
    public Color FoldMarker { get; init; }
    /// <summary>
    /// CallTipBack and CallTipFore form a pair and must contrast with each other, independent of
    /// the editor Back.
    /// </summary>
    public Color CallTipBack { get; init; }
    public Color CallTipFore { get; init; }
    public Color CallTipHighlight { get; init; }
    public Color Guide { get; init; }

    /// <summary>
    /// Packs a 0xRRGGBB literal into an opaque Color; the alpha byte is always 255, so bits above
    /// 24 in the argument are ignored. Example: 0x2B91AF gives R=0x2B, G=0x91, B=0xAF.
    /// </summary>
    private static Color Rgb(int rgb) => Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);

    /// <summary>Light color scheme.</summary>
    public static ScriptEditorPalette Light { get; } = new()
    {
        // Friendly name, theme-default label
        Back = Rgb(0xFFFFFF),           // Back,       White
        Fore = Rgb(0x000000),           // Fore,       Black
        Comment = Rgb(0x008000),        // Comment,    Green
        DocComment = Rgb(0x808080),     // DocComment, Gray
        Keyword = Rgb(0x0000FF),        // Keyword,    Blue
        TypeKeyword = Rgb(0x0000FF),    // TypeKey...  Blue
        String = Rgb(0xA31515),         // String,     Maroon
        Number = Rgb(0x098658),         // Number,     DarkGreen
        Preprocessor = Rgb(0x808080),   // Preproce..  Gray
        Operator = Rgb(0x000000),       // Operator,   Black
        TypeName = Rgb(0x2B91AF),       // Type,       Blue-Gray
        Method = Rgb(0x74531F),         // Method,     Olive
        Local = Rgb(0x1F377F),          // Local,      Blue
        Member = Rgb(0x000000),         // Member,     Black
        Constant = Rgb(0x6F008A),       // Constant,   Purple
        MarginBack = Rgb(0xF3F3F3),     // Margin,     LightGray
        LineNumber = Rgb(0x2B91AF),     // Line#,      Blue-Gray
        CaretLine = Rgb(0xEEF4FB),      // Caret,      Very Light Blue
        Selection = Rgb(0xADD6FF),      // Selection,  Light Blue
        BraceBack = Rgb(0xDBE0CC),      // BraceMatch, Light Gray-Green
        Error = Rgb(0xE51400),          // use error label
        Warning = Rgb(0xC08000),        // use warning label
        WordHighlight = Rgb(0x9DC4EA),  // identifier occurrences
        SnippetField = Rgb(0x2B91AF),   // active snippet target location highlight
        FoldMarker = Rgb(0x8C8C8C),     // fold markers, gray
        CallTipBack = Rgb(0xF7F7F7),    // tooltip background, near White
        CallTipFore = Rgb(0x1E1E1E),    // tooltip foreground, near Black
        CallTipHighlight = Rgb(0x0000FF),// tooltip highlighted parameter/overload, Blue
        Guide = Rgb(0xD0D0D0),          // indentation guides, light gray
    };

    /// <summary>Dark color scheme.</summary>
    public static ScriptEditorPalette Dark { get; } = new()
    {
        Back = Rgb(0x1E1E1E),
        Fore = Rgb(0xDCDCDC),
        Comment = Rgb(0x57A64A),
        DocComment = Rgb(0x608B4E),
        Keyword = Rgb(0x569CD6),
        TypeKeyword = Rgb(0x569CD6),
        String = Rgb(0xD69D85),
        Number = Rgb(0xB5CEA8),
        Preprocessor = Rgb(0x9B9B9B),
        Operator = Rgb(0xB4B4B4),
        TypeName = Rgb(0x4EC9B0),
        Method = Rgb(0xDCDCAA),
        Local = Rgb(0x9CDCFE),
        Member = Rgb(0xDCDCDC),
        Constant = Rgb(0xB8D7A3),
        MarginBack = Rgb(0x252526),
        LineNumber = Rgb(0x858585),
        CaretLine = Rgb(0x2A2A2A),
        Selection = Rgb(0x264F78),
        BraceBack = Rgb(0x3B514D),
        Error = Rgb(0xF14C4C),
        Warning = Rgb(0xCCA700),
        WordHighlight = Rgb(0x515C6A),
        SnippetField = Rgb(0x4EC9B0),
        FoldMarker = Rgb(0x6E6E6E),
        CallTipBack = Rgb(0x2D2D30),    // tooltip background, dark gray
        CallTipFore = Rgb(0xDCDCDC),    // tooltip foreground, light gray
        CallTipHighlight = Rgb(0x569CD6),// tooltip highlighted parameter/overload, Blue
        Guide = Rgb(0x404040),          // indentation guides, dark gray
    };
}
