using Lorbenia.Kep.DSigner;
using Lorbenia.Kep.DSigner.Types;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// Request type names shared by the signer, plus folder names used for logs and forms.
    /// </summary>
    public class Constants
    {
        public static readonly string _ASIC = DigitalSignRequest.ASIC_RequestType;
        public static readonly string _XADES10 = DigitalSignRequest.XADES10_REQUEST_TYPE;
        public static readonly string _XADES11 = DigitalSignXAdES11Request.RequestType;
        public static readonly string _XADES20 = DigitalSignRequest.XADES20_RequestType;

        public static readonly string FOLDER_LOGS = "Logs";
        public static readonly string FOLDER_FORMS = "Forms";
        /// <summary>
        /// Starts with a backslash so it is appended to a path by concatenation rather than
        /// Path.Combine.
        /// </summary>
        public static readonly string OWN_FORM_NAME = @"\Form";
    }
}
