using System;

namespace Lorbenia.Beldebex.DViewerXades.Utils
{
	/// <summary>
	/// Kontextová značka uložená pro každou stránku
	/// </summary>
	public class PageTag
	{
		/// <summary>
		/// Both values are set together, so the caller decides emptiness explicitly. IsEmpty is
		/// never derived from Text.
		/// </summary>
		public PageTag(string text, bool isEmpty)
		{
			Text = text;
			IsEmpty = isEmpty;
		}


		/// <summary>
		/// Obsah kontextové značky
		/// </summary>
		private String text = "";
		public String Text
		{
			get { return text; }
			set { text = value; }
		}


		/// <summary>
		/// Příznak prázdného obsahu kontextové značky
		/// </summary>
		private Boolean isEmpty = true;
		public Boolean IsEmpty
		{
			get { return isEmpty; }
			set { isEmpty = value; }
		}
	}
}
