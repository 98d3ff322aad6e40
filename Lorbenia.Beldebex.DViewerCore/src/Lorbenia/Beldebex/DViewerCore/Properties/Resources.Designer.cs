namespace Lorbenia.Beldebex.DViewerCore.Properties
{
    /// <summary>
    /// Texts and icons of the WinForms viewer controls. The texts come from Resources.resx; the
    /// icons are blank placeholders of the sizes the controls show.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Lorbenia.Beldebex.DViewerCore.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        private static global::System.Drawing.Bitmap blank(int size)
        {
            return new global::System.Drawing.Bitmap(size, size);
        }

        internal static string CantSaveCertificate
        {
            get { return ResourceManager.GetString("CantSaveCertificate", Culture); }
        }

        internal static string CantSaveData
        {
            get { return ResourceManager.GetString("CantSaveData", Culture); }
        }

        internal static string CantShowData
        {
            get { return ResourceManager.GetString("CantShowData", Culture); }
        }

        internal static string CertificateSaved
        {
            get { return ResourceManager.GetString("CertificateSaved", Culture); }
        }

        internal static string DataSaved
        {
            get { return ResourceManager.GetString("DataSaved", Culture); }
        }

        internal static string Error
        {
            get { return ResourceManager.GetString("Error", Culture); }
        }

        internal static string ErrorParsingDocument
        {
            get { return ResourceManager.GetString("ErrorParsingDocument", Culture); }
        }

        internal static string Information
        {
            get { return ResourceManager.GetString("Information", Culture); }
        }

        internal static string NoAssociation
        {
            get { return ResourceManager.GetString("NoAssociation", Culture); }
        }

        internal static string NoAssociationConfigFile
        {
            get { return ResourceManager.GetString("NoAssociationConfigFile", Culture); }
        }

        internal static string NotSupportedVersion
        {
            get { return ResourceManager.GetString("NotSupportedVersion", Culture); }
        }

        internal static string ToolTipOpenCertificate
        {
            get { return ResourceManager.GetString("ToolTipOpenCertificate", Culture); }
        }

        internal static string ToolTipSaveCertificate
        {
            get { return ResourceManager.GetString("ToolTipSaveCertificate", Culture); }
        }

        internal static string ToolTipOpenDocument
        {
            get { return ResourceManager.GetString("ToolTipOpenDocument", Culture); }
        }

        internal static string ToolTipSaveDocument
        {
            get { return ResourceManager.GetString("ToolTipSaveDocument", Culture); }
        }

        internal static global::System.Drawing.Bitmap FOfile1
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap HtmlFile
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap PngFile
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap RtfFile
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap TextFile
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap TiffFile
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap dsicon32x32
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap pdf_file
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap unknow
        {
            get { return blank(32); }
        }

        internal static global::System.Drawing.Bitmap xmldoc
        {
            get { return blank(32); }
        }
    }
}
