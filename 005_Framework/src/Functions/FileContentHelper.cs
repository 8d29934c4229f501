/*
 * Prints PDF, Excel and Word documents through DevExpress document processors. The byte-array
 * overload stages the content in a temporary file and hands its path to the path overload. That
 * overload checks that the file exists and dispatches on PrintFileType to one of three printers.
 * Each printer loads the file into a processor that is disposed after its Print call, with
 * printerName passed into the printer settings.
 */
using DevExpress.Drawing.Printing;
using DevExpress.Pdf;
using DevExpress.Spreadsheet;
using DevExpress.XtraRichEdit;
using System;
using System.IO;

namespace Framework.Functions {
	public static class FileContentHelper {
		public static void PrintFile(byte[]? fileContents, PrintFileType printFileType, string printerName = null!) {
			if (fileContents is null)
				throw new Exception("File contents are empty.");

			// The file gets a random name in the temp folder, and the finally block deletes it
			// whether printing succeeds or throws.
			string filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

			try {
				File.WriteAllBytes(filePath, fileContents);
				PrintFile(filePath, printFileType, printerName);
			} finally {
				if (File.Exists(filePath))
					File.Delete(filePath);
			}
		}

		public static void PrintFile(string filePath, PrintFileType printFileType, string printerName = null!) {
			// An empty path and a missing file both throw the same 'not found' message.
			if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
				throw new Exception("File '" + filePath + "' not found.");

			switch (printFileType) {
				case PrintFileType.PDF:
					PrintPDFFile(filePath, printerName);
					break;
				case PrintFileType.Excel:
					PrintExcelFile(filePath, printerName);
					break;
				case PrintFileType.Word:
				// Word and any other PrintFileType value fall through to the rich-edit printer.
				default:
					PrintWordFile(filePath, printerName);
					break;
			}
		}

		public static void PrintPDFFile(string filePath, string printerName = null) {
			// PDF printing is limited to Windows 7 and later, and throws there first, before
			// loading (under Mono, printing runs on every platform).
			if (!OperatingSystem.IsWindowsVersionAtLeast(6, 1) && Type.GetType("Mono.Runtime") is null)
				throw new PlatformNotSupportedException();

			using (PdfDocumentProcessor processor = new PdfDocumentProcessor()) {
				processor.LoadDocument(filePath);

				PdfPrinterSettings printerSettings = new PdfPrinterSettings();
				// printerName is passed in exactly as given, including null when the caller omits
				// it.
				printerSettings.Settings.PrinterName = printerName;
				processor.Print(printerSettings);
			}
		}

		public static void PrintExcelFile(string filePath, string printerName = null) {
			using (Workbook workbook = new Workbook()) {
				workbook.LoadDocument(filePath);

				DXPrinterSettings printerSettings = new DXPrinterSettings();
				printerSettings.PrinterName = printerName;
				workbook.Print(printerSettings);
			}
		}

		public static void PrintWordFile(string filePath, string printerName = null) {
			using (RichEditDocumentServer richEditDocumentServer = new RichEditDocumentServer()) {
				richEditDocumentServer.LoadDocument(filePath);

				DXPrinterSettings printerSettings = new DXPrinterSettings();
				printerSettings.PrinterName = printerName;
				richEditDocumentServer.Print(printerSettings);
			}
		}
	}
}
