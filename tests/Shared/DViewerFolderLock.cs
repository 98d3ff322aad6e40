using System;
using System.IO;
using System.Threading;

namespace Lorbenia.Tests
{
    /// <summary>
    /// Keeps the test assemblies that write the machine-wide DViewer folder (CommonApplicationData\Lorbenia\DViewer,
    /// /usr/share/Lorbenia/DViewer under Mono) from running at the same time. It is a record lock on a file, so the
    /// system drops it when the holding process ends.
    /// </summary>
    internal static class DViewerFolderLock
    {
        private static FileStream held;

        internal static void Take()
        {
            if (held != null)
                return;
            var stream = new FileStream(Path.Combine(Path.GetTempPath(), "lorbenia-dviewer-folder.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            for (DateTime until = DateTime.Now.AddMinutes(10); ; Thread.Sleep(200))
            {
                try
                {
                    stream.Lock(0, 1);
                    held = stream;
                    return;
                }
                catch (IOException) when (DateTime.Now < until)
                {
                }
            }
        }
    }
}
