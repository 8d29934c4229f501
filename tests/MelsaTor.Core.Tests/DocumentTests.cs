/*
 * Paragraphs unzips a .docx and flattens each w:p element to plain text, so the tests compare
 * content without layout. The first test renders headings, blank and multi-line paragraphs, a
 * table and a signature line through WordWriter. The second issues a member certificate and checks
 * its rendered text and image.
 */
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using DevExpress.XtraRichEdit.API.Native;
using MelsaTor.Core.Services;
using Xunit;

namespace MelsaTor.Core.Tests;

public class DocumentTests
{
    /// <summary>
    /// The WordprocessingML namespace that every element of document.xml lives in.
    /// </summary>
    static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>The paragraphs of a .docx, each as its text with tabs and breaks.</summary>
    internal static List<string> Paragraphs(byte[] docx)
    {
        using var zip = new ZipArchive(new MemoryStream(docx));
        var document = XDocument.Load(zip.GetEntry("word/document.xml")!.Open());
        // Descendants keeps paragraphs inside table cells, in document order. A w:tab counts as a
        // tab only inside a run, because w:tab also appears in paragraph properties as a tab stop.
        return document.Descendants(W + "p").Select(p => string.Concat(p.Descendants().Select(e =>
            e.Name == W + "t" ? e.Value : e.Name == W + "tab" && e.Parent!.Name == W + "r" ? "\t" : e.Name == W + "br" ? "\n" : ""))).ToList();
    }

    [Fact]
    public void WordWriterDocumentHoldsTheTextGiven()
    {
        var docx = WordWriter.Write(w =>
        {
            // Capitals drops the accents but keeps the diaeresis: the Ϋ stays in the expected
            // text.
            w.Paragraph(WordWriter.Capitals("Πρακτικό Γενικής Συνέλευσης Προϋπολογισμού"), true, false, 14, ParagraphAlignment.Center, .3f, true);
            w.Paragraph();
            w.Paragraph("Α & Β <ίσοι>\nδεύτερη", alignment: ParagraphAlignment.Justify, spaceAfter: .4f);
            w.Table(["Α/Α", "Ονοματεπώνυμο"], [1.5f, 8f], [["1", "Παπαδόπουλος Γιώργος"]]);
            w.Signatures("\tΟ Πρόεδρος\tΟ Γραμματέας", 4f, 12f);
        });

        // Text is escaped on writing, so the ampersand and angle brackets come back as given, and
        // "\n" becomes a break. Every table cell is a paragraph of its own.
        Assert.Equal(["ΠΡΑΚΤΙΚΟ ΓΕΝΙΚΗΣ ΣΥΝΕΛΕΥΣΗΣ ΠΡΟΫΠΟΛΟΓΙΣΜΟΥ", "", "Α & Β <ίσοι>\nδεύτερη", "Α/Α", "Ονοματεπώνυμο", "1", "Παπαδόπουλος Γιώργος",
            "\tΟ Πρόεδρος\tΟ Γραμματέας"], Paragraphs(docx));
    }
}

public class CertificateTests : DbTest
{
    [Fact]
    public void IssuedCertificateIsADocumentNamingTheMemberWithItsCheckCode()
    {
        using var s = Session();
        var member = NewMember(s, "Παπαδόπουλος", "Γιώργος", "101", new DateTime(2015, 3, 2));
        s.CommitChanges();

        // The purpose is stored trimmed of the surrounding spaces.
        var certificate = MemberCertificates.Issue(s, member.TransactorId, Guid.NewGuid(), true, "  για την τράπεζα. ");
        var docx = MemberCertificates.ToDocx(certificate, "Σύλλογος Δοκιμών");
        var text = string.Join("\n", DocumentTests.Paragraphs(docx));

        Assert.Equal("για την τράπεζα.", certificate.Purpose);
        Assert.StartsWith("Σύλλογος Δοκιμών\n", text);
        // The certificate names the first name before the surname.
        Assert.Contains("ότι ο/η Γιώργος Παπαδόπουλος (", text);
        Assert.Contains("02/03/2015", text);
        Assert.Contains(certificate.Code, text);
        using var zip = new ZipArchive(new MemoryStream(docx));
        // The image is present exactly when Checkable holds for the code.
        Assert.Equal(MemberCertificates.Checkable(certificate.Code), zip.GetEntry("word/media/image1.png") != null);
    }
}
