// Stand-in for DevExpress Drawing: fonts, margins, paper kinds and printer settings of the renderers
using System.Drawing;

namespace DevExpress.Drawing
{
    [System.Flags] public enum DXFontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }
    public enum DXGraphicsUnit { World, Display, Pixel, Point, Inch, Document, Millimeter }
    public enum DXImageFormat { Png, Jpeg, Bmp, Gif, Tiff, Emf, Wmf }

    public class DXFont
    {
        public DXFont(string name, float size) : this(name, size, DXFontStyle.Regular) { }
        public DXFont(string name, float size, DXFontStyle style) { Name = name; Size = size; Style = style; }
        public string Name { get; }
        public float Size { get; }
        public DXFontStyle Style { get; }
        public bool Bold => (Style & DXFontStyle.Bold) != 0;
        public Font ToFont() => new(Name, Size, (FontStyle)(int)Style);
        public override string ToString() => $"{Name}, {Size}, {Style}";
    }

    public class DXMargins
    {
        public DXMargins() { }
        public DXMargins(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }
}

namespace DevExpress.Drawing.Printing
{
    /// <summary>
    /// Only six paper kinds are listed here, numbered as in System.Drawing.Printing.PaperKind; the
    /// DevExpress DXPaperKind has the full list of that enum.
    /// </summary>
    public enum DXPaperKind { Custom = 0, Letter = 1, Legal = 5, A3 = 8, A4 = 9, A5 = 11 }

    public class DXPrinterSettings
    {
        public string PrinterName { get; set; }
        public short Copies { get; set; } = 1;
        public static Size PageSize(DXPaperKind kind) => kind switch
        {
            DXPaperKind.Letter => new Size(850, 1100), DXPaperKind.Legal => new Size(850, 1400),
            DXPaperKind.A3 => new Size(1169, 1654), DXPaperKind.A5 => new Size(583, 827), _ => new Size(827, 1169)
        };
    }
}
