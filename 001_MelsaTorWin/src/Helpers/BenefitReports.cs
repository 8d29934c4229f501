/*
 * Builds a printable A4 sign-off list of benefits for one benefit kind and year, as a DevExpress
 * report bound to the lines returned by BenefitSignList.Lines. The columns are defined once as
 * (caption, field, width) tuples and laid out left to right twice: as captions in the header band
 * and as data labels in the detail band, so headings and cells share the same x positions. The
 * page header carries the customer name, print time, title, kind and year; the report footer shows
 * the line count and amount total; the page footer shows page numbers. When the kind does not
 * exist or has no lines for the year, no report is built and null is returned, which callers must
 * handle.
 */
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using Framework;
using Framework.XPO;
using MelsaTor.Core.Entities.Benefits;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace MelsaTor.Win.Helpers;

/// <summary>
/// Штампани списак за потпис признања по врсти и години.
/// </summary>
public static class BenefitReports
{
    /// <summary>
    /// Список за потпис за врсту и годину: колоне за споља штампани образац
    /// (редни број, презиме, име, шифра, [дете], [године], признање, потпис).
    /// </summary>
    public static XtraReport SignList(Session session, int kindId, int year)
    {
        // The true argument makes XPO read the kind from the database instead of reusing an object
        // already cached in the session.
        var kind = session.GetObjectByKey<BenefitKind>(kindId, true);
        var lines = BenefitSignList.Lines(session, kindId, year);
        // Null means there is nothing to print, either because the kind is unknown or because the
        // year has no lines.
        if (kind == null || lines.Count == 0)
        {
            return null;
        }

        string title = Generic.BenefitSignList;
        var report = new XtraReport { PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4, Margins = new DevExpress.Drawing.DXMargins(40, 40, 40, 40), Font = new DevExpress.Drawing.DXFont("Tahoma", 9.0F), DataSource = lines, DisplayName = $"{title} {kind.Name} {year}" };
        // Usable width between the margins; every horizontal position and the signature column's
        // width are derived from it.
        float width = report.PageWidth - report.Margins.Left - report.Margins.Right;
        bool forChild = kind.ForChild;

        // Widths are fixed points except for the signature column: without a child the fixed
        // columns take 35+170+130+55+110 = 500, and with a child they take 35+120+95+55+130+45+110
        // = 590, so the signature column is 90 narrower on child kinds.
        var cols = new List<(string Header, string Field, float W)>
        {
            (Generic.AssemblyPrintIndex, "Index", 35),
            (typeof(Member).GetDBItemPropertyCaption(nameof(Member.LastName)), nameof(BenefitSignList.Line.LastName), forChild ? 120 : 170),
            (typeof(Member).GetDBItemPropertyCaption(nameof(Member.FirstName)), nameof(BenefitSignList.Line.FirstName), forChild ? 95 : 130),
            (typeof(Member).GetDBItemPropertyCaption(nameof(Member.RegCode)), nameof(BenefitSignList.Line.RegCode), 55)
        };
        if (forChild)
        {
            cols.Add((typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.ChildId)), nameof(BenefitSignList.Line.Child), 130));
            cols.Add((typeof(Benefit).GetDBItemPropertyCaption(nameof(Benefit.ChildAge)), nameof(BenefitSignList.Line.Age), 45));
        }
        cols.Add((Generic.BenefitGives, nameof(BenefitSignList.Line.Gives), 110));
        // The signature column has no field and takes whatever width is left; it must be added
        // last so that the Sum covers every other column.
        cols.Add((Generic.AssemblyPrintSignature, null, width - cols.Sum(c => c.W)));

        var header = new PageHeaderBand { HeightF = 70 };
        // The customer name takes the left 70% of the first header row and the print time the
        // right 30%.
        header.Controls.Add(AssemblyReports.Text(GlobalVariables.Customer?.Name ?? string.Empty, new RectangleF(0, 0, width * 0.7f, 20), true, align: TextAlignment.MiddleLeft));
        header.Controls.Add(AssemblyReports.Text($"{DateTime.Now:dd/MM/yyyy HH:mm}", new RectangleF(width * 0.7f, 0, width * 0.3f, 20), align: TextAlignment.MiddleRight));
        header.Controls.Add(AssemblyReports.Text(title, new RectangleF(0, 24, width, 24), true, 13, TextAlignment.MiddleLeft));
        header.Controls.Add(AssemblyReports.Text($"{kind.Name} · {year}", new RectangleF(0, 48, width, 20), align: TextAlignment.MiddleLeft));
        report.Bands.Add(header);

        // RepeatEveryPage repeats the column captions at the top of each printed page.
        var headerBand = new GroupHeaderBand { HeightF = 26, RepeatEveryPage = true };
        float hx = 0;
        foreach ((string caption, _, float w) in cols)
        {
            headerBand.Controls.Add(AssemblyReports.Text(caption, new RectangleF(hx, 2, w, 22), true, align: TextAlignment.MiddleLeft, borders: BorderSide.Bottom));
            hx += w;
        }
        report.Bands.Add(headerBand);

        var detail = new DetailBand { HeightF = 28 };
        float dx = 0;
        foreach (var col in cols)
        {
            // Only the signature cell, which has no field, gets a bottom border, giving a line to
            // sign on; data cells stay unbordered.
            var label = AssemblyReports.Text(string.Empty, new RectangleF(dx, 0, col.W, 28), align: TextAlignment.MiddleLeft, borders: col.Field == null ? BorderSide.Bottom : BorderSide.None);
            // Wrapping is turned off so every row stays one line within its fixed 28-point height.
            label.WordWrap = false;
            if (col.Field != null)
            {
                // Each data cell shows the Line property with the same name as the column's field,
                // evaluated before printing.
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", $"[{col.Field}]"));
            }
            detail.Controls.Add(label);
            dx += col.W;
        }
        report.Bands.Add(detail);

        var total = new ReportFooterBand { HeightF = 30 };
        // The localized total template receives the number of lines and the sum of their Amount
        // values.
        total.Controls.Add(AssemblyReports.Text(string.Format(Generic.BenefitSignListTotal, lines.Count, lines.Sum(l => l.Amount)), new RectangleF(0, 6, width, 22), true, 0, TextAlignment.MiddleLeft, BorderSide.Top));
        report.Bands.Add(total);

        var footer = new PageFooterBand { HeightF = 24 };
        // The page number is printed as current page of total pages, using the localized format
        // string.
        footer.Controls.Add(new DevExpress.XtraReports.UI.XRPageInfo { PageInfo = DevExpress.XtraPrinting.PageInfo.NumberOfTotal, TextFormatString = Generic.AssemblyPrintPage, BoundsF = new RectangleF(0, 2, width, 20), TextAlignment = TextAlignment.MiddleRight });
        report.Bands.Add(footer);
        // Margin bands are 40 high, matching the 40-point margins set on the report.
        report.Bands.AddRange(new Band[] { new TopMarginBand { HeightF = 40 }, new BottomMarginBand { HeightF = 40 } });
        return report;
    }
}
