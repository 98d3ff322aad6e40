// Stand-in for pdftron.SDF.SDFDoc of the pdftron PDF SDK (not served): the low-level document,
// here the header line and the save options.
using System;

namespace pdftron.SDF
{
    public class SDFDoc
    {
        [Flags]
        public enum SaveOptions
        {
            e_incremental = 0x01,
            e_remove_unused = 0x02,
            e_hex_strings = 0x04,
            e_omit_xref = 0x08,
            e_linearized = 0x10,
            e_compatibility = 0x20
        }

        private readonly string header;

        internal SDFDoc(string header)
        {
            this.header = header;
        }

        /// <summary>The first line of the file, e.g. "%PDF-1.4".</summary>
        public string GetHeader()
        {
            return header;
        }
    }
}
