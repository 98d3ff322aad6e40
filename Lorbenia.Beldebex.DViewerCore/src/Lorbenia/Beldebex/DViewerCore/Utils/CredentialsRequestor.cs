using System.Windows;
using ViewerControls;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
	public class CredentialsRequestor
	{
		private Window mOwner;

		public CredentialsRequestor(Window owner)
		{
			this.mOwner = owner;
		}

		public bool RequestCredentials(string message, out string userName, out string password, out string domain)
		{
			LoginWindow dialog = new LoginWindow();
			dialog.SetMessage(message);
			dialog.Owner = this.mOwner;
			if (dialog.ShowDialog().GetValueOrDefault())
			{
				// IndexOf must be greater than zero, so a leading backslash is not read as a
				// domain separator. Split uses only the first two parts: "a\b\c" gives domain "a"
				// and user "b".
				if (dialog.GetUserName().IndexOf('\\') > 0)
				{
					string[] tmp = dialog.GetUserName().Split('\\');
					userName = tmp[1];
					password = dialog.GetPassword();
					domain = tmp[0];
				}
				else
				{
					userName = dialog.GetUserName();
					password = dialog.GetPassword();
					domain = null;
				}
				return true;
			}
			// A cancelled or closed dialog sets all three outputs to null and returns false.
			userName = null;
			password = null;
			domain = null;
			return false;
		}
	}
}
