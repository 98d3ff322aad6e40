namespace Lorbenia.Beldebex.DSigner.Common.FormsWPF
{
    public partial class MainWindow
    {
        /// <summary>
        /// What the window hosts, and so what form the signed data takes for ContentViewer: the
        /// XAdES signer hands over signed XML in Base64, the XAdES-BP signer an ASiC container in
        /// Base64, the window without plug-in hosts a file path.
        /// </summary>
        public enum PluginSource
        {
            Xades = 0,
            XadesBp = 1,
            Pades = 2,
            Base64XML = Xades,
            Base64File = XadesBp,
            FilePath = Pades
        }
    }
}
