/*
 * Lists the export file formats, numbered 0 to 8. Each member carries a localized caption key and
 * an SVG icon path through EnumProperties, so both the text and the image for a format can be read
 * from the member's attributes.
 */
using Framework.Attributes;

namespace Framework.Enums;

[LocalizedDescription("ExportFileType", typeof(Framework.Localization.Enums))]
public enum ExportFileType {
	/// <summary>
	/// CSV is 0, so a default-initialized ExportFileType selects CSV; values are explicit, so
	/// reordering the members leaves stored numbers unchanged.
	/// </summary>
	[LocalizedDescription("ExportFileType_CSV", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToCSV.svg")]
	CSV = 0,
	[LocalizedDescription("ExportFileType_DOCX", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToDOCX.svg")]
	DOCX = 1,
	[LocalizedDescription("ExportFileType_HTML", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToHTML.svg")]
	HTML = 2,
	[LocalizedDescription("ExportFileType_MHT", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToMHT.svg")]
	MHT = 3,
	[LocalizedDescription("ExportFileType_PDF", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToPDF.svg")]
	PDF = 4,
	[LocalizedDescription("ExportFileType_RTF", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToPDF.svg")]
	RTF = 5,
	[LocalizedDescription("ExportFileType_Text", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToTXT.svg")]
	Text = 6,
	[LocalizedDescription("ExportFileType_XLS", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToXLS.svg")]
	XLS = 7,
	[LocalizedDescription("ExportFileType_XLSX", typeof(Framework.Localization.Enums))]
	[EnumProperties("SvgImages/Export/ExportToXLSX.svg")]
	XLSX = 8
}
