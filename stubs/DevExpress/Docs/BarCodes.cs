// Stand-in for DevExpress BarCodes: a QR code image, encoded by the QRCoder package when it is present, else a blank placeholder of the code's size
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.Drawing;

namespace DevExpress.BarCodes
{
    public enum Symbology { QRCode, Code128, DataMatrix, EAN13 }
    public enum QRCodeErrorLevel { L, M, Q, H }
    public enum QRCodeCompactionMode { AlphaNumeric, Byte, Numeric }

    public class QRCodeOptions
    {
        public bool ShowCodeText { get; set; } = true;
        public QRCodeErrorLevel ErrorLevel { get; set; } = QRCodeErrorLevel.M;
        public QRCodeCompactionMode CompactionMode { get; set; } = QRCodeCompactionMode.AlphaNumeric;
    }

    public class BarCodeOptions { public QRCodeOptions QRCode { get; } = new(); }

    public class BarCode : Component
    {
        public Symbology Symbology { get; set; } = Symbology.QRCode;
        public string CodeText { get; set; }
        public byte[] CodeBinaryData { get; set; }
        public DXGraphicsUnit Unit { get; set; } = DXGraphicsUnit.Pixel;
        public float Module { get; set; } = 2;
        public float Dpi { get; set; } = 96;
        public bool AutoSize { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public BarCodeOptions Options { get; } = new();

        // The module matrix from QRCoder (QRCodeGenerator.CreateQrCode(string, ECCLevel).ModuleMatrix), looked up at run time.
        bool[][] Matrix()
        {
            Type generator = Type.GetType("QRCoder.QRCodeGenerator, QRCoder", false);
            Type ecc = Type.GetType("QRCoder.QRCodeGenerator+ECCLevel, QRCoder", false);
            if (generator == null || ecc == null) return null;
            // Binary data is turned into UTF-8 text before encoding, unlike DevExpress, which
            // encodes CodeBinaryData as raw bytes.
            string text = CodeBinaryData != null ? System.Text.Encoding.UTF8.GetString(CodeBinaryData) : CodeText ?? string.Empty;
            var create = generator.GetMethods().FirstOrDefault(m => m.Name == "CreateQrCode" && m.IsStatic == false && m.GetParameters() is { Length: >= 2 } p && p[0].ParameterType == typeof(string) && p[1].ParameterType == ecc)
                ?? generator.GetMethods().First(m => m.Name == "CreateQrCode" && m.GetParameters() is { Length: >= 2 } p && p[0].ParameterType == typeof(string) && p[1].ParameterType == ecc);
            object[] args = create.GetParameters().Select((p, i) => i == 0 ? text : i == 1 ? Enum.Parse(ecc, Options.QRCode.ErrorLevel.ToString()) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            using IDisposable instance = create.IsStatic ? null : (IDisposable)Activator.CreateInstance(generator);
            object data = create.Invoke(instance, args);
            var matrix = (System.Collections.IEnumerable)data.GetType().GetProperty("ModuleMatrix").GetValue(data);
            return matrix.Cast<System.Collections.BitArray>().Select(b => b.Cast<bool>().ToArray()).ToArray();
        }

        public Image CreateImage()
        {
            bool[][] matrix = Matrix();
            // Symbology, CompactionMode, AutoSize and Unit are never read: a QR code is always
            // drawn at Module whole pixels per module, unlike DevExpress, which draws the chosen
            // symbology with its module measured in Unit.
            int module = Math.Max(1, (int)Module), count = matrix?.Length ?? 25;
            Bitmap bitmap = new(count * module, count * module);
            using Graphics g = Graphics.FromImage(bitmap);
            g.Clear(BackColor);
            using SolidBrush brush = new(ForeColor);
            for (int y = 0; matrix != null && y < count; y++)
                for (int x = 0; x < matrix[y].Length; x++)
                    if (matrix[y][x]) g.FillRectangle(brush, x * module, y * module, module, module);
            bitmap.SetResolution(Dpi, Dpi);
            return bitmap;
        }

        public void Save(Stream stream, DXImageFormat format)
        {
            using Image image = CreateImage();
            image.Save(stream, format switch { DXImageFormat.Jpeg => ImageFormat.Jpeg, DXImageFormat.Bmp => ImageFormat.Bmp, DXImageFormat.Gif => ImageFormat.Gif, _ => ImageFormat.Png });
        }
        public void Save(string path, DXImageFormat format) { using FileStream fs = File.Create(path); Save(fs, format); }
    }
}
