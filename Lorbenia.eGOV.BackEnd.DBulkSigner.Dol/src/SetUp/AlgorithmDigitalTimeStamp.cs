/*
 * Maps hash algorithm identifiers, used as keys, to algorithm names for SHA-512, SHA-256, SHA-1
 * and MD5, with both keys and names taken from AlgorithmConstants.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class AlgorithmDigitalTimeStamp
    {
        /// <summary>
        /// If two of these keys were equal, Add would throw while the type initializes.
        /// </summary>
        public static Dictionary<string, string> AlgorithmDigitalTimeStampCodeBook = new Dictionary<string, string>()
        {
            { AlgorithmConstants.SHA512OId, AlgorithmConstants.SHA512 },
            { AlgorithmConstants.SHA256OId, AlgorithmConstants.SHA256 },
            { AlgorithmConstants.SHA1OId, AlgorithmConstants.SHA1 },
            { AlgorithmConstants.MD5OId, AlgorithmConstants.MD5 }
        };
    }
}
