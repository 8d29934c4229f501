/*
 * Builds DevExpress printouts for one general assembly: a signing roll of members who can vote, a
 * list of members without a vote, and a list of members present at the assembly's current call.
 * Create loads the assembly and its voters once, then filters that list for the chosen printout.
 * Number turns the filtered voters into numbered Line rows. Build lays out the page, group, detail
 * and footer bands over those rows, and Text makes each label. Voters reads only the needed
 * columns through an XPView and can be narrowed to a single voter row.
 */
using Framework;
using MelsaTor.Core.Entities.Assemblies;
using MelsaTor.Core.Entities.Transactors;
using MelsaTor.Core.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Xpo;

namespace MelsaTor.Win.Helpers {
	/// <summary>كشوف أعضاء الجمعية العمومية: كشف التوقيع، كشف غير المؤهلين للتصويت، كشف الحاضرين</summary>
	public static class AssemblyReports {
		/// <summary>عنوان الدفتر</summary>
		public static string Caption(AssemblyPrintout printout) => printout switch {
			AssemblyPrintout.Roll => Localization.Generic.AssemblyPrintRoll,
			AssemblyPrintout.WithoutVote => Localization.Generic.AssemblyPrintWithoutVote,
			AssemblyPrintout.Present => Localization.Generic.AssemblyPrintPresent,
			_ => printout.ToString()
		};

		/// <summary>بناء التقرير</summary>
		public static XtraReport Create(Session session, int assemblyId, AssemblyPrintout printout) {
			// When no assembly has this key, the method returns null instead of a report, so
			// callers must handle a null result.
			GeneralAssembly assembly = session.GetObjectByKey<GeneralAssembly>(assemblyId);
			if (assembly is null) return null;
			// Voters are loaded and sorted by name once, and every branch below filters this same
			// list.
			List<Voter> voters = Voters(session, assemblyId);
			// The present branch reads Present[call - 1] from a three-slot array, so it relies on
			// the current call being 1, 2 or 3.
			int call = assembly.CurrentCall;
			// Blank parts are dropped and repeated texts are shown once, so a header equal to the
			// location prints a single time between the " · " separators.
			string subtitle = string.Join(" · ", new[] { assembly.Header, assembly.Kind.GetEnumItemCaption(), assembly.Location,
				string.Format(Localization.Generic.AssemblyPrintRollDate, assembly.RollDate) }.Where(text => !string.IsNullOrWhiteSpace(text)).Distinct());
			switch (printout) {
				case AssemblyPrintout.Roll: {
					// The roll numbers eligible voters within each section and leaves the last
					// column empty, so it can serve as the signing line.
					var lines = Number(voters.Where(v => v.CanVote), true, v => string.Empty);
					// Section pages are used when the assembly declares more than one section or
					// any voter sits in a section above 1. For example, with Sections = 1 but one
					// voter in section 2, the roll still splits by section.
					return Build(Caption(printout), subtitle, lines, assembly.Sections > 1 || lines.Any(l => l.Section > 1),
						Localization.Generic.AssemblyPrintSignature, true, string.Format(Localization.Generic.AssemblyPrintRollTotal, lines.Count));
				}
				case AssemblyPrintout.WithoutVote: {
					// Non-voters are numbered in one running sequence, and each row's detail is
					// the reason worked out from the owed amount, new-member flag and minimum
					// months.
					var lines = Number(voters.Where(v => !v.CanVote), false, v => AssemblyVoter.ReasonFor(v.Owed, v.NewMember, assembly.MinimumMonths));
					// The footer total carries both the number of non-voters and the sum of their
					// owed amounts.
					return Build(Caption(printout), subtitle, lines, false, typeof(AssemblyVoter).GetDBItemPropertyCaption(nameof(AssemblyVoter.Reason)), false,
						string.Format(Localization.Generic.AssemblyPrintWithoutVoteTotal, lines.Count, voters.Where(v => !v.CanVote).Sum(v => v.Owed)));
				}
				default: {
					// Only voters who can vote and have an arrival time for the current call are
					// listed, with that time shown as HH:mm. Members who arrived but cannot vote
					// do not appear.
					var lines = Number(voters.Where(v => v.CanVote && v.Present[call - 1] is not null), false, v => $"{v.Present[call - 1]:HH:mm}");
					// Attendance is taken for the same call as the rows, so the footer counts
					// match the listed call.
					AssemblyAttendance attendance = AssemblyRoll.Attendance(session, assemblyId, call);
					string callCaption = CallCaption(call, assembly.CallDate(call));
					return Build(Caption(printout) + " · " + callCaption, subtitle, lines, false,
						Localization.Generic.AssemblyPrintArrived, false, AttendanceText(attendance));
				}
			}
		}

		/// <summary>بند الاستدعاء</summary>
		public static string CallCaption(int call, DateTime? date = null)
			=> $"{(call switch { 2 => Localization.Generic.AssemblySecondCall, 3 => Localization.Generic.AssemblyThirdCall, _ => Localization.Generic.AssemblyFirstCall })}{(date is { } d ? $", {d:dd/MM/yyyy HH:mm}" : string.Empty)}";

		/// <summary>نص الحضور والنصاب</summary>
		public static string AttendanceText(AssemblyAttendance attendance)
			=> attendance.Required > 0
				? string.Format(Localization.Generic.AssemblyAttendance, attendance.Present, attendance.Voters, attendance.Required, attendance.Quorum)
				: string.Format(Localization.Generic.AssemblyAttendanceNoQuorum, attendance.Present, attendance.Voters);

		/// <summary>بيانات الناخب</summary>
		public sealed record Voter(int VoterId, int MemberId, string LastName, string FirstName, string FatherName, string RegCode,
			int Section, bool CanVote, decimal Owed, bool NewMember, DateTime? Qualified, DateTime?[] Present);

		/// <summary>خصائص الأعضاء دفعة واحدة</summary>
		public static List<Voter> Voters(Session session, int assemblyId, int? voterId = null) {
			// The filter always limits rows to this assembly and, when voterId is given, also to
			// that single voter row.
			CriteriaOperator criteria = CriteriaOperator.Parse("[GeneralAssemblyId.GeneralAssemblyId] = ?", assemblyId);
			if (voterId is not null) criteria = CriteriaOperator.And(criteria, CriteriaOperator.Parse("[AssemblyVoterId] = ?", voterId));
			// The view reads only the columns added below, and the aliases "Id" and "Member" are
			// the keys used when reading each record.
			XPView view = new(session, typeof(AssemblyVoter)) { Criteria = criteria };
			view.AddProperty("Id", "AssemblyVoterId");
			view.AddProperty("Member", "[TransactorId.TransactorId]");
			view.AddProperty("LastName", "[TransactorId.LastName]");
			view.AddProperty("FirstName", "[TransactorId.FirstName]");
			view.AddProperty("FatherName", "[TransactorId.FatherName]");
			view.AddProperty("RegCode", "[TransactorId.RegCode]");
			// These columns are added under their own property names, so the record lookups by
			// nameof below match them.
			foreach (var property in new[] { nameof(AssemblyVoter.Section), nameof(AssemblyVoter.CanVote), nameof(AssemblyVoter.Owed), nameof(AssemblyVoter.NewMember),
				$"{nameof(AssemblyVoter.Qualified)}", $"{nameof(AssemblyVoter.PresentFirstCall)}", $"{nameof(AssemblyVoter.PresentSecondCall)}", $"{nameof(AssemblyVoter.PresentThirdCall)}" })
				view.AddProperty(property, property);
			// Missing name fields become empty strings. The Present array is filled in first,
			// second, third call order, which is what makes call - 1 pick the right slot.
			List<Voter> voters = [.. view.Cast<ViewRecord>().Select(r => new Voter(Convert.ToInt32(r["Id"]), Convert.ToInt32(r["Member"]),
				r["LastName"] as string ?? string.Empty, r["FirstName"] as string ?? string.Empty, r["FatherName"] as string ?? string.Empty, r["RegCode"] as string ?? string.Empty,
				Convert.ToInt32(r[nameof(AssemblyVoter.Section)]), Convert.ToBoolean(r[nameof(AssemblyVoter.CanVote)]), Convert.ToDecimal(r[nameof(AssemblyVoter.Owed)]),
				Convert.ToBoolean(r[nameof(AssemblyVoter.NewMember)]), r[nameof(AssemblyVoter.Qualified)] as DateTime?,
				[r[nameof(AssemblyVoter.PresentFirstCall)] as DateTime?, r[nameof(AssemblyVoter.PresentSecondCall)] as DateTime?, r[nameof(AssemblyVoter.PresentThirdCall)] as DateTime?]))];
			// Only the member id and the three names come from each voter; the amount and flag
			// passed to Entry are fixed, so they cannot affect the order.
			voters.Sort((a, b) => AssemblyRoll.CompareNames(new AssemblyRoll.Entry(a.MemberId, a.LastName, a.FirstName, a.FatherName, 0m, false),
				new AssemblyRoll.Entry(b.MemberId, b.LastName, b.FirstName, b.FatherName, 0m, false)));
			return voters;
		}

		/// <summary>
		/// With bySection, rows are grouped by section in ascending order, and without it all rows
		/// fall in one group keyed 0. The index restarts at 1 in each group and follows input
		/// order. For example, three voters in section 1 and two in section 2 get the numbers 1, 2,
		/// 3, 1, 2.
		/// </summary>
		private static List<Line> Number(IEnumerable<Voter> voters, bool bySection, Func<Voter, string> detail) {
			List<Line> lines = [];
			foreach (var group in voters.GroupBy(v => bySection ? v.Section : 0).OrderBy(g => g.Key)) {
				int index = 0;
				lines.AddRange(group.Select(v => new Line {
					Section = v.Section, Index = ++index, LastName = v.LastName, FirstName = v.FirstName,
					FatherName = v.FatherName, RegCode = v.RegCode, Detail = detail(v)
				}));
			}
			return lines;
		}

		private static XtraReport Build(string title, string subtitle, List<Line> lines, bool bySection, string lastColumn, bool signature, string total) {
			XtraReport report = new() {
				PaperKind = DXPaperKind.A4, Margins = new DXMargins(40, 40, 40, 40),
				Font = new DXFont("Tahoma", 9), DataSource = lines,
				DisplayName = title
			};
			// This is the printable width between the 40-unit margins, and every label position
			// below is measured against it.
			float width = report.PageWidth - report.Margins.Left - report.Margins.Right;
			// The five fixed widths add up to 530; the sixth column receives whatever width is
			// left.
			float[] columns = [40, 170, 130, 120, 70];
			float rest = width - columns.Sum();

			PageHeaderBand header = new() { HeightF = 70 };
			// The customer name takes the left 70% of the top row, and the print time takes the
			// right 30%, aligned right.
			header.Controls.Add(Text(Framework.GlobalVariables.Customer?.Name ?? string.Empty, new RectangleF(0, 0, width * 0.7f, 20), bold: true));
			header.Controls.Add(Text(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), new RectangleF(width * 0.7f, 0, width * 0.3f, 20), align: TextAlignment.MiddleRight));
			header.Controls.Add(Text(title, new RectangleF(0, 24, width, 24), bold: true, size: 13));
			header.Controls.Add(Text(subtitle, new RectangleF(0, 48, width, 20)));
			report.Bands.Add(header);

			// With sections, a page break comes before each section header after the first so every
			// section starts on a fresh page; RepeatEveryPage reprints the column headings on continuation
			// pages in either layout.
			GroupHeaderBand group = new() { HeightF = bySection ? 50 : 26, RepeatEveryPage = true, PageBreak = bySection ? PageBreak.BeforeBandExceptFirstEntry : PageBreak.None };
			if (bySection) {
				// Grouping on Section makes the band, and its page break, fire each time the
				// section value changes.
				group.GroupFields.Add(new GroupField(nameof(Line.Section)));
				XRLabel sectionLabel = Text(string.Empty, new RectangleF(0, 2, width, 22), bold: true, size: 11);
				// At print time the label text becomes the section caption followed by the current
				// row's section number.
				sectionLabel.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", nameof(XRLabel.Text), $"'{Localization.Generic.AssemblyPrintSection} ' + [{nameof(Line.Section)}]"));
				group.Controls.Add(sectionLabel);
			}
			// Headings drop 26 units when the section label occupies the top of the band.
			float y = bySection ? 26 : 2;
			string[] headings = [Localization.Generic.AssemblyPrintIndex, typeof(Member).GetDBItemPropertyCaption(nameof(Member.LastName)),
				typeof(Member).GetDBItemPropertyCaption(nameof(Member.FirstName)), typeof(Member).GetDBItemPropertyCaption(nameof(Member.FatherName)),
				typeof(Member).GetDBItemPropertyCaption(nameof(Member.RegCode)), lastColumn];
			float x = 0;
			for (int index = 0; index < headings.Length; index++) {
				// Index 5, the last heading, gets the remaining width.
				float w = index < columns.Length ? columns[index] : rest;
				group.Controls.Add(Text(headings[index], new RectangleF(x, y, w, 22), bold: true, borders: BorderSide.Bottom));
				x += w;
			}
			report.Bands.Add(group);

			// Signature rows are taller, and only their last cell gets a bottom border, which
			// serves as the line for the signature.
			float rowHeight = signature ? 26 : 20;
			DetailBand detail = new() { HeightF = rowHeight };
			string[] lineFields = [nameof(Line.Index), nameof(Line.LastName), nameof(Line.FirstName), nameof(Line.FatherName), nameof(Line.RegCode), nameof(Line.Detail)];
			x = 0;
			for (int index = 0; index < lineFields.Length; index++) {
				float w = index < columns.Length ? columns[index] : rest;
				bool lastOfSignature = signature && index == lineFields.Length - 1;
				XRLabel cell = Text(string.Empty, new RectangleF(x, 0, w, rowHeight), borders: lastOfSignature ? BorderSide.Bottom : BorderSide.None);
				// Turning off wrapping keeps every detail row one line high; Text turns wrapping
				// on by default.
				cell.WordWrap = false;
				// Each cell is bound by name to a Line property of the report's DataSource.
				cell.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", nameof(XRLabel.Text), "[" + lineFields[index] + "]"));
				detail.Controls.Add(cell);
				x += w;
			}
			report.Bands.Add(detail);

			ReportFooterBand footer = new() { HeightF = 30 };
			// The report footer prints once, after all rows, with the total text passed in.
			footer.Controls.Add(Text(total, new RectangleF(0, 6, width, 22), bold: true, borders: BorderSide.Top));
			report.Bands.Add(footer);

			PageFooterBand page = new() { HeightF = 24 };
			// The page number is shown as "page of total" using the localized format string.
			page.Controls.Add(new XRPageInfo { PageInfo = PageInfo.NumberOfTotal, TextFormatString = Localization.Generic.AssemblyPrintPage, BoundsF = new RectangleF(0, 2, width, 20), TextAlignment = TextAlignment.MiddleRight });
			report.Bands.Add(page);

			// The margin bands are 40 units high, matching the 40-unit margins set on the report.
			report.Bands.Add(new TopMarginBand { HeightF = 40 });
			report.Bands.Add(new BottomMarginBand { HeightF = 40 });
			return report;
		}

		/// <summary>تسمية نصية بالموضع والخط والمحاذاة والحدود المطلوبة</summary>
		internal static XRLabel Text(string text, RectangleF bounds, bool bold = false, float size = 0,
			TextAlignment align = TextAlignment.MiddleLeft, BorderSide borders = BorderSide.None) {
			// Padding adds 2 pixels on the left and right at 96 dpi, and wrapping is on unless the
			// caller turns it off.
			XRLabel label = new() { Text = text, BoundsF = bounds, TextAlignment = align, Borders = borders,
				Padding = new PaddingInfo(2, 2, 0, 0, 96), WordWrap = true };
			// A font is set only when bold or a size is asked for; otherwise the label keeps the
			// report's Tahoma 9. A size of 0 means 9.
			if (bold || size > 0) label.Font = new DXFont("Tahoma", size > 0 ? size : 9, bold ? DXFontStyle.Bold : DXFontStyle.Regular);
			return label;
		}

		/// <summary>سطر التقرير</summary>
		public sealed class Line {
			/// <summary>
			/// Section drives grouping, Index holds the per-group number from Number, and Detail
			/// fills the last column.
			/// </summary>
			public int Section { get; set; }
			public int Index { get; set; }
			public string LastName { get; set; }
			public string FirstName { get; set; }
			public string FatherName { get; set; }
			public string RegCode { get; set; }
			public string Detail { get; set; }
		}
	}
}
