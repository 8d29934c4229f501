using DevExpress.Xpo;
using DevExpress.XtraRichEdit.API.Native;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using MembershipApplicationText = MelsaTor.Core.Localization.Entities.Transactors.MembershipApplication;
namespace MelsaTor.Core.Services;

/// <summary>
/// The membership request a prospective member typed into the portal, as the document the association files.
/// </summary>
/// <remarks>
/// Each section is a table captioned with a heading row. <see cref="Caption"/> reads the same property captions
/// the grids do, so the document does not keep a dictionary of its own.
/// </remarks>
public static class MembershipApplicationDocument
{
  /// <summary>
  /// Subjects are cut to this many characters before they are stored on the registry entry.
  /// </summary>
  private const int SubjectLength = 200;

  /// <summary>The whole record as a document, for printing to paper or keeping as a file.</summary>
  public static byte[] ToDocx(MembershipApplication application, string? clubName)
    => WordWriter.Write(writer =>
    {
      // Named at the head of a written request, as a forwarded certificate is -- a document that travels on its own.
      if (!string.IsNullOrWhiteSpace(clubName))
        writer.Paragraph(clubName.Trim(), bold: true, alignment: ParagraphAlignment.Center);

      writer.Paragraph(WordWriter.Capitals(MembershipApplicationText.DocumentTitle), bold: true, size: 14f, alignment: ParagraphAlignment.Center, spaceAfter: 0.3f);
      // The unnamed arguments follow the named calls above it; keep the order if the overload
      // changes.
      writer.Paragraph(MembershipApplicationText.DocumentTo, false, false, 0f, ParagraphAlignment.Justify, 0.3f, true);

      Section(MembershipApplicationText.DocumentPersonal,
         ("LastName",      application.LastName),
         ("FirstName",     application.FirstName),
         ("FatherName",    application.FatherName),
         ("DateOfBirth",   application.DateOfBirth?.ToString("dd/MM/yyyy")),
         ("IDNumber",      application.IDNumber),
         ("TaxNumber",     application.TaxNumber),
         ("AMKA",          application.AMKA));

      writer.Paragraph(string.Empty);
      // Postcode and city form one part, so they are separated by a space and not by the comma
      // used between the other address parts.
      var city = string.Join(" ", new[] { application.PostCode, application.City }
        .Where(s => !string.IsNullOrWhiteSpace(s))
        .Select(s => s.Trim()));
      // Blank parts are skipped, so a missing area leaves no empty ", ," in the address.
      var address = string.Join(", ", new[] { application.Address, application.Area, city }
        .Where(s => !string.IsNullOrWhiteSpace(s))
        .Select(s => s.Trim()));
      Section(MembershipApplicationText.DocumentContact,
         ("Mobile",       application.Mobile),
         ("Email",        application.Email),
         ("Phone",        application.Phone),
         ("Address",      address));

      writer.Paragraph(string.Empty);
      Section(MembershipApplicationText.DocumentWork,
         ("SectorId",           application.SectorId?.Name),
         ("LocationId",         application.LocationId?.Name),
         ("WorkRelationshipId", application.WorkRelationshipId?.Name),
         ("PayrollCode",        application.PayrollCode));

      writer.Paragraph(MembershipApplicationText.DocumentRequest, spaceAfter: 0.4f);

      // The consent section appears if either a consent text or the flag exists, but it reads as
      // given only when both do.
      if (!string.IsNullOrWhiteSpace(application.ConsentText) || application.Consent)
      {
        writer.Paragraph(MembershipApplicationText.DocumentConsent, true, false, 0f, ParagraphAlignment.Justify, 0.3f, true);
        writer.Paragraph(application.Consent && !string.IsNullOrWhiteSpace(application.ConsentText)
          ? string.Format(MembershipApplicationText.DocumentConsentGiven, application.ConsentText.Trim())
          : MembershipApplicationText.DocumentConsentNotGiven);
      }

      if (!string.IsNullOrWhiteSpace(application.Notes))
      {
        writer.Paragraph(MembershipApplicationText.DocumentNotes, true, false, 0f, ParagraphAlignment.Justify, 0.3f, true);
        writer.Paragraph(application.Notes.Trim());
      }

      writer.Paragraph(string.Format(MembershipApplicationText.DocumentOnline, application.Date), italic: true, spaceAfter: 0.3f);

      writer.Paragraph(string.Empty);
      // The date goes left as the letter's, the signature right.
      writer.Signatures("\t" + MembershipApplicationText.DocumentDate + "\t" + MembershipApplicationText.DocumentApplicant, [4.5f, 12f]);
      writer.Paragraph(string.Empty);

      writer.Paragraph(string.Empty);
      // The dotted run leaves room under the date label for a handwritten date, and the
      // applicant's name sits under the signature.
      writer.Signatures("\t……………………\t" + application.FullName, [4.5f, 12f]);

      void Section(string title, params (string Property, string? Value)[] rows)
        => writer.Table([title, string.Empty], [5.5f, 10.5f], rows.Select(row => new[] { Caption(row.Property), ValueOrBlank(row.Value) }).ToList());
    });

  /// <summary>A friendly file name for it, as a printed request travels with its name on it.</summary>
  public static string FileName(MembershipApplication application)
    => BenefitDecision.SafeFileName(string.Format(MembershipApplicationText.FileName, application.FullName, application.Date));

  /// <summary>
  /// An inbound registry entry carrying the document as an attachment, with the applicant as its sender.
  /// </summary>
  public static Registry ForRegistry(MembershipApplication application, byte[] document)
  {
    // Into the caller's session: this registry is the caller's to commit, beside the link they then write onto
    // the application.
    var session  = application.Session;
    var subject  = string.Format(MembershipApplicationText.RegistrySubject, application.FullName);
    // The subject is truncated to SubjectLength, so a very long full name cannot overflow the
    // registry's field.
    var registry = new Registry(session) { RegistryType = RegistryType.Inbound, Subject = subject.Length > SubjectLength ? subject[..SubjectLength] : subject, SenderTransactorId = application.TransactorId };
    // The binary is created in the same session and attached to the registry, so both are saved
    // together by the caller's commit.
    new Framework.Entities.Binaries.Binary(session, registry) { ContentType = Framework.Enums.BinaryContentType.Document }.SetContent(document, FileName(application));
    return registry;
  }

  /// <summary>
  /// Names the registry that carries the request on the application.
  /// </summary>
  /// <remarks>
  /// Commits only when the caller's session is a unit of work; otherwise the caller commits.
  /// </remarks>
  public static void Link(Session session, int applicationId, int registryId)
  {
    // The objects are reloaded from the database instead of being taken from the session's cache,
    // so the ids reflect committed rows.
    var application = session.GetObjectByKey<MembershipApplication>(applicationId, true);
    var registry    = session.GetObjectByKey<Registry>(registryId, true);
    // An id that no longer exists leaves everything unchanged and raises no error.
    if (application is null || registry is null)
      return;

    application.RegistryId = registry;
    application.Save();
    (session as UnitOfWork)?.CommitChanges();
  }

  internal static string Caption(string property) => Framework.Extensions.GetDBItemPropertyCaption(typeof(MembershipApplication), property);

  internal static string ValueOrBlank(string? value) => string.IsNullOrWhiteSpace(value) ? "……………………" : value.Trim();
}
