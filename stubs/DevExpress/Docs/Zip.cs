// Stand-in helper for the DevExpress document formats: a small ZIP reader and writer (deflate) for the DOCX and XLSX packages
using System.IO.Compression;
using System.Text;

namespace DevExpress.XtraPrinting.Native
{
    internal enum ZipMode { Read, Create }

    internal sealed class ZipPackage : IDisposable
    {
        readonly Stream _stream;
        readonly bool _leaveOpen;
        readonly ZipMode _mode;
        readonly List<ZipItem> _items = [];

        public ZipPackage(Stream stream, ZipMode mode, bool leaveOpen = false)
        {
            _stream = stream; _mode = mode; _leaveOpen = leaveOpen;
            if (mode == ZipMode.Read) ReadDirectory();
        }

        public IEnumerable<ZipItem> Entries => _items;
        public ZipItem GetEntry(string name) => _items.FirstOrDefault(e => e.FullName == name);
        public ZipItem CreateEntry(string name) { ZipItem item = new(this, name); _items.Add(item); return item; }

        static uint[] _crcTable;
        static uint Crc(byte[] data)
        {
            _crcTable ??= Enumerable.Range(0, 256).Select(n => { uint c = (uint)n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; return c; }).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data) crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFF;
        }

        void ReadDirectory()
        {
            byte[] all = DocumentWriter.ReadAll(_stream);
            int end = -1;
            for (int i = all.Length - 22; i >= 0 && i >= all.Length - 65557; i--) if (BitConverter.ToUInt32(all, i) == 0x06054b50) { end = i; break; }
            if (end < 0) throw new InvalidDataException("The file is not a ZIP package.");
            int count = BitConverter.ToUInt16(all, end + 10), at = (int)BitConverter.ToUInt32(all, end + 16);
            for (int n = 0; n < count; n++)
            {
                int method = BitConverter.ToUInt16(all, at + 10), compressed = (int)BitConverter.ToUInt32(all, at + 20), size = (int)BitConverter.ToUInt32(all, at + 24);
                int nameLength = BitConverter.ToUInt16(all, at + 28), extra = BitConverter.ToUInt16(all, at + 30), comment = BitConverter.ToUInt16(all, at + 32);
                int local = (int)BitConverter.ToUInt32(all, at + 42);
                string name = Encoding.UTF8.GetString(all, at + 46, nameLength);
                int data = local + 30 + BitConverter.ToUInt16(all, local + 26) + BitConverter.ToUInt16(all, local + 28);
                byte[] raw = new byte[compressed];
                Array.Copy(all, data, raw, 0, compressed);
                byte[] content;
                if (method == 0) content = raw;
                else
                {
                    using DeflateStream inflate = new(new MemoryStream(raw), CompressionMode.Decompress);
                    content = DocumentWriter.ReadAll(inflate);
                }
                _items.Add(new ZipItem(this, name) { Data = content, Length = size });
                at += 46 + nameLength + extra + comment;
            }
        }

        public void Dispose()
        {
            if (_mode == ZipMode.Create)
            {
                BinaryWriter w = new(_stream, Encoding.UTF8);
                List<(ZipItem Item, uint Offset, uint Crc, int Compressed, byte[] Name)> written = [];
                long start = _stream.CanSeek ? _stream.Position : 0, position = 0;
                foreach (ZipItem item in _items)
                {
                    byte[] data = item.Buffer?.ToArray() ?? item.Data ?? [];
                    MemoryStream packed = new();
                    using (DeflateStream deflate = new(packed, CompressionMode.Compress, true)) deflate.Write(data, 0, data.Length);
                    byte[] compressed = packed.ToArray(), name = Encoding.UTF8.GetBytes(item.FullName);
                    uint crc = Crc(data);
                    written.Add((item, (uint)position, crc, compressed.Length, name));
                    w.Write(0x04034b50u); w.Write((ushort)20); w.Write((ushort)0x0800); w.Write((ushort)8); w.Write(0u);
                    w.Write(crc); w.Write((uint)compressed.Length); w.Write((uint)data.Length); w.Write((ushort)name.Length); w.Write((ushort)0);
                    w.Write(name); w.Write(compressed);
                    position += 30 + name.Length + compressed.Length;
                    item.Length = data.Length;
                }
                long directory = position;
                foreach (var (item, offset, crc, compressed, name) in written)
                {
                    w.Write(0x02014b50u); w.Write((ushort)20); w.Write((ushort)20); w.Write((ushort)0x0800); w.Write((ushort)8); w.Write(0u);
                    w.Write(crc); w.Write((uint)compressed); w.Write((uint)item.Length); w.Write((ushort)name.Length); w.Write((ushort)0); w.Write((ushort)0);
                    w.Write((ushort)0); w.Write((ushort)0); w.Write(0u); w.Write(offset); w.Write(name);
                    position += 46 + name.Length;
                }
                w.Write(0x06054b50u); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)written.Count); w.Write((ushort)written.Count);
                w.Write((uint)(position - directory)); w.Write((uint)directory); w.Write((ushort)0);
                w.Flush();
            }
            if (!_leaveOpen) _stream.Dispose();
        }
    }

    internal sealed class ZipItem
    {
        readonly ZipPackage _package;
        internal ZipItem(ZipPackage package, string name) { _package = package; FullName = name; }
        public string FullName { get; }
        internal byte[] Data { get; set; }
        internal MemoryStream Buffer { get; private set; }
        internal int Length { get; set; }
        public Stream Open() => Data != null ? new MemoryStream(Data, false) : Buffer = new MemoryStream();
    }
}
