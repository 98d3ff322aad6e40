using System;
using System.Diagnostics;
using System.IO;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Helpers {
    public static class HelpDocumentation {
        public const string HelpFileName = "Help.pdf";

        /// <summary>
        /// Opens the user guide that is installed beside the program; throws when it is missing.
        /// </summary>
        public static void ShowHelpFile() {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HelpFileName);
            if (!File.Exists(path)) {
                throw new FileNotFoundException("Návod sa nenašiel: " + path, path);
            }
            Process.Start(path);
        }
    }
}
