// Stand-in for BrendanGrant.Helpers.FileAssociation.FileAssociationInfo: whether a file extension
// is registered (HKEY_CLASSES_ROOT\<extension>).
using Microsoft.Win32;

namespace BrendanGrant.Helpers.FileAssociation
{
    public class FileAssociationInfo
    {
        private readonly string extension;

        /// <param name="extension">the extension with its dot, e.g. ".pdf"</param>
        public FileAssociationInfo(string extension)
        {
            this.extension = extension;
        }

        public string Extension
        {
            get { return extension; }
        }

        /// <summary>
        /// True when the extension has a key under HKEY_CLASSES_ROOT.
        /// </summary>
        public bool Exists
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
                {
                    return key != null;
                }
            }
        }
    }
}
