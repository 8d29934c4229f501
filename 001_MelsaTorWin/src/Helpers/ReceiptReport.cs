/*
 * Prints and designs a receipt slip bound to a Receipt object and its lines. The static
 * constructor registers both types as trusted before any member runs, so saved layouts that refer
 * to them can be deserialized. Load returns the layout stored for the current customer, or builds
 * a default one in code. Show loads the layout, binds it to one receipt through Fill and previews
 * it. CreateDefault stacks header, line and footer bands from labels whose text comes from report
 * expressions, and shows the club logo when one can be read.
 */
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using Framework;
using Framework.Entities.Binaries;
using Framework.Entities.Customers;
using Framework.Enums;
using MelsaTor.Core.Services;
using MelsaTor.Win.Localization;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MelsaTor.Win.Helpers;

/// <summary>
/// Prints and designs the receipt slip: loaded from the customer's report
/// designs when one is assigned, built in code otherwise.
/// </summary>
public static class ReceiptReport
{
    private const string FormatAmount = "{0:#,##0.00 €}";
    private const string FormatDate = "{0:dd/MM/yyyy}";

    static ReceiptReport()
    {
        TrustReceipt();
    }

    /// <summary>Trusts the receipt types for report deserialization.</summary>
    public static void TrustReceipt()
    {
        DeserializationSettings.RegisterTrustedClass(typeof(Receipt));
        DeserializationSettings.RegisterTrustedClass(typeof(ReceiptLine));
    }

    /// <summary>The receipt report: the saved layout, a blank one otherwise.</summary>
    public static XtraReport Load()
    {
        // With no current customer, or no stored design, the code falls through to the default
        // layout.
        Binary design = GlobalVariables.Customer?.GetBinary(BinaryContentType.Report, nameof(Receipt));

        if (design?.Content != null)
        {
            return XtraReport.FromStream(new MemoryStream(design.Content), true);
        }

        return CreateDefault();
    }

    /// <summary>Previews one receipt with the saved layout.</summary>
    public static void Show(Receipt receipt)
    {
        // A null receipt shows nothing and does not load a layout.
        if (receipt == null)
        {
            return;
        }

        XtraReport report = Load();

        Fill(report, receipt);

        report.ShowPreview();
    }

    /// <summary>Binds the report, and each detail band still bound to an object data source, to a single receipt.</summary>
    public static void Fill(XtraReport report, Receipt receipt)
    {
        // The single receipt is wrapped in a list so the report prints it as one record.
        List<Receipt> source = [receipt];

        report.DataSource = source;

        foreach (DetailReportBand band in DetailReports(report))
        {
            // Bands bound to some other data source keep it; only object data sources are replaced
            // with the live receipt.
            if (band.DataSource is ObjectDataSource)
            {
                band.DataSource = source;
            }
        }
    }

    private static IEnumerable<DetailReportBand> DetailReports(XtraReportBase parent)
    {
        // Walks the bands depth first, each band coming before its nested ones, so a band A
        // holding B yields A and then B.
        return parent.Bands.OfType<DetailReportBand>().SelectMany(band => DetailReports(band).Prepend(band));
    }

    /// <summary>A blank A4 receipt bound to <see cref="Receipt"/> and its lines.</summary>
    public static XtraReport CreateDefault()
    {
        // The object data source carries only the Receipt type, which gives the designer its field
        // list until Fill replaces it with real data.
        XtraReport report = new()
        {
            PaperKind = DXPaperKind.A4,
            Margins = new DXMargins(40f, 40f, 40f, 40f),
            DataSource = new ObjectDataSource { Name = Generic.Receipt, DataSource = typeof(Receipt) },
            Font = new DXFont("Tahoma", 9f),
        };

        // In the default hundredths of an inch, A4 is 827 wide, so the printable width is 827 − 40
        // − 40 = 747.
        float width = report.PageWidth - report.Margins.Left - report.Margins.Right;

        // Header: club, title, number and date
        DetailBand header = new() { HeightF = 230f };
        float y = 0f;

        // A missing logo gives null, and the club name then starts at x 0 and uses the full width.
        Image club = ClubLogo();

        if (club != null)
        {
            header.Controls.Add(new XRPictureBox { ImageSource = new ImageSource(club), Sizing = ImageSizeMode.ZoomImage, BoundsF = new RectangleF(0f, 0f, 70f, 50f) });
        }

        // With a logo, the name starts at 80, just right of the 70-wide picture, and its width
        // shrinks by the same 80.
        header.Controls.Add(Label("[ClubName]", new RectangleF(club == null ? 0 : 80, y, width - (club == null ? 0 : 80), 24f), true, 12f, TextAlignment.MiddleLeft));
        // The 60 step clears the 50-high logo row.
        y += 60f;
        header.Controls.Add(Text(Generic.ReceiptTitle, new RectangleF(0f, y, width, 28f), true, 15f, TextAlignment.MiddleCenter));
        y += 34f;
        header.Controls.Add(Label($"'{Generic.ReceiptNumber} ' + [Number]", new RectangleF(0f, y, width / 2f, 20f)));
        header.Controls.Add(Label($"'{Generic.ReceiptDate} ' + FormatString('{FormatDate}', [Date])", new RectangleF(width / 2f, y, width / 2f, 20f), align: TextAlignment.MiddleRight));
        y += 30f;
        header.Controls.Add(Label($"'{Generic.ReceiptFrom} ' + [MemberName]", new RectangleF(0f, y, width, 20f), true));
        y += 20f;
        // Optional makes the label print nothing when the field is empty, so a caption is never
        // left on its own.
        header.Controls.Add(Label(Optional(Generic.ReceiptFatherName, nameof(Receipt.FatherName)), new RectangleF(0f, y, width / 2f, 18f)));
        header.Controls.Add(Label(Optional(Generic.ReceiptRegCode, nameof(Receipt.RegCode)), new RectangleF(width / 2f, y, width / 2f, 18f)));
        y += 18f;
        header.Controls.Add(Label(Optional(Generic.ReceiptTaxNumber, nameof(Receipt.TaxNumber)), new RectangleF(0f, y, width / 2f, 18f)));
        y += 18f;
        header.Controls.Add(Label(Optional(Generic.ReceiptAddress, nameof(Receipt.Address)), new RectangleF(0f, y, width, 18f)));
        report.Bands.Add(header);

        // Lines: description, due date, amount
        const float dateWidth = 90f;
        const float amountWidth = 90f;

        // With a width of 747, the description gets 747 − 90 − 90 = 567.
        float descriptionWidth = width - dateWidth - amountWidth;
        // The Lines data member makes this band repeat its detail once per receipt line, with the
        // heading printed above them.
        DetailReportBand detail = new() { DataMember = nameof(Receipt.Lines) };
        ReportHeaderBand heading = new() { HeightF = 24f };

        heading.Controls.Add(Text(Generic.ReceiptLineDescription, new RectangleF(0f, 0f, descriptionWidth, 22f), true, 0f, TextAlignment.MiddleLeft, BorderSide.Bottom));
        heading.Controls.Add(Text(Generic.ReceiptLineDueDate, new RectangleF(descriptionWidth, 0f, dateWidth, 22f), true, 0f, TextAlignment.MiddleCenter, BorderSide.Bottom));
        heading.Controls.Add(Text(Generic.ReceiptLineAmount, new RectangleF(descriptionWidth + dateWidth, 0f, amountWidth, 22f), true, 0f, TextAlignment.MiddleRight, BorderSide.Bottom));

        DetailBand line = new() { HeightF = 20f };

        line.Controls.Add(Label("[Description]", new RectangleF(0f, 0f, descriptionWidth, 20f)));
        line.Controls.Add(Label("FormatString('{0:dd/MM/yyyy}', [DueDate])", new RectangleF(descriptionWidth, 0f, dateWidth, 20f), align: TextAlignment.MiddleCenter));
        line.Controls.Add(Label("FormatString('{0:#,##0.00 €}', [Amount])", new RectangleF(descriptionWidth + dateWidth, 0f, amountWidth, 20f), align: TextAlignment.MiddleRight));

        detail.Bands.Add(heading);
        detail.Bands.Add(line);
        report.Bands.Add(detail);

        // Total and signature
        ReportFooterBand footer = new() { HeightF = 170f };

        // The footer has its own coordinates, so y starts again near its top.
        y = 6f;
        footer.Controls.Add(Label($"'{Generic.ReceiptTotal} ' + FormatString('{FormatAmount}', [Total])", new RectangleF(0f, y, width, 22f), true, 11f, TextAlignment.MiddleRight, BorderSide.Top));
        y += 26f;
        footer.Controls.Add(Label($"'{Generic.ReceiptInWords} ' + [TotalInWords]", new RectangleF(0f, y, width, 20f)));
        y += 22f;
        footer.Controls.Add(Label(Optional(Generic.ReceiptBank, nameof(Receipt.Bank)), new RectangleF(0f, y, width, 18f)));
        y += 18f;
        footer.Controls.Add(Label(Optional(Generic.ReceiptNotes, nameof(Receipt.Notes)), new RectangleF(0f, y, width, 18f)));
        y += 40f;
        footer.Controls.Add(Text(Generic.ReceiptSignature, new RectangleF(width - 200f, y, 200f, 20f), align: TextAlignment.MiddleCenter));
        footer.Controls.Add(Text(string.Empty, new RectangleF(width - 200f, y + 50f, 200f, 2f), borders: BorderSide.Top));
        report.Bands.Add(footer);

        // The margin bands are 40 high to match the 40 margins set on the report.
        report.Bands.Add(new TopMarginBand { HeightF = 40f });
        report.Bands.Add(new BottomMarginBand { HeightF = 40f });

        return report;
    }

    private static string Optional(string caption, string field)
    {
        // For the caption "Bank:" and field Bank, this gives Iif(IsNullOrEmpty([Bank]), '', 'Bank:
        // ' + [Bank]).
        return $"Iif(IsNullOrEmpty([{field}]), '', '{caption} ' + [{field}])";
    }

    private static XRLabel Label(string expression, RectangleF bounds, bool bold = false, float size = 0f, TextAlignment align = TextAlignment.MiddleLeft, BorderSide borders = BorderSide.None)
    {
        // The label starts empty, and its Text is set from the expression each time it prints.
        XRLabel label = Text(string.Empty, bounds, bold, size, align, borders);

        label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", nameof(XRLabel.Text), expression));

        return label;
    }

    private static XRLabel Text(string text, RectangleF bounds, bool bold = false, float size = 0f, TextAlignment align = TextAlignment.MiddleLeft, BorderSide borders = BorderSide.None)
    {
        // Word wrap together with CanGrow lets long text push the label and its band taller.
        XRLabel label = new() { Text = text, BoundsF = bounds, TextAlignment = align, Borders = borders, Padding = new PaddingInfo(2f, 2f, 0f, 0f, 96f), CanGrow = true, CanShrink = true, WordWrap = true };

        // The font is set only when bold or a size is asked for, so other labels keep the report's
        // Tahoma 9. Bold with size 0 gives Tahoma 9 bold.
        if (bold || size > 0f)
        {
            label.Font = new DXFont("Tahoma", size > 0f ? size : 9f, bold ? DXFontStyle.Bold : DXFontStyle.Regular);
        }

        return label;
    }

    private static Image ClubLogo()
    {
        try
        {
            Customer club = GlobalVariables.Customer;

            if (club == null)
            {
                return null;
            }

            // Looks up the image stored for this customer record by its type's full name and
            // record id, and uses the first match.
            Binary logo = Binary.Find(club.Session, BinaryContentType.Image, club.GetType().FullName, club.RecordId, null).FirstOrDefault();

            // Content that does not load as an Image gives null, so no picture is added.
            return logo?.Content == null ? null : logo.GetContent() as Image;
        }
        catch (Exception exception)
        {
            // Any failure is logged and gives null, so the receipt is still built without a logo.
            ErrorLog.Report(exception, nameof(ReceiptReport), nameof(ClubLogo));

            return null;
        }
    }
}
