using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The zip reader that Package imports the visualization packages with, over System.IO.Compression: the entries
/// (files only) sorted by name, and the extraction of one entry to a file.
/// </summary>
internal sealed class ZipArchive : IDisposable
{
    internal sealed class ZipArchiveEntry
    {
        private readonly System.IO.Compression.ZipArchiveEntry entry;

        internal ZipArchiveEntry(System.IO.Compression.ZipArchiveEntry entry)
        {
            this.entry = entry;
        }

        /// <summary>
        /// The entry's path in the archive.
        /// </summary>
        public string Name
        {
            get { return entry.FullName; }
        }

        internal System.IO.Compression.ZipArchiveEntry Entry
        {
            get { return entry; }
        }
    }

    private readonly System.IO.Compression.ZipArchive archive;

    private ZipArchive(System.IO.Compression.ZipArchive archive)
    {
        this.archive = archive;
    }

    public static ZipArchive OpenOnStream(Stream stream, FileAccess access)
    {
        var mode = access == FileAccess.Read ? System.IO.Compression.ZipArchiveMode.Read : System.IO.Compression.ZipArchiveMode.Update;
        return new ZipArchive(new System.IO.Compression.ZipArchive(stream, mode));
    }

    public List<ZipArchiveEntry> GetSortedEntries()
    {
        var entries = new List<ZipArchiveEntry>();
        foreach (var entry in archive.Entries)
        {
            // folder entries end with a slash and hold no data
            if (!entry.FullName.EndsWith("/"))
            {
                entries.Add(new ZipArchiveEntry(entry));
            }
        }
        entries.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
        return entries;
    }

    /// <summary>
    /// Writes the entry's data to the file, creating its folder and replacing a file that is there.
    /// </summary>
    public void ExtractEntry(ZipArchiveEntry entry, string path)
    {
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        using (Stream source = entry.Entry.Open())
        using (Stream target = File.Create(path))
        {
            source.CopyTo(target);
        }
    }

    public void Dispose()
    {
        archive.Dispose();
    }
}
