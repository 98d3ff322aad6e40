/*
 * Holds shared string values for request types, file extensions, MIME types and folder names; most
 * are taken from DSigner library members, and the rest are literals defined here.
 */
using Lorbenia.Kep.DSigner;
using Lorbenia.Kep.DSigner.Types;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    public class Constants
    {
        public static readonly string _ASIC = DigitalSignRequest.ASIC_RequestType;
        public static readonly string _XADES10 = DigitalSignRequest.XADES10_REQUEST_TYPE;
        public static readonly string _XADES11 = DigitalSignXAdES11Request.RequestType;
        public static readonly string _XADES20 = DigitalSignRequest.XADES20_RequestType;
        public static readonly string _PADES = "pades";
        public static readonly string _SECURITY_CONTEXT = "DBulkSigner";

        public static readonly string _PDF = FileExtensions.PDF;
        public static readonly string _PNG = FileExtensions.PNG;
        public static readonly string _TXT = FileExtensions.TXT;
        public static readonly string _ZIP = ".zip";
        public static readonly string _DOCX = FileExtensions.DOCX;

        /// <summary>
        /// Unlike the static readonly fields above, these are constants, so the MimeTypes members
        /// they use must be constants too.
        /// </summary>
        public const string _TEXT_XML = "text/xml";
        public const string _IMAGE_PNG = MimeTypes.PNG;
        public const string _APPLICATION_PDF = MimeTypes.PDF;
        public const string _WORD_DOCX = MimeTypes.DOCX;
        public const string _TEXT_PLAIN = MimeTypes.TXT;

        public static readonly string FOLDER_LOGS = "Logs";
        public static readonly string FOLDER_FORMS = "Forms";
        /// <summary>
        /// The leading backslash suits string concatenation onto a folder path. Given to
        /// Path.Combine as a later part, it counts as rooted and the earlier parts are dropped.
        /// </summary>
        public static readonly string OWN_FORM_NAME = @"\Form";
    }
}
