// Stand-in for DevExpress Svg, Images, Skins and LookAndFeel: SVG images as text with blank placeholder renders, the image library, skin names.
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Utils.Svg;

namespace DevExpress.Utils.Svg
{
    // Holds the SVG text; renders to a blank placeholder bitmap of the asked size.
    public class SvgImage
    {
        readonly byte[] data;
        public SvgImage(byte[] data) { this.data = data ?? Array.Empty<byte>(); ReadSize(); }
        public SvgImage(Stream stream) : this(ReadAll(stream)) { }
        public string Name { get; set; }
        public double Width { get; private set; } = 16;
        public double Height { get; private set; } = 16;
        static byte[] ReadAll(Stream stream) { using var m = new MemoryStream(); stream.CopyTo(m); return m.ToArray(); }
        /// <summary>
        /// Only the width and height attributes of the svg element are read, and both must be
        /// present; otherwise the viewBox size is used, and otherwise the size stays 16x16. The
        /// library instead parses the whole document into drawable elements.
        /// </summary>
        void ReadSize()
        {
            var text = Encoding.UTF8.GetString(data);
            var w = Regex.Match(text, @"<svg[^>]*\swidth=""([\d.]+)");
            var h = Regex.Match(text, @"<svg[^>]*\sheight=""([\d.]+)");
            var vb = Regex.Match(text, @"<svg[^>]*\sviewBox=""[\d.\-]+[ ,]+[\d.\-]+[ ,]+([\d.]+)[ ,]+([\d.]+)");
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            if (w.Success && h.Success) { Width = double.Parse(w.Groups[1].Value, inv); Height = double.Parse(h.Groups[1].Value, inv); }
            else if (vb.Success) { Width = double.Parse(vb.Groups[1].Value, inv); Height = double.Parse(vb.Groups[2].Value, inv); }
        }
        public static SvgImage FromStream(Stream stream) => new SvgImage(stream);
        public static SvgImage FromFile(string path) { using var s = File.OpenRead(path); return new SvgImage(s) { Name = Path.GetFileName(path) }; }
        public static SvgImage FromResources(string name, System.Reflection.Assembly asm) { using var s = asm.GetManifestResourceStream(name); return s == null ? null : new SvgImage(s); }
        public static SvgImage Blank(int width, int height, string name = null) =>
            new SvgImage(Encoding.UTF8.GetBytes($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{width}\" height=\"{height}\" viewBox=\"0 0 {width} {height}\"></svg>")) { Name = name };
        public void Save(Stream stream) => stream.Write(data, 0, data.Length);
        public void Save(string path) => File.WriteAllBytes(path, data);
        public byte[] ToArray() => (byte[])data.Clone();
        public Image Render(object palette) => Render(new Size((int)Math.Max(1, Width), (int)Math.Max(1, Height)));
        public Image Render(object palette, double scale) => Render(new Size((int)Math.Max(1, Width * scale), (int)Math.Max(1, Height * scale)));
        public Image Render(Size size, object palette = null) => new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
    }

    public class SvgBitmap
    {
        public SvgBitmap(SvgImage image) { SvgImage = image; }
        public SvgImage SvgImage { get; }
        public Image Render(object palette, double scale = 1) => SvgImage.Render(palette, scale);
        public static SvgBitmap FromFile(string path) => new SvgBitmap(SvgImage.FromFile(path));
    }
}

namespace DevExpress.Utils
{
    public class SvgImageCollection : Component, IEnumerable<SvgImage>, ISupportInitialize
    {
        readonly List<KeyValuePair<string, SvgImage>> items = new();
        public SvgImageCollection() { }
        public SvgImageCollection(IContainer container) { container?.Add(this); }
        public Size ImageSize { get; set; } = new Size(16, 16);
        public void BeginInit() { }
        public void EndInit() { }
        public int Count => items.Count;
        public IEnumerable<string> Keys => items.Select(i => i.Key);
        public SvgImage this[int index] => items[index].Value;
        public SvgImage this[string key] => items.FirstOrDefault(i => i.Key == key).Value;
        public void Add(string key, SvgImage image) => items.Add(new KeyValuePair<string, SvgImage>(key, image));
        public void Add(SvgImage image) => Add(image?.Name ?? items.Count.ToString(), image);
        // Adds an image of the image library by its uri ("image://svgimages/...").
        public void Add(string key, string uri) => Add(key, DevExpress.Images.ImageResourceCache.Default.GetSvgImage(System.Text.RegularExpressions.Regex.Replace(uri ?? "", "^image://", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase)));
        public bool ContainsKey(string key) => items.Any(i => i.Key == key);
        public int IndexOf(string key) => items.FindIndex(i => i.Key == key);
        public void Remove(string key) => items.RemoveAll(i => i.Key == key);
        public void Clear() => items.Clear();
        public Image GetImage(int index) => index >= 0 && index < items.Count ? items[index].Value?.Render(ImageSize) : null;
        public Image GetImage(string key) => this[key]?.Render(ImageSize);
        public IEnumerator<SvgImage> GetEnumerator() => items.Select(i => i.Value).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.Images
{
    // The vendor's image library: every asked key gives a blank placeholder (PNG: a bitmap of the size its name says, SVG: a 32x32 image).
    public class ImageResourceCache
    {
        public static ImageResourceCache Default { get; } = new ImageResourceCache();
        readonly Dictionary<string, SvgImage> svgs = new(StringComparer.OrdinalIgnoreCase);
        public Image GetImage(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            var m = Regex.Match(key, @"_(\d+)x(\d+)\.", RegexOptions.IgnoreCase);
            int w = m.Success ? int.Parse(m.Groups[1].Value) : 16, h = m.Success ? int.Parse(m.Groups[2].Value) : 16;
            return new Bitmap(w, h);
        }
        public SvgImage GetSvgImage(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            lock (svgs)
            {
                if (!svgs.TryGetValue(key, out var image)) svgs[key] = image = SvgImage.Blank(32, 32, Uri.UnescapeDataString(key));
                return image;
            }
        }
        public SvgImage GetSvgImageById(string id) => GetSvgImage(id);
        /// <summary>
        /// Only the keys asked for so far through GetSvgImage are listed in this stub, unlike the
        /// library, whose cache lists every image it ships.
        /// </summary>
        public string[] GetAllResourceKeys() { lock (svgs) return svgs.Keys.ToArray(); }
    }
}

namespace DevExpress.Skins
{
    public interface ISkinProvider { string SkinName { get; } }
    public class SkinContainer
    {
        public SkinContainer(string name) { SkinName = name; }
        public string SkinName { get; }
        public override string ToString() => SkinName;
    }
    public class SkinContainerCollection : List<SkinContainer>
    {
        public SkinContainer this[string name] => Find(s => s.SkinName == name);
    }
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();
        /// <summary>
        /// Only these four skin names exist here, unlike the library's skin manager, which holds
        /// its full set of skins.
        /// </summary>
        public SkinContainerCollection Skins { get; } = new SkinContainerCollection { new SkinContainer("DevExpress Style"), new SkinContainer("Office 2019 Colorful"), new SkinContainer("Basic"), new SkinContainer("WXI") };
        public static bool AllowFormSkins { get; private set; }
        public static void EnableFormSkins() => AllowFormSkins = true;
        /// <summary>
        /// Does nothing in this stub, unlike the library, which turns on skinning of MDI child
        /// forms.
        /// </summary>
        public static void EnableMdiFormSkins() { }
        public static void DisableFormSkins() => AllowFormSkins = false;
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>
        /// Only adds the three names below as empty skin containers and skips names already
        /// present, whereas the library registers the bonus skins with their full skin data.
        /// </summary>
        public static void Register()
        {
            foreach (var name in new[] { "Office 2016 Colorful", "Office 2016 Dark", "Visual Studio 2013 Blue" })
                if (DevExpress.Skins.SkinManager.Default.Skins[name] == null) DevExpress.Skins.SkinManager.Default.Skins.Add(new DevExpress.Skins.SkinContainer(name));
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel : DevExpress.Skins.ISkinProvider
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        string skinName = "DevExpress Style";
        public string SkinName { get => skinName; set { skinName = value; StyleChanged?.Invoke(this, EventArgs.Empty); } }
        /// <summary>
        /// Always the stored name, whatever UseDefaultLookAndFeel and Style say, unlike the
        /// library, where a look-and-feel that follows the default reports the default's active
        /// skin.
        /// </summary>
        public string ActiveSkinName => skinName;
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public void SetSkinStyle(string name) => SkinName = name;
        public event EventHandler StyleChanged;
    }

    public class DefaultLookAndFeel : Component
    {
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }

    // Named colours of the skin palette (plain system-like colours here).
    public static class DXSkinColors
    {
        public static class ForeColors
        {
            public static Color Critical => Color.FromArgb(0xE0, 0x2E, 0x2E);
            public static Color Warning => Color.FromArgb(0xD8, 0x7B, 0x00);
            public static Color Information => Color.FromArgb(0x1E, 0x6F, 0xC8);
            public static Color Question => Color.FromArgb(0x1E, 0x6F, 0xC8);
            public static Color DisabledText => SystemColors.GrayText;
            public static Color ControlText => SystemColors.ControlText;
            public static Color WindowText => SystemColors.WindowText;
            public static Color Success => Color.FromArgb(0x2E, 0x8B, 0x57);
            public static Color Primary => Color.FromArgb(0x1E, 0x6F, 0xC8);
            public static Color HideSelection => SystemColors.GrayText;
        }
        public static class FillColors
        {
            public static Color Success => Color.FromArgb(0x5C, 0xB8, 0x5C);
            public static Color Warning => Color.FromArgb(0xF0, 0xAD, 0x4E);
            public static Color Danger => Color.FromArgb(0xD9, 0x53, 0x4F);
            public static Color Question => Color.FromArgb(0x5B, 0xC0, 0xDE);
            public static Color Primary => Color.FromArgb(0x33, 0x7A, 0xB7);
        }
    }
}

namespace DevExpress.LookAndFeel.Navigation { internal static class Placeholder { } }
