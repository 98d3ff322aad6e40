using System.IO;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.Resources
{
    /// <summary>
    /// Konštanty DBulkSigner: formáty názvov výstupov, prípony a MIME typy, korene BELDEBEX
    /// dokumentov a súbor TSA politík.
    /// </summary>
    public static class AppConstants
    {
        // {0} názov vstupu bez prípony, {1} jeho prípona alebo prázdne, {2} čas alebo prázdne,
        // {3} poradové číslo; číslo stojí hneď za názvom, kde ho GetNextUniqueFileNumber hľadá.
        public const string OutputSuccesRename = "{0}{1}{2}";
        public const string OutputSuccesRename_2 = "{0}{3}{1}{2}";
        public const string OutputFailRename = "{0}{1}{2}";
        public const string OutputFailRename_2 = "{0}{3}{1}{2}";
        public const string OutputFolderSuccesRename = "{0}{1}";
        public const string OutputFolderFailRename = "{0}{1}";
        public const string OutputFileIndexDelimitter = "*";
        public const string TimeFormat = "_yyyyMMdd_HHmmss";

        public const string ObjectNameForFile = "Objekt (";
        public const string CloseBracket = ")";

        public const string Ext_ODT = ".odt";
        public const string Ext_DOC = ".doc";
        public const string Ext_PDF = ".pdf";
        public const string Ext_RTF = ".rtf";
        public const string MimeOdt = MimeTypes.ODT;
        public const string MimeMsword = MimeTypes.DOC;
        public const string MimePdf = MimeTypes.PDF;
        public const string MimeRtf = MimeTypes.RTF;

        public const string FormatPAdES_BASELINE_LT_TM = "pades_baseline_lt_tm";
        public const string conformanceLevelA = "A";
        public const string conformanceLevelU = "U";

        /// <summary>
        /// Identifikácia aplikácie pre AsicFactory pri kontrole ASiC kontajnera.
        /// </summary>
        public const string mimeType = MimeTypes.ASICE;
        public const string XmlDeclaration = "<?xml";
        public const string beldebexRoot1 = "DataEnvelope";
        public const string beldebexRoot2 = "DataSignatures";

        /// <summary>
        /// Pripája sa k priečinku nastavení bez oddeľovača, preto ho obsahuje.
        /// </summary>
        public static readonly string TsaPoliciesXmlFile = Path.DirectorySeparatorChar + "tsapolicies.xml";

        public const string pkcs11ConfigurationError = "Chyba pri konfigurácii PKCS#11 podpisovača: ";
    }

    /// <summary>
    /// Konštanty, ktoré sa neprekladajú.
    /// </summary>
    public static class AppConstantsNotTranslate
    {
        /// <summary>
        /// Predpona identifikátora objektu v chybových hláseniach podpisovača.
        /// </summary>
        public const string ErrorFormatListItem = "ObjectID#";
    }

    /// <summary>
    /// Hlásenia DBulkSigner.
    /// </summary>
    public static class ResMessages
    {
        public static string DoSignUpFileMimeUnrecignized => "Nepodporovaný typ dokumentu: '{0}'.";
    }
}
