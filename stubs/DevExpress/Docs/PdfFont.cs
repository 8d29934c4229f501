// Stand-in helper for the DevExpress PDF export: a TrueType font of the machine (glyphs by the Unicode cmap, widths, a subset for embedding)
using System.IO.Compression;

namespace DevExpress.XtraPrinting.Native
{
    internal sealed class PdfFont
    {
        static readonly string[] Candidates = [
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", "/usr/share/fonts/TTF/DejaVuSans.ttf", "/usr/share/fonts/dejavu/DejaVuSans.ttf",
            "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf")];
        static PdfFont _default;
        /// <summary>
        /// Default is one font file found at fixed paths, and a machine with none of them throws
        /// FileNotFoundException; the DevExpress PDF export instead embeds the fonts that the
        /// document's text is set in.
        /// </summary>
        public static PdfFont Default => _default ??= new PdfFont(Candidates.FirstOrDefault(File.Exists) ?? throw new FileNotFoundException("No TrueType font found for the PDF (install fonts-dejavu-core)."));

        readonly byte[] _data;
        readonly Dictionary<string, (int Offset, int Length)> _tables = [];
        readonly Dictionary<char, ushort> _glyphs = [];
        readonly ushort[] _advance;
        readonly int[] _loca;
        public string Name { get; }
        public int UnitsPerEm, XMin, YMin, XMax, YMax, Ascent, Descent;

        PdfFont(string path)
        {
            _data = File.ReadAllBytes(path);
            Name = new string(Path.GetFileNameWithoutExtension(path).Where(char.IsLetterOrDigit).ToArray());
            for (int i = 0, n = U16(4); i < n; i++)
                _tables[System.Text.Encoding.ASCII.GetString(_data, 12 + i * 16, 4)] = ((int)U32(20 + i * 16), (int)U32(24 + i * 16));
            int head = _tables["head"].Offset, hhea = _tables["hhea"].Offset, glyphCount = U16(_tables["maxp"].Offset + 4);
            UnitsPerEm = U16(head + 18); XMin = S16(head + 36); YMin = S16(head + 38); XMax = S16(head + 40); YMax = S16(head + 42);
            Ascent = S16(hhea + 4); Descent = S16(hhea + 6);
            int metrics = U16(hhea + 34), hmtx = _tables["hmtx"].Offset, loca = _tables["loca"].Offset;
            _advance = new ushort[glyphCount];
            for (int g = 0; g < glyphCount; g++) _advance[g] = U16(hmtx + 4 * Math.Min(g, metrics - 1));
            _loca = new int[glyphCount + 1];
            bool longLoca = S16(head + 50) == 1;
            for (int g = 0; g <= glyphCount; g++) _loca[g] = longLoca ? (int)U32(loca + 4 * g) : U16(loca + 2 * g) * 2;
            // The Windows Unicode (3,1) cmap in format 4.
            int cmap = _tables["cmap"].Offset, sub = -1;
            for (int i = 0, n = U16(cmap + 2); i < n; i++)
                if (U16(cmap + 4 + i * 8) == 3 && U16(cmap + 6 + i * 8) is 1 or 0 && U16(cmap + (int)U32(cmap + 8 + i * 8)) == 4) sub = cmap + (int)U32(cmap + 8 + i * 8);
            if (sub < 0) throw new InvalidDataException("The font has no Unicode cmap: " + path);
            int segments = U16(sub + 6) / 2, ends = sub + 14, starts = ends + 2 * segments + 2, deltas = starts + 2 * segments, ranges = deltas + 2 * segments;
            for (int s = 0; s < segments; s++)
                for (int c = U16(starts + 2 * s), end = U16(ends + 2 * s); c <= end && c < 0xFFFF; c++)
                {
                    int range = U16(ranges + 2 * s), g = range == 0 ? c : U16(ranges + 2 * s + range + 2 * (c - U16(starts + 2 * s)));
                    if (range == 0 || g != 0) g = (g + S16(deltas + 2 * s)) & 0xFFFF;
                    if (g != 0 && g < glyphCount) _glyphs[(char)c] = (ushort)g;
                }
        }

        ushort U16(int at) => (ushort)(_data[at] << 8 | _data[at + 1]);
        short S16(int at) => (short)U16(at);
        uint U32(int at) => (uint)(U16(at) << 16 | U16(at + 2));

        public ushort Glyph(char c) => _glyphs.TryGetValue(c, out ushort g) ? g : (ushort)0;
        public int Width(ushort glyph) => _advance[glyph] * 1000 / UnitsPerEm;
        public int Scale(int units) => units * 1000 / UnitsPerEm;

        // The font with only the used glyphs' outlines (glyph ids unchanged) and the tables a PDF needs, zlib-compressed.
        public byte[] Subset(IEnumerable<ushort> used)
        {
            int glyf = _tables["glyf"].Offset;
            HashSet<int> keep = [];
            Stack<int> todo = new(used.Select(g => (int)g).Append(0));
            while (todo.Count > 0)
            {
                int g = todo.Pop();
                if (!keep.Add(g) || _loca[g + 1] <= _loca[g] || S16(glyf + _loca[g]) >= 0) continue;
                for (int at = glyf + _loca[g] + 10, flags = 0x20; (flags & 0x20) != 0;)
                {
                    flags = U16(at);
                    todo.Push(U16(at + 2));
                    at += 4 + ((flags & 1) != 0 ? 4 : 2) + ((flags & 8) != 0 ? 2 : (flags & 0x40) != 0 ? 4 : (flags & 0x80) != 0 ? 8 : 0);
                }
            }
            MemoryStream glyphs = new(), loca = new();
            for (int g = 0; g < _advance.Length; g++)
            {
                BigEndian(loca, (uint)glyphs.Length, 4);
                if (!keep.Contains(g)) continue;
                glyphs.Write(_data, glyf + _loca[g], _loca[g + 1] - _loca[g]);
                while (glyphs.Length % 4 != 0) glyphs.WriteByte(0);
            }
            BigEndian(loca, (uint)glyphs.Length, 4);
            byte[] head = _data.Skip(_tables["head"].Offset).Take(54).ToArray();
            head[8] = head[9] = head[10] = head[11] = 0; head[50] = 0; head[51] = 1;
            SortedDictionary<string, byte[]> tables = new(StringComparer.Ordinal) { ["head"] = head, ["glyf"] = glyphs.ToArray(), ["loca"] = loca.ToArray() };
            foreach (string tag in new[] { "hhea", "maxp", "hmtx", "cvt ", "fpgm", "prep" })
                if (_tables.TryGetValue(tag, out var t)) tables[tag] = _data.Skip(t.Offset).Take(t.Length).ToArray();
            MemoryStream font = new();
            int shift = 0;
            while (2 << shift <= tables.Count) shift++;
            foreach (int v in new[] { 1, 0, tables.Count, 16 << shift, shift, tables.Count * 16 - (16 << shift) }) BigEndian(font, (uint)v, 2);
            long offset = 12 + 16 * tables.Count;
            foreach (var t in tables)
            {
                uint sum = 0;
                for (int i = 0; i < t.Value.Length; i += 4) sum += (uint)(Byte(t.Value, i) << 24 | Byte(t.Value, i + 1) << 16 | Byte(t.Value, i + 2) << 8 | Byte(t.Value, i + 3));
                font.Write(System.Text.Encoding.ASCII.GetBytes(t.Key), 0, 4);
                BigEndian(font, sum, 4); BigEndian(font, (uint)offset, 4); BigEndian(font, (uint)t.Value.Length, 4);
                offset += (t.Value.Length + 3) / 4 * 4;
            }
            foreach (byte[] t in tables.Values) { font.Write(t, 0, t.Length); font.Write(new byte[3], 0, (4 - t.Length % 4) % 4); }
            return Zlib(font.ToArray());
        }

        static int Byte(byte[] b, int i) => i < b.Length ? b[i] : 0;

        static void BigEndian(Stream s, uint value, int bytes)
        {
            for (int i = bytes - 1; i >= 0; i--) s.WriteByte((byte)(value >> (8 * i)));
        }

        // PDF's FlateDecode: deflate data with the zlib header and Adler-32 trailer.
        public static byte[] Zlib(byte[] data)
        {
            MemoryStream ms = new();
            ms.WriteByte(0x78); ms.WriteByte(0x9C);
            using (DeflateStream deflate = new(ms, CompressionMode.Compress, true)) deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
            BigEndian(ms, b << 16 | a, 4);
            return ms.ToArray();
        }
    }
}
