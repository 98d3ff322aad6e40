namespace Lorbenia.Licensing.Client
{
    public partial class DotNetLicenseBox
    {
        internal sealed partial class OwnerFormHolder
        {
            /// <summary>
            /// Proxy credentials for the WinForms box: asked through the same credentials window as
            /// the WPF box.
            /// </summary>
            public bool mc(string message, out string userName, out string password, out string domain)
            {
                return new DotNetLicenseBoxWPF.CredentialsProvider(null).RequestCredentials(message, out userName, out password, out domain);
            }
        }
    }
}
