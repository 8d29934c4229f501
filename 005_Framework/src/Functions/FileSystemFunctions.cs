/*
 * Creates a file's folder, loads spreadsheets or delimited text into a DataSet, and downloads a
 * URL to disk. LoadFile picks a loader by extension: workbooks yield one DataTable per worksheet,
 * exported again with failing columns switched to raw object values until a pass is clean. CSV and
 * text files are decoded, given a detected or supplied separator, and loaded into a single table.
 */
using CsvHelper;
using DevExpress.Spreadsheet;
using DevExpress.Spreadsheet.Export;
using Framework.Exceptions;
using Framework.Localization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace Framework.Functions {
	public static class FileSystemFunctions {

		public static void CheckCreateFilePath(string fileFullName) {
			if (string.IsNullOrEmpty(fileFullName))
				return;

			string? filePath = Path.GetDirectoryName(fileFullName);

			if (string.IsNullOrEmpty(filePath))
				return;

			if (!Directory.Exists(filePath)) {
				Directory.CreateDirectory(filePath);
			}
		}


		#region LoadFile
		public static DataSet LoadFile(string filePath, string? delimiter = null, bool hasHeader = true) {
			DataSet dataSet = new DataSet();
			// Extension matching ignores case; delimiter and hasHeader apply only to CSV and text,
			// because worksheets always take their first used row as headers.
			string fileExtension = Path.GetExtension(filePath).ToLower();
			switch (fileExtension) {
				case ".xlsx":
				case ".xls":
				case ".xlsb":
					dataSet = LoadXlsFile(filePath);
					break;

				case ".csv":
				case ".txt":
					DataTable dataTable = LoadCsvFile(filePath, delimiter, hasHeader);
					dataSet.Tables.Add(dataTable);
					break;
				default:
					throw new InvalidFileException(Generic.FileTypeNotSupported);
			}
			return dataSet;
		}

		private static DataSet LoadXlsFile(string filePath) {
			DataSet dataSet = new DataSet();
			using (Workbook workbook = new Workbook()) {
				workbook.LoadDocument(filePath);

				foreach (Worksheet sheet in workbook.Worksheets) {
					var range = sheet.GetUsedRange();
					var refused = new HashSet<string>();
					// A pass is kept once every column that failed is already exported as object.
					// Otherwise those columns join refused and the sheet is exported again, which
					// ends because refused only grows and is bounded by the column count. Example:
					// a number column with one text cell fails the first pass and passes the
					// second.
					while (true) {
						var (table, blocked) = ExportSheet(sheet, range, refused);
						if (blocked.IsSubsetOf(refused)) {
							table.TableName = sheet.Name;
							dataSet.Tables.Add(table);
							break;
						} else refused.UnionWith(blocked);
					}
				}

				return dataSet;
			}
		}

		private static (DataTable table, HashSet<string> refused) ExportSheet(Worksheet sheet, CellRange range, HashSet<string> mixed) {
			var dataTable = sheet.CreateDataTable(range, true);
			var exporter = sheet.CreateDataTableExporter(range, dataTable, true);
			foreach (var column in mixed) {
				dataTable.Columns[column].DataType = typeof(object);
				exporter.Options.CustomConverters[column] = new CellOwnValue();
			}
			var refused = new HashSet<string>();
			// Failed cells become DBNull and export continues, so a single pass reports every
			// failing column instead of stopping at the first.
			exporter.CellValueConversionError += (s, e) => {
				refused.Add(e.DataColumn.ColumnName);
				e.DataTableValue = DBNull.Value;
				e.Action = DataTableExporterAction.Continue;
			};
			exporter.Export();
			return (dataTable, refused);
		}

		private sealed class CellOwnValue : ICellValueToColumnTypeConverter {
			public CellValue EmptyCellValue { get; set; } = CellValue.Empty;
			/// <summary>
			/// Always reports success, handing over the cell's own date, number, boolean or text
			/// value, or DBNull when empty, so a mixed column never fails again.
			/// </summary>
			public ConversionResult Convert(Cell readOnlyCell, CellValue? cellValue, Type dataColumnType, out Object result) {
				CellValue? value = readOnlyCell?.Value ?? cellValue ?? null;
				result = value is null || value.IsEmpty ? DBNull.Value
					: value.IsDateTime ? value.DateTimeValue
					: value.IsNumeric ? value.NumericValue
					: value.IsBoolean ? value.BooleanValue
					: value.IsText ? value.TextValue
					: value.ToString();
				return ConversionResult.Success;
			}
		}

		private static DataTable LoadCsvFile(string filename, string delimiter, bool hasHeader) {
			DataTable dataTable = new DataTable();
			string text = ReadCsvText(filename);
			// Without a delimiter the separator is detected from the text; otherwise only its
			// first character is used, so ';;' acts as ';'.
			var config = new CsvHelper.CsvReaderOptions {
				HasHeader = hasHeader,
				Separator = string.IsNullOrEmpty(delimiter) ? DetectCsvSeparator(text) : delimiter[0],
				TrimWhitespace = true,
				MissingField = CsvHelper.CsvMissingFieldHandling.ReturnEmpty,
				TrackLineNumbers = true
			};
			using (CsvReader csvReader = CsvReader.FromText(text, config)) {
				using (var dataReader = new CsvHelper.CsvDataReader(csvReader)) {
					try {
						dataTable.Load(dataReader);
					} catch (IndexOutOfRangeException) {
						// An IndexOutOfRangeException while loading is reported as an incomplete
						// CSV line, with the reader's current line number in the message.
						throw new InvalidFileException(string.Format(Localization.Exceptions.CsvLineIncomplete, csvReader.LineNumber));
					}
				}
			}
			return dataTable;
		}

		// Fix with https://learn.microsoft.com/en-us/dotnet/standard/base-types/character-encoding-in-net#encodingregisterprovider-and-additional-encodings-in-net
		private static string ReadCsvText(string filename) {
			byte[] bytes = File.ReadAllBytes(filename);
			try {
				// Strict UTF-8 throws DecoderFallbackException on invalid bytes, which triggers a
				// second full decode with code page 1253; a byte-order mark still selects its own
				// encoding.
				using var reader = new StreamReader(new MemoryStream(bytes), new UTF8Encoding(false, true), true);
				return reader.ReadToEnd();
			} catch (DecoderFallbackException) {
				Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
				return Encoding.GetEncoding(1253).GetString(bytes);
			}
		}

		/// <summary>
		/// Counts candidate separators outside double quotes on the first non-empty line; the most
		/// frequent wins and ties keep array order, so ';' comes back when none occur.
		/// </summary>
		private static char DetectCsvSeparator(string text) {
			var separators = new[] { ';', ',', '\t', '|' };
			var counts = separators.ToDictionary(s => s, _ => 0);
			bool inQuotes = false;
			var trimmed = text.TrimStart('\r', '\n');
			foreach (char c in trimmed) {
				if (c == '"') inQuotes = !inQuotes;
				else if (!inQuotes && c is '\r' or '\n') break;
				else if (!inQuotes && counts.ContainsKey(c)) counts[c]++;
			}
			return separators.OrderByDescending(s => counts[s]).First();
		}

		#endregion

		public static void DownloadFile(string url, string filePath) {
			using (var httpClient = new HttpClient()) {
				using (var stream = httpClient.GetStreamAsync(url)) {
					using (var fileStream = new FileStream(filePath, FileMode.Create)) {
						stream.Result.CopyTo(fileStream);
					}
				}
			}
		}

	}
}
