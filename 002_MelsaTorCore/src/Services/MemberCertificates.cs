using System.Security.Cryptography;
using System.Text;
using Framework;
using Framework.Enums;
using Framework.Functions;
using Framework.XPO;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Accounting;
using MelsaTor.Core.Entities.Registries;
using MelsaTor.Core.Entities.Transactors;
using DevExpress.BarCodes;
using DevExpress.Data.Filtering;
using DevExpress.Drawing;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Framework.Entities.Binaries;
using Framework.Entities.Customers;
using MelsaTor.Core.Entities.Assemblies;

namespace MelsaTor.Core.Services
{
    /// <summary>
    /// Βεβαίωση μέλους με κωδικό ελέγχου.
    ///
    /// Δομή κωδικού: <c>πρόθεμα-κωδικός</c>, όπου το πρόθεμα βγαίνει από τον σύλλογο.
    /// </summary>
    public static class MemberCertificates
    {
        /// <summary>
        /// VerifyUrl appends the code to this base as an escaped "c" query parameter.
        /// </summary>
        public const string VerifyAddress = "https://membercheck.example/verify/";

        /// <summary>Αυτό που βλέπει ο άνθρωπος.</summary>
        public const string VerifyShown = "membercheck.example/verify";

        /// <summary>Όσα φαίνονται, χωρίς χαρακτήρες που μπερδεύονται (O/0, I/1/L).</summary>
        private const string Letters = "ABCDEFGHJKMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// Subject and purpose are cut to 200 characters before they are stored.
        /// </summary>
        private const int SubjectLength = 200;
        private const int PurposeLength = 200;

        /// <summary>Τα πρώτα έξι εξάγωνα του συλλόγου.</summary>
        public static string Prefix(Guid club)
            => club.ToString("N")[..6].ToUpperInvariant();

        /// <summary>Οκτώ χαρακτήρες από το <see cref="Letters"/>, με πρόθεμα τον σύλλογο όταν υπάρχει.</summary>
        public static string NewCode(Guid? club)
        {
            // Each of the eight symbols is drawn uniformly from the 31 in Letters with a
            // cryptographic generator, which gives 31^8 possible codes per prefix.
            char[] letters = new char[8];
            for (int letter = 0; letter < letters.Length; letter++)
                letters[letter] = Letters[RandomNumberGenerator.GetInt32(Letters.Length)];

            return club is { } tenant
                ? $"{Prefix(tenant)}-{new string(letters)}"
                : new string(letters);
        }

        /// <summary>Ο κωδικός έχει τη μορφή που του έδωσε <see cref="NewCode"/>.</summary>
        public static bool Checkable(string code)
            => code is { Length: 15 } && code[6] == '-';

        /// <summary>Διεύθυνση ελέγχου για τον κωδικό.</summary>
        public static string VerifyUrl(string code)
            => VerifyAddress + "?c=" + Uri.EscapeDataString(code);

        /// <summary>Μέλος είναι όποιος έχει εγγραφεί και δεν έχει αποχωρήσει.</summary>
        public static bool IsMember(Member member, DateTime day)
            => member.IsMemberOn(day);

        /// <summary>Γιατί δεν βγαίνει βεβαίωση «εντάξει»· <c>null</c> όταν βγαίνει.</summary>
        public static string? WhyNotPaidUp(Session session, Member member)
        {
            // Membership is checked for today, not for the certificate's date.
            if (!IsMember(member, DateTime.Today))
                return Localization.Entities.Transactors.MemberCertificate.NotMemberToday;

            // Any positive remainder produces a message with the amount; zero or less returns
            // null, which means a paid-up certificate may be issued.
            decimal unpaid = Installment.SumUnpaidOf(session, member.TransactorId, true).Remain;
            return unpaid > 0 ? string.Format(Localization.Entities.Transactors.MemberCertificate.Owes, unpaid) : null;
        }

        /// <summary>Εκδίδει και αποθηκεύει βεβαίωση με νέο μοναδικό κωδικό.</summary>
        public static MemberCertificate Issue(UnitOfWork session, int memberId, Guid? club, bool paidUp, string? purpose)
        {
            // A missing member throws before anything is created.
            Member member = session.GetObjectByKey<Member>(memberId) ?? throw new InvalidOperationException(Localization.Entities.Transactors.MemberCertificate.NotFound);
            // The paid-up check runs only when a paid-up certificate is requested; a failure
            // throws the reason text, and nothing is saved.
            if (paidUp)
            {
                string? why = WhyNotPaidUp(session, member);
                if (why != null) throw new InvalidOperationException(why);
            }

            // Draws again until no stored certificate has the same code. The search uses the
            // database state from before this unit of work's own changes.
            string code;
            do { code = NewCode(club); }
            while (session.FindObject<MemberCertificate>(PersistentCriteriaEvaluationBehavior.BeforeTransaction, new BinaryOperator("Code", code)) != null);

            // A purpose that is blank after trimming is stored as null.
            purpose = purpose?.Trim();
            // Date keeps the time of issue, while MemberSince keeps only the date part of
            // RegisterDate, or null.
            var certificate = new MemberCertificate(session) { TransactorId = member, Code = code, Date = DateTime.Now, MemberSince = member.RegisterDate?.Date };
            certificate.PaidUp = paidUp;
            certificate.Purpose = string.IsNullOrEmpty(purpose) ? null : (purpose.Length > PurposeLength ? purpose[..PurposeLength] : purpose);
            // The certificate is committed here, so the caller receives a persisted object with
            // its key.
            certificate.Save();
            session.CommitChanges();
            return certificate;
        }

        /// <summary>
        /// Paragraph order is club name, title, date, statement, optional paid-up line, purpose,
        /// signature block and check code.
        /// </summary>
        public static byte[] ToDocx(MemberCertificate certificate, string? clubName)
            => WordWriter.Write(writer =>
            {
                var session = certificate.Session;

                if (!string.IsNullOrWhiteSpace(clubName))
                    writer.Paragraph(clubName.Trim(), bold: true, alignment: ParagraphAlignment.Center);

                writer.Paragraph(WordWriter.Capitals(Localization.Entities.Transactors.MemberCertificate.DocumentTitle), bold: true, size: 14f, alignment: ParagraphAlignment.Center, spaceAfter: 0.3f);
                writer.Paragraph(string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentDate, certificate.Date), alignment: ParagraphAlignment.Right, spaceAfter: 0.6f);
                writer.Paragraph(Statement(certificate), alignment: ParagraphAlignment.Justify, spaceAfter: 0.6f);

                if (certificate.PaidUp)
                    writer.Paragraph(Localization.Entities.Transactors.MemberCertificate.DocumentPaidUp, alignment: ParagraphAlignment.Justify);

                // Trailing periods are trimmed from the purpose before it is placed in the
                // sentence; a blank purpose uses the any-use text.
                writer.Paragraph(string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentPurpose,
                    string.IsNullOrWhiteSpace(certificate.Purpose) ? Localization.Entities.Transactors.MemberCertificate.DocumentAnyUse : certificate.Purpose.Trim().TrimEnd('.')), alignment: ParagraphAlignment.Justify);

                Customer customer = GenericFunctions.GetCustomer(session);
                // The officer holding the role on the certificate date comes first, then the
                // customer's stored person. If both are null, the dotted placeholder is printed.
                string? president = BudgetDocuments.Officer(session, BoardRole.President, certificate.Date) ?? BudgetDocuments.FullName(customer?.PresidentId as Person);
                string? secretary = BudgetDocuments.Officer(session, BoardRole.SecretaryGeneral, certificate.Date) ?? BudgetDocuments.FullName(customer?.SecretaryGeneralId as Person);

                writer.Paragraph(string.Empty, alignment: ParagraphAlignment.Justify);
                // The same two tab stops (4.5, 12) line the names up under their captions; the
                // empty paragraphs in between leave room for signatures.
                writer.Signatures($"\t{Localization.Entities.Assemblies.BoardMeeting.SignPresident}\t{Localization.Entities.Assemblies.BoardMeeting.SignSecretaryGeneral}", [4.5f, 12f]);
                writer.Paragraph(string.Empty, alignment: ParagraphAlignment.Justify);
                writer.Paragraph(string.Empty, alignment: ParagraphAlignment.Justify);
                writer.Paragraph(string.Empty, alignment: ParagraphAlignment.Justify);
                writer.Signatures($"\t{president ?? "……………………"}\t{secretary ?? "……………………"}", [4.5f, 12f]);
                writer.Paragraph(string.Empty, alignment: ParagraphAlignment.Justify);
                writer.Paragraph(string.Empty, alignment: ParagraphAlignment.Justify);

                // Only the 15-character prefixed form gets a QR image and instructions; other
                // codes are printed as small text.
                if (Checkable(certificate.Code))
                    writer.PictureBeside(QrCode(VerifyUrl(certificate.Code)), 2.6f,
                        string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentCheck, certificate.Code),
                        string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentCheckHow, VerifyShown));
                else
                    writer.Paragraph(string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentCheck, certificate.Code), size: 9f, alignment: ParagraphAlignment.Justify);
            });

        /// <summary>Αποχώρηση πριν από τη βεβαίωση λέγεται «ήταν», όχι «είναι».</summary>
        private static string Statement(MemberCertificate certificate)
        {
            Member m = certificate.TransactorId;
            string who = Who(m);

            // Dates are compared without time: leaving on the certificate's own day already counts
            // as former, while a later leaving date still reads as active.
            if (m.UnRegisterDate is { } left && left.Date <= certificate.Date.Date)
                return certificate.MemberSince is { } since
                    ? string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentFormer, who, since, left)
                    : string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentFormerUndated, who, left);

            return certificate.MemberSince is { } since2
                ? string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentActive, who, since2)
                : string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentActiveUndated, who);
        }

        /// <summary>Άρθρο ανά φύλο, όνομα και, όπου υπάρχουν, πατρώνυμο και ΑΜ.</summary>
        internal static string Who(Member member)
        {
            // Captions come from the entity property metadata, so the labels match those shown
            // elsewhere for the same fields.
            string Caption(Type type, string property) => type.GetDBItemPropertyCaption(property);

            var identity = new List<string>();
            if (!string.IsNullOrWhiteSpace(member.FatherName))
                identity.Add($"{Caption(typeof(Person), nameof(Person.FatherName))}: {member.FatherName!.Trim()}");
            if (!string.IsNullOrWhiteSpace(member.RegCode))
                identity.Add($"{Caption(typeof(Member), nameof(Member.RegCode))}: {member.RegCode!.Trim()}");

            // Any gender other than male or female gets the neutral article.
            string article = member.Gender switch
            {
                Gender.Male => Localization.Entities.Transactors.MemberCertificate.ArticleMale,
                Gender.Female => Localization.Entities.Transactors.MemberCertificate.ArticleFemale,
                _ => Localization.Entities.Transactors.MemberCertificate.ArticleUnknown,
            };

            // With neither father name nor RegCode present, only the article and the name are
            // returned.
            string name = article + NameOf(member);
            return identity.Count == 0 ? name : string.Format(Localization.Entities.Transactors.MemberCertificate.DocumentWho, name, string.Join(", ", identity));
        }

        private static string NameOf(Person person)
        {
            // A null part is treated as empty; for example, a last name alone trims to just that
            // name. If both parts are blank, Header is used instead.
            string name = person.FirstName + " " + person.LastName;
            return name.Trim() is { Length: > 0 } trimmed ? trimmed : person.Header;
        }

        /// <summary>Png QR για το κείμενο.</summary>
        public static byte[] QrCode(string text)
        {
            // Module 8 pixels at 300 dpi with auto-size fixes the image from the text length.
            // Error level L gives the smallest symbol, and byte compaction carries the UTF-8 bytes
            // as they are.
            using var code = new BarCode
            {
                Symbology = Symbology.QRCode,
                CodeBinaryData = Encoding.UTF8.GetBytes(text),
                Unit = DXGraphicsUnit.Pixel,
                Module = 8,
                Dpi = 300,
                AutoSize = true,
                BackColor = System.Drawing.Color.White,
                ForeColor = System.Drawing.Color.Black,
            };
            // The code text is hidden because the document prints the code beside the image.
            code.Options.QRCode.ShowCodeText = false;
            code.Options.QRCode.ErrorLevel = QRCodeErrorLevel.L;
            code.Options.QRCode.CompactionMode = QRCodeCompactionMode.Byte;

            using var stream = new MemoryStream();
            code.Save(stream, DXImageFormat.Png);
            return stream.ToArray();
        }

        /// <summary>Όνομα αρχείου της βεβαίωσης.</summary>
        public static string FileName(MemberCertificate certificate)
            => BenefitDecision.SafeFileName(string.Format(Localization.Entities.Transactors.MemberCertificate.FileName, NameOf(certificate.TransactorId), certificate.Date));

        /// <summary>Φτιάχνει εξερχόμενο πρωτόκολλο προς το μέλος με το docx της βεβαίωσης συνημμένο.</summary>
        public static Registry ForRegistry(MemberCertificate certificate, byte[] document)
        {
            // The registry and its binary are created in the certificate's session and are not
            // saved here. The caller persists them and then calls Link with both ids.
            Session session = certificate.Session;

            string subject = string.Format(Localization.Entities.Transactors.MemberCertificate.RegistrySubject, NameOf(certificate.TransactorId));
            var registry = new Registry(session)
            {
                RegistryType = RegistryType.Outbound,
                Subject = subject.Length > SubjectLength ? subject[..SubjectLength] : subject,
                RecipientTransactorId = certificate.TransactorId,
            };

            // The docx is stored as a document-type binary built with the registry and named by
            // FileName.
            new Binary(session, registry) { ContentType = BinaryContentType.Document }.SetContent(document, FileName(certificate));
            return registry;
        }

        /// <summary>Συνδέει τη βεβαίωση με το πρωτόκολλο που της δόθηκε.</summary>
        public static void Link(Session session, int certificateId, int registryId)
        {
            MemberCertificate? certificate = session.GetObjectByKey<MemberCertificate>(certificateId);
            Registry? registry = session.GetObjectByKey<Registry>(registryId);
            // Either id being unknown makes Link return without any change.
            if (certificate == null || registry == null) return;

            // Changes are committed only when the session is a UnitOfWork.
            certificate.RegistryId = registry;
            certificate.Save();
            (session as UnitOfWork)?.CommitChanges();
        }
    }
}
