using Lorbenia.Licensing.Client.WPF;

namespace Lorbenia.Licensing.Client
{
    public partial class DotNetLicenseBoxWPF
    {
        internal sealed partial class CredentialsProvider
        {
            /// <summary>
            /// Asks for the proxy user name and password in the credentials window. The window has
            /// no domain field, so the domain stays null.
            /// </summary>
            public bool RequestCredentials(string message, out string userName, out string password, out string domain)
            {
                var window = new CredentialsWindow { Message = message, Owner = this.owner };
                var confirmed = window.ShowDialog() == true;
                userName = window.UserName;
                password = window.Password;
                domain = null;
                return confirmed;
            }
        }
    }
}
