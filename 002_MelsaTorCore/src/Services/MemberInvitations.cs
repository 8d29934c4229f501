/*
 * Builds the texts of member invitations to surveys and events: single SMS messages, and e-mail
 * subjects with HTML bodies. SMS wording goes through OnePart, which passes it through
 * SmsCapitals, appends the answer address unchanged and cuts the title until the message counts as
 * one part. E-mail bodies are built in a StringBuilder by Paragraphs and Link, with every piece of
 * text HTML-encoded. Dates print without a time when they fall at midnight, and a null closing
 * date leaves that phrase empty.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using MelsaTor.Core.Entities.Events;
using MelsaTor.Core.Entities.Messages;
using MelsaTor.Core.Entities.Surveys;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace MelsaTor.Core.Services
{
    /// <summary>
    /// The texts sent with a direct invitation.
    /// </summary>
    public static class MemberInvitations
    {
        /// <summary>
        /// Greek capitals printed alike a Latin capital, paired one to one with
        /// <see cref="LatinLookAlikes"/>.
        /// </summary>
        private const string GreekLookAlikes = "ΑΒΕΖΗΙΚΜΝΟΡΤΥΧ";
        /// <summary>The Latin counterparts of <see cref="GreekLookAlikes"/>, letter for letter.</summary>
        private const string LatinLookAlikes = "ABEZHIKMNOPTYX";

        /// <summary>The survey text of a message, the address added after it.</summary>
        public static string SurveySms(Survey survey, string address, bool reminder)
        {
            // The reminder prefix is inside the text function, so it is capitalised with the rest
            // and counted when the title is cut to fit one part.
            return OnePart(title =>
                (reminder ? Localization.Generic.InviteReminderSms : string.Empty) +
                string.Format(Localization.Generic.InviteSurveySms, title, Until(survey.OpenUntil, Localization.Generic.InviteUntil)),
                survey.Title, address);
        }

        /// <summary>The e-mail subject and body of a survey invitation.</summary>
        public static (string Subject, string Body) SurveyEmail(Survey survey, string address, bool reminder)
        {
            // The subject uses the whole trimmed title; a null title formats as empty.
            string subject = string.Format(reminder ? Localization.Generic.InviteReminderSubject : Localization.Generic.InviteSurveySubject, survey.Title?.Trim());
            StringBuilder body = new();
            Paragraphs(body, survey.Description);
            Link(body, string.Format(Localization.Generic.InviteSurveyAsk, Until(survey.OpenUntil, Localization.Generic.InviteUntilFull)), address);
            if (survey.Anonymous)
            {
                // The anonymity note is italic and comes after the link.
                body.Append("<p><i>").Append(WebUtility.HtmlEncode(Localization.Generic.InviteAnonymous)).Append("</i></p>");
            }
            return (subject, body.ToString());
        }

        /// <summary>The SMS inviting a member to an event: when and where, and the address to answer at.</summary>
        public static string EventSms(Event @event, string address)
        {
            // An empty address leaves out both the answer sentence and the link.
            bool answering = !string.IsNullOrEmpty(address);
            // Only day and month are printed, plus the time unless it is exactly midnight; 5 March
            // at 14:30 gives 05/03 14:30.
            string when = @event.DateStart.TimeOfDay == TimeSpan.Zero
                        ? @event.DateStart.ToString("dd/MM", CultureInfo.CurrentCulture)
                        : @event.DateStart.ToString("dd/MM HH:mm", CultureInfo.CurrentCulture);
            if (!string.IsNullOrWhiteSpace(@event.Location))
            {
                // With a location the title is kept whole; if that needs more than one part, the
                // location is dropped and the title is cut instead.
                string withLocation = OnePart(title => BuildEventSms(title, ", " + @event.Location.Trim()), @event.Title, answering ? address : null, shorten: false);
                if (SMS.Parts(withLocation) == 1)
                {
                    return withLocation;
                }
            }
            return OnePart(title => BuildEventSms(title, string.Empty), @event.Title, answering ? address : null);

            // The where argument is either empty or a comma and space followed by the trimmed
            // location.
            string BuildEventSms(string title, string where) =>
                string.Format(Localization.Generic.InviteEventSms, title, when, where) +
                (answering ? Localization.Generic.InviteEventSmsAnswer : string.Empty);
        }

        public static (string Subject, string Body) EventEmail(Event @event, string address)
        {
            // Unlike the SMS, the subject and body dates carry the year.
            string subject = string.Format(Localization.Generic.InviteEventSubject, @event.Title?.Trim(), When(@event.DateStart));
            StringBuilder body = new();
            body.Append("<p>").Append(WebUtility.HtmlEncode(string.Format(Localization.Generic.InviteEventWhen, When(@event.DateStart))));
            if (!string.IsNullOrWhiteSpace(@event.Location))
            {
                body.Append("<br>").Append(WebUtility.HtmlEncode(string.Format(Localization.Generic.InviteEventWhere, @event.Location.Trim())));
            }
            body.Append("</p>");
            Paragraphs(body, @event.Description);
            // Without an address the body has no answer link and no closing date.
            if (!string.IsNullOrEmpty(address))
            {
                Link(body, string.Format(Localization.Generic.InviteEventAsk, Until(@event.AnswersUntil, Localization.Generic.InviteUntilFull)), address);
            }
            return (subject, body.ToString());
        }

        private static string When(DateTime day) => day.TimeOfDay == TimeSpan.Zero
                                                  ? day.ToString("dd/MM/yyyy", CultureInfo.CurrentCulture)
                                                  : day.ToString("dd/MM/yyyy HH:mm", CultureInfo.CurrentCulture);

        /// <summary>
        /// A null date gives empty text, so the closing-date phrase disappears from the sentence.
        /// </summary>
        private static string Until(DateTime? day, string format) => day == null ? string.Empty
                                                                   : string.Format(format, day.Value);

        /// <summary>
        /// The longest text of the {0} slot that still fits in one part, with the
        /// address after it. The link is never cut: an invitation is useless without it.
        /// </summary>
        private static string OnePart(Func<string, string> text, string title, string address, bool shorten = true)
        {
            // Only the wording is capitalised; the address is appended after a space exactly as
            // given.
            string Build(string shown) => SmsCapitals(text(shown)) + (string.IsNullOrEmpty(address) ? string.Empty : " " + address);
            title = (title ?? string.Empty).Trim();
            string message = Build(title);
            // Each step keeps one character fewer and adds "..."; titles of 8 characters or fewer
            // are never cut, and the shortest cut keeps 8 characters before the dots. If even that
            // exceeds one part, the last message is returned anyway.
            for (int length = title.Length - 1; shorten && SMS.Parts(message) > 1 && length >= 8; length--)
            {
                message = Build(title.Substring(0, length).TrimEnd() + "...");
            }
            return message;
        }

        /// <summary>
        /// The text in capitals without accents, every Greek capital printed alike a Latin
        /// one turned into that Latin letter, and typographic quotes, dashes and the
        /// ellipsis replaced by their plain forms.
        /// </summary>
        public static string SmsCapitals(string text)
        {
            // Upper-casing with the Greek culture and then decomposing to FormD splits accented
            // letters into a base letter and a non-spacing mark; ά becomes Α followed by an acute
            // mark.
            string decomposed = (text ?? string.Empty).ToUpper(CultureInfo.GetCultureInfo("el-GR"))
                                                  .Normalize(NormalizationForm.FormD);
            StringBuilder result = new(decomposed.Length);
            foreach (char letter in decomposed)
            {
                // Skipping the marks removes accents and diaeresis.
                if (CharUnicodeInfo.GetUnicodeCategory(letter) == UnicodeCategory.NonSpacingMark)
                {
                    continue;
                }
                // The two strings pair by index, so Greek Α maps to Latin A; Greek capitals
                // without a Latin twin, such as Γ, stay Greek.
                int look = GreekLookAlikes.IndexOf(letter);
                result.Append(look >= 0 ? LatinLookAlikes[look]
                            : letter switch
                            {
                                '«' or '»' or '“' or '”' or '„' => '"',
                                '´' or '‘' or '’' => '\'',
                                '–' or '—' => '-',
                                _ => letter
                            });
            }
            return result.ToString().Replace("…", "...").Normalize(NormalizationForm.FormC);
        }

        private static void Paragraphs(StringBuilder body, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            // Carriage returns are removed first so CRLF text splits too; a blank line starts a
            // new paragraph, a single line break becomes <br>, and each line is encoded on its own
            // so the added tags stay markup.
            foreach (string paragraph in text.Replace("\r", string.Empty).Split("\n\n", StringSplitOptions.RemoveEmptyEntries))
            {
                body.Append("<p>").Append(string.Join("<br>", paragraph.Split('\n').Select(WebUtility.HtmlEncode))).Append("</p>");
            }
        }

        private static void Link(StringBuilder body, string ask, string address)
        {
            // The encoded address is both the href and the visible text; the sign-in note follows
            // the link.
            string shown = WebUtility.HtmlEncode(address);
            body.Append("<p>").Append(WebUtility.HtmlEncode(ask)).Append("</p>")
                .Append("<p><a href=\"").Append(shown).Append("\">").Append(shown).Append("</a></p>")
                .Append("<p>").Append(WebUtility.HtmlEncode(Localization.Generic.InviteSignIn)).Append("</p>");
        }
    }
}
