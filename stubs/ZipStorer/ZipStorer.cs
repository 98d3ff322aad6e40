// Stand-in for the ZipStorer zip library (not served): only the members the parts call.
// Reading goes through System.IO.Compression's ZipArchive. Writing is done here, because
// ZipArchive on .NET Framework deflates every entry, while an ASiC container needs its
// "mimetype" entry first and stored (method 0, no extra field, no data descriptor).
// The callers use it without a using, so it lives in the global namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

public class ZipStorer
{
    public enum Compression : ushort
    {
        Store = 0,
        Deflate = 8
    }

    /// <summary>
    /// This holds only the name and an index into the archive, while ZipStorer's entry also carries
    /// sizes, CRC, method, time and comment.
    /// </summary>
    public struct ZipFileEntry
    {
        public string FilenameInZip;
        internal int Index;
    }

    private struct CentralEntry
    {
        public byte[] Name;
        public byte[] Comment;
        public ushort Flags;
        public ushort Method;
        public uint DosTime;
        public uint Crc;
        public uint CompressedSize;
        public uint Size;
        public uint Offset;
    }

    private static uint[] crcTable;

    private Stream stream;
    private ZipArchive archive;
    private string comment;
    private List<CentralEntry> written;
    private uint position;

    private ZipStorer()
    {
    }

    public static ZipStorer Create(Stream stream, string comment)
    {
        ZipStorer zip = new ZipStorer();
        zip.stream = stream;
        zip.comment = comment ?? "";
        zip.written = new List<CentralEntry>();
        return zip;
    }

    /// <summary>
    /// The access argument is ignored here, so the archive is always opened read-only, whereas
    /// ZipStorer can also open a stream for appending.
    /// </summary>
    public static ZipStorer Open(Stream stream, FileAccess access)
    {
        ZipStorer zip = new ZipStorer();
        zip.stream = stream;
        zip.archive = new ZipArchive(stream, ZipArchiveMode.Read, true);
        return zip;
    }

    public void AddStream(Compression method, string filenameInZip, Stream source, DateTime modTime, string comment)
    {
        MemoryStream raw = new MemoryStream();
        source.CopyTo(raw);
        byte[] data = raw.ToArray();
        byte[] stored = data;
        if (method == Compression.Deflate)
        {
            MemoryStream packed = new MemoryStream();
            using (DeflateStream deflate = new DeflateStream(packed, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            stored = packed.ToArray();
            if (stored.Length == 0)
            {
                // empty input: one empty final block, which some deflaters leave out
                stored = new byte[] { 0x03, 0x00 };
            }
        }

        CentralEntry entry = new CentralEntry();
        bool utf8 = !IsAscii(filenameInZip) || !IsAscii(comment ?? "");
        Encoding encoding = utf8 ? Encoding.UTF8 : Encoding.ASCII;
        entry.Name = encoding.GetBytes(filenameInZip);
        entry.Comment = encoding.GetBytes(comment ?? "");
        entry.Flags = (ushort)(utf8 ? 0x0800 : 0);
        entry.Method = (ushort)method;
        entry.DosTime = ToDosTime(modTime);
        entry.Crc = Crc32(data);
        entry.CompressedSize = (uint)stored.Length;
        entry.Size = (uint)data.Length;
        entry.Offset = position;

        // local file header
        BinaryWriter w = new BinaryWriter(new MemoryStream());
        w.Write(0x04034b50u);
        w.Write((ushort)20);
        w.Write(entry.Flags);
        w.Write(entry.Method);
        w.Write(entry.DosTime);
        w.Write(entry.Crc);
        w.Write(entry.CompressedSize);
        w.Write(entry.Size);
        w.Write((ushort)entry.Name.Length);
        w.Write((ushort)0);
        w.Write(entry.Name);
        w.Write(stored);
        Emit(w);
        written.Add(entry);
    }

    public List<ZipFileEntry> ReadCentralDir()
    {
        List<ZipFileEntry> result = new List<ZipFileEntry>();
        for (int i = 0; i < archive.Entries.Count; i++)
        {
            ZipFileEntry entry = new ZipFileEntry();
            entry.FilenameInZip = archive.Entries[i].FullName;
            entry.Index = i;
            result.Add(entry);
        }
        return result;
    }

    /// <summary>
    /// This returns nothing, while ZipStorer's ExtractFile returns a bool for success.
    /// </summary>
    public void ExtractFile(ZipFileEntry entry, Stream target)
    {
        using (Stream data = archive.Entries[entry.Index].Open())
        {
            data.CopyTo(target);
        }
    }

    public void ExtractFile(ZipFileEntry entry, string filename)
    {
        // A folder entry ("dir/") only makes the folder.
        if (entry.FilenameInZip.EndsWith("/"))
        {
            Directory.CreateDirectory(filename);
            return;
        }
        string folder = Path.GetDirectoryName(filename);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        using (FileStream output = new FileStream(filename, FileMode.Create, FileAccess.Write))
        {
            ExtractFile(entry, output);
        }
    }

    // Writes the central directory of a created archive; the caller's stream stays open.
    public void Close()
    {
        if (archive != null)
        {
            archive.Dispose();
            archive = null;
        }
        if (written == null)
        {
            return;
        }

        uint start = position;
        BinaryWriter w = new BinaryWriter(new MemoryStream());
        foreach (CentralEntry entry in written)
        {
            w.Write(0x02014b50u);
            w.Write((ushort)20);
            w.Write((ushort)20);
            w.Write(entry.Flags);
            w.Write(entry.Method);
            w.Write(entry.DosTime);
            w.Write(entry.Crc);
            w.Write(entry.CompressedSize);
            w.Write(entry.Size);
            w.Write((ushort)entry.Name.Length);
            w.Write((ushort)0);
            w.Write((ushort)entry.Comment.Length);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write(0u);
            w.Write(entry.Offset);
            w.Write(entry.Name);
            w.Write(entry.Comment);
        }
        uint size = (uint)w.BaseStream.Length;
        byte[] archiveComment = Encoding.UTF8.GetBytes(comment);
        w.Write(0x06054b50u);
        w.Write((ushort)0);
        w.Write((ushort)0);
        w.Write((ushort)written.Count);
        w.Write((ushort)written.Count);
        w.Write(size);
        w.Write(start);
        w.Write((ushort)archiveComment.Length);
        w.Write(archiveComment);
        Emit(w);
        stream.Flush();
        written = null;
    }

    private void Emit(BinaryWriter w)
    {
        byte[] bytes = ((MemoryStream)w.BaseStream).ToArray();
        stream.Write(bytes, 0, bytes.Length);
        position += (uint)bytes.Length;
    }

    private static bool IsAscii(string text)
    {
        foreach (char c in text)
        {
            if (c > 127)
            {
                return false;
            }
        }
        return true;
    }

    private static uint ToDosTime(DateTime t)
    {
        if (t.Year < 1980)
        {
            t = new DateTime(1980, 1, 1);
        }
        return (uint)((t.Year - 1980) << 25 | t.Month << 21 | t.Day << 16 | t.Hour << 11 | t.Minute << 5 | t.Second / 2);
    }

    private static uint Crc32(byte[] data)
    {
        if (crcTable == null)
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            crcTable = table;
        }
        uint crc = 0xFFFFFFFFu;
        foreach (byte b in data)
        {
            crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
        return crc ^ 0xFFFFFFFFu;
    }
}
