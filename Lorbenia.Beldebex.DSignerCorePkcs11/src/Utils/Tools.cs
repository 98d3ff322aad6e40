using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorbenia.Beldebex.DSignerCorePkcs11.Utils
{
	static class Tools
	{
		static Form splash;

		/// <summary>
		/// Shows a small borderless "please wait" window while the token is read.
		/// </summary>
		public static void ShowSplash()
		{
			CloseSplash();
			splash = new Form();
			splash.FormBorderStyle = FormBorderStyle.None;
			splash.StartPosition = FormStartPosition.CenterScreen;
			splash.ShowInTaskbar = false;
			splash.TopMost = true;
			splash.ClientSize = new Size(238, 84);
			splash.Controls.Add(new Label() { Text = "Čakajte prosím ...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BorderStyle = BorderStyle.FixedSingle });
			splash.Show();
			splash.Refresh();
		}

		public static void CloseSplash()
		{
			if (splash != null)
			{
				splash.Close();
				splash = null;
			}
		}
	}
}
