namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Common
{
    /// <summary>
    /// Prípony súborov
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// XML formát
        /// </summary>
        public const string XML = ".xml";

        /// <summary>
        /// TXT formát
        /// </summary>
        public const string TXT = ".txt";

        /// <summary>
        /// PDF formát
        /// </summary>
        public const string PDF = ".pdf";

        /// <summary>
        /// PNG format
        /// </summary>
        public const string PNG = ".png";

        /// <summary>
        /// ASIC formát
        /// </summary>
        public const string ASIC = ".asic";

        /// <summary>
        /// ASICs formát
        /// </summary>
        public const string ASICS = ".asics";

        /// <summary>
        /// ASICe formát
        /// </summary>
        public const string ASICE = ".asice";

        /// <summary>
        /// ZEPX formát
        /// </summary>
        public const string ZEPX = ".zepx";

        /// <summary>
        /// XZEP formát
        /// </summary>
        public const string XZEP = ".xzep";

        /// <summary>
        /// JPG formát
        /// </summary>
        public const string JPG = ".jpg";

        /// <summary>
        /// DOCX formát
        /// </summary>
        public const string DOCX = ".docx";
    }
}
