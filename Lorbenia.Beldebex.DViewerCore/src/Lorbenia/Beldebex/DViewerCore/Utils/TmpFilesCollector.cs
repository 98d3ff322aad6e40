/*
 * Keeps a process-wide list of temporary file paths and deletes those files when the process
 * exits, or earlier when DeletePendingFiles is called. Adding and deleting take one shared lock,
 * so paths can be tracked from several threads.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    static class TmpFilesCollector
    {
        static readonly List<string> TmpFiles;
        static readonly object LockObject;

        static TmpFilesCollector()
        {
            TmpFiles = new List<string>();
            LockObject = new object();
            // Registered once, in the static constructor, so files tracked at any point are
            // removed on normal process exit.
            AppDomain.CurrentDomain.ProcessExit += (_, __) => DeletePendingFiles();
        }

        public static void TrackFile(string tmpFile)
        {
            // Null or empty paths are ignored. A path added twice stays in the list twice, and the
            // second delete attempt finds no file.
            if (string.IsNullOrEmpty(tmpFile))
                return;

            lock (LockObject)
            {
                TmpFiles.Add(tmpFile);
            }
        }

        public static void DeletePendingFiles()
        {
            lock (LockObject)
            {
                // A file that cannot be deleted is skipped silently, and it is also forgotten when
                // the list is cleared below, so it is never retried.
                foreach (var t in TmpFiles)
                {
                    try
                    {
                        if (File.Exists(t))
                            File.Delete(t);
                    }
                    catch (Exception)
                    {
                    }
                }

                TmpFiles.Clear();
            }
        }
    }
}
