using System.Drawing;

namespace Lorbenia.eGOV.DBulkSignerClient
{
    /// <summary>
    /// The program's resources: images of the time-stamp settings form (not part of the sources: each one
    /// is a blank placeholder) and the values of the visible-signature page and text settings.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Page of the visible signature: the first one.</summary>
        internal const string FIRST = "1";
        /// <summary>Page of the visible signature: the last one (the value the signing reads).</summary>
        internal const string EVERY = "POSLEDNA";
        /// <summary>A line break of the signature's own text as stored (the signing turns it back).</summary>
        internal const string EXTEND = "\\n";

        internal static Bitmap Storno80 { get { return new Bitmap(80, 24); } }
        internal static Bitmap Save80 { get { return new Bitmap(80, 24); } }
        internal static Bitmap RadioButtonSelected16x16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap RadioButtonUnselected16x16 { get { return new Bitmap(16, 16); } }
        internal static Bitmap Search_plus { get { return new Bitmap(16, 16); } }
        internal static Bitmap shield { get { return new Bitmap(16, 16); } }
    }
}
