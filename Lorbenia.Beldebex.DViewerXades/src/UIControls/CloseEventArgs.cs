using System;

namespace Lorbenia.Beldebex.DViewer.UIControls
{
	/// <summary>
	/// Parametry události zavření záložky
	/// </summary>
	public class CloseEventArgs : EventArgs
	{
		/// <summary>
		/// Parametry události zavření záložky
		/// </summary>
		/// <param name="nTabIndex">Index zavřené záložky</param>
		public CloseEventArgs(Int32 nTabIndex)
		{
			// The field defaults to -1, but the constructor always overwrites it, so TabIndex
			// holds whatever index the raiser passed.
			this.nTabIndex = nTabIndex;
		}


		/// <summary>
		/// Index zavřené záložky
		/// </summary>
		private Int32 nTabIndex = -1;
		public Int32 TabIndex
		{
			get { return this.nTabIndex; }
			set { this.nTabIndex = value; }
		}
	}
}
