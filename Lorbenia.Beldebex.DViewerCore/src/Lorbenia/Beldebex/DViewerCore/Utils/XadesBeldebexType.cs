using System.Security.Cryptography;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;


namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Druh štandardu XAdES
    /// </summary>
    internal enum XadesBeldebexType
    {
        /// <summary>
        /// Nedefinovaný štandard
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// XAdES-EPES
        /// </summary>
        XadesBeldebexEpes = 1,

        /// <summary>
        /// XAdES-T
        /// </summary>
        XadesBeldebexT = 2,

        /// <summary>
        /// XAdES-X1
        /// </summary>
        XadesBeldebexX1 = 3,

        /// <summary>
        /// XAdES-A
        /// </summary>
        XadesBeldebexA = 4,
    }
}
