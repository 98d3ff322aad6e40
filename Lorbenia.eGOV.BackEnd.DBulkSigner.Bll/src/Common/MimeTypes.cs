namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// Prípony súborov a mapovanie MimeTypes
    /// </summary>
    public static class MimeTypes
    {
        /// <summary>
        /// XML formát
        /// </summary>
        public const string XML = @"application/xml";

        /// <summary>
        /// Dátový kontajner formátu XML
        /// </summary>
        public const string XDC = @"application/vnd.gov.sk.xmldatacontainer+xml";

        /// <summary>
        /// eForm formát
        /// </summary>
        public const string EFORM = @"application/x-eform-xml";

        /// <summary>
        /// PNG formát
        /// </summary>
        public const string PNG = @"image/png";

        /// <summary>
        /// PDF formát
        /// </summary>
        public const string PDF = @"application/pdf";

        /// <summary>
        /// TXT formát
        /// </summary>
        public const string TXT = @"text/plain";

        /// <summary>
        /// XadesBeldebex formát
        /// </summary>
        public const string XADESZEP = @"application/x-xades_beldebex";

        /// <summary>
        /// ZEPX Zip formát
        /// </summary>
        public const string ZEPX = @"application/zepx";

        /// <summary>
        /// XadesBeldebexDS formát
        /// </summary>
        public const string XadesBeldebexDS = @"application/x-xades_beldebex_data_signatures";

        /// <summary>
        /// BELDEBEX formát
        /// </summary>
        public const string BELDEBEX = @"application/x-zipzepf";

        /// <summary>
        /// ASICS formát
        /// </summary>
        public const string ASICS = @"application/vnd.etsi.asic-s+zip";

        /// <summary>
        /// ASICE formát
        /// </summary>
        public const string ASICE = @"application/vnd.etsi.asic-e+zip";

        /// <summary>
        /// The constants from here on are MIME types for common office, image and archive formats.
        /// </summary>
        public const string FORM = @"application/vnd.software602.filler.form+xml";

        public const string DOC = @"application/msword";

        public const string RTF = @"application/rtf";

        /// <summary>
        /// JPEG and JPG share one value, so a reverse lookup from MIME type to constant name cannot
        /// tell them apart.
        /// </summary>
        public const string JPEG = @"image/jpeg";

        public const string JPG = @"image/jpeg";

        /// <summary>
        /// TIFF and TIF share one value, so a reverse lookup from MIME type to constant name cannot
        /// tell them apart.
        /// </summary>
        public const string TIFF = @"image/tiff";

        public const string TIF = @"image/tiff";

        public const string XLS = @"application/excel";

        public const string DOCX = @"application/vnd.openxmlformats-officedocument.wordprocessingml.document";

        /// <summary>
        /// The name spells XSLX, but the value is the spreadsheet type used for .xlsx files.
        /// </summary>
        public const string XSLX = @"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        public const string ODT = @"application/vnd.oasis.opendocument.text";

        public const string ODS = @"application/vnd.oasis.opendocument.spreadsheet";

        public const string GIF = @"image/gif";

        public const string CSV = @"text/csv";

        public const string ZIP = @"application/zip";

        public const string GZ = @"application/x-gzip";

        public const string TAR = @"application/x-tar";

        public const string TGZ = @"application/gnutar";

        public const string XZEP = @"application/xzep";
    }
}
