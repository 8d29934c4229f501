using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo;
using Framework;
using MelsaTor.Core.Common.Enums;
using MelsaTor.Core.Entities.Surveys;
using Resources = MelsaTor.Core.Localization.Entities.Surveys.Survey;

namespace MelsaTor.Core.Services;

/// <summary>
/// Vote counting and its exports.
///
/// A vote is one choice; a percentage divides one choice's votes by how many
/// voted that question, so the figures run over 100 on a question with many
/// boxes ticked, and a question three boxes answered three times counts once.
/// A text question is read whole.
/// </summary>
public static class SurveyResults
{
    /// <summary>The ballots cast, and each question with its counts.</summary>
    public static (int Responses, List<Question> Questions) Of(Session session, int surveyId)
    {
        var responses = Convert.ToInt32(session.Evaluate<SurveyResponse>(
            DevExpress.Data.Filtering.CriteriaOperator.Parse("Count()"),
            DevExpress.Data.Filtering.CriteriaOperator.Parse("[SurveyId.SurveyId] = ?", surveyId)));

        // Count in C#, not in a joined query.
        var answers = new XPCollection<SurveyAnswer>(session,
            DevExpress.Data.Filtering.CriteriaOperator.Parse("[SurveyResponseId.SurveyId.SurveyId] = ?", surveyId)).ToList();

        var questions = new XPCollection<SurveyQuestion>(session,
            DevExpress.Data.Filtering.CriteriaOperator.Parse("[SurveyId.SurveyId] = ?", surveyId))
            .OrderBy(q => q.Index).ThenBy(q => q.SurveyQuestionId).ToList()
            .Select(question =>
            {
                // An answer whose question reference is null matches no question and is counted
                // nowhere.
                var given = answers.Where(a => a.SurveyQuestionId?.SurveyQuestionId == question.SurveyQuestionId).ToList();
                // Distinct responses, not answers, form the divisor. For example, one response
                // ticks A and B and another ticks B: there are three answers but Answered is 2, so
                // B shows 100% and A shows 50%.
                var answered = given.Select(a => a.SurveyResponseId?.SurveyResponseId).Distinct().Count();

                // Only answers pointing at an option in CurrentOptions get a vote. An answer on
                // any other option adds no vote, yet its response still counts toward Answered.
                var options = question.Kind == SurveyQuestionKind.Words
                    ? new List<(string Text, int Votes)>()
                    : question.CurrentOptions
                        .Select(o => (o.Text, Votes: given.Count(a => a.SurveyOptionId?.SurveyOptionId == o.SurveyOptionId))).ToList();

                // Blank texts are dropped, and the rest are trimmed and kept in answer-id order. A
                // response whose text was blank still counts in Answered, so Answered can exceed
                // Words.Count.
                var words = question.Kind == SurveyQuestionKind.Words
                    ? given.Where(a => !string.IsNullOrWhiteSpace(a.Text)).OrderBy(a => a.SurveyAnswerId).Select(a => a.Text.Trim()).ToList()
                    : new List<string>();

                return new Question(question.Index, question.Text, question.Kind, answered, options, words);
            }).ToList();

        return (responses == 0 ? 0 : responses, questions);
    }

    /// <summary>One per box – a choose-any question counts once per box chosen,
    /// so its percentages need not add to a hundred.</summary>
    public static List<Line> Lines(List<Question> questions) => questions.SelectMany<Question, Line>(q =>
        q.Kind == SurveyQuestionKind.Words
            ? new[] { new Line(q.Index, q.Text, string.Format(Resources.ResultsWords, q.Words.Count), q.Words.Count, null) }
            : q.Options.Select(o => new Line(q.Index, q.Text, o.Text, o.Votes, Share(o.Votes, q.Answered)))).ToList();

    /// <summary>
    /// Returns null rather than dividing by zero when nobody answered. For example, 2 votes of 3
    /// gives 66.666…, which rounds to 66.7; decimal Math.Round rounds exact midpoints to the even
    /// digit.
    /// </summary>
    public static decimal? Share(int votes, int answered) =>
        answered == 0 ? null : Math.Round(100m * votes / answered, 1);

    /// <summary>The .docx – every question its table.</summary>
    public static byte[] ToDocx(Survey survey, string clubName)
    {
        var (responses, questions) = Of(survey.Session, survey.SurveyId);

        return WordWriter.Write(writer =>
        {
            // The club line is left out entirely when the name is blank.
            if (!string.IsNullOrWhiteSpace(clubName))
                writer.Paragraph(clubName.Trim(), bold: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center);

            writer.Paragraph(WordWriter.Capitals(Resources.ResultsTitle), bold: true, size: 14,
                alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.3f);
            writer.Paragraph(survey.Title?.Trim() ?? string.Empty, bold: true,
                alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.2f);
            var status = survey.Status.GetEnumItemCaption();
            // The status caption gets the closing date formatted in only when OpenUntil has a
            // value.
            writer.Paragraph(survey.OpenUntil is { } until ? string.Format(Resources.ResultsStatus, status, until) : status,
                alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Center, spaceAfter: 0.2f);
            // The stamp is the local time at which the file is generated.
            writer.Paragraph(string.Format(Resources.ResultsSummary, responses, DateTime.Now),
                alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.4f);

            foreach (var question in questions)
            {
                // keepWithNext holds the heading and the answered line on the same page as the
                // answers below them.
                writer.Paragraph($"{question.Index}. {question.Text?.Trim()}", bold: true,
                    alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, spaceAfter: 0.5f, keepWithNext: true);
                writer.Paragraph(string.Format(Resources.ResultsQuestionAnswered, question.Answered, responses),
                    italic: true, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify, keepWithNext: true);

                if (question.Kind == SurveyQuestionKind.Words)
                {
                    // An empty list gets a placeholder line instead of no content.
                    if (question.Words.Count == 0)
                        writer.Paragraph(Resources.ResultsNoAnswers, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
                    foreach (var words in question.Words)
                        writer.Paragraph("– " + words, alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
                    continue;
                }

                // Each share is formatted with "0.#" in the current culture, so 50.0 becomes "50%"
                // and 66.7 becomes "66.7%". A null share, meaning nobody answered, prints a dash.
                writer.Table([Resources.ResultsOption, Resources.ResultsVotes, Resources.ResultsShare], [10.5f, 2.75f, 2.75f],
                    question.Options.Select(o => new[]
                    {
                        o.Text,
                        o.Votes.ToString(System.Globalization.CultureInfo.CurrentCulture),
                        Share(o.Votes, question.Answered) is { } share ? share.ToString("0.#") + "%" : "—"
                    }).ToList());

                // Only choose-any questions get this note, since their percentages can total more
                // than 100.
                if (question.Kind == SurveyQuestionKind.ManyChoices)
                    writer.Paragraph(Resources.ResultsMany, italic: true, size: 9,
                        alignment: DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify);
            }
        });
    }

    /// <summary>
    /// The title and today's date fill the resource pattern, and BenefitDecision.SafeFileName then
    /// adjusts the result.
    /// </summary>
    public static string FileName(Survey survey) => BenefitDecision.SafeFileName(string.Format(Resources.ResultsFileName, survey.Title?.Trim(), DateTime.Today));

    /// <summary>One question at its counts.</summary>
    public sealed record Question(int Index, string Text, SurveyQuestionKind Kind, int Answered,
        List<(string Text, int Votes)> Options, List<string> Words);

    /// <summary>One box of one question at its votes and the share of the
    /// question it holds.</summary>
    public sealed record Line(int Index, string Question, string Option, int Votes, decimal? Share);
}
