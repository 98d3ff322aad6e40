/*
 * Holds one visualization update's Url and Version; ToString returns only the Url.
 */
namespace Lorbenia.Beldebex.DViewerXades.Utils
{
	public class VisualUpdate
	{
		public string Url = "";
		public string Version = "";

		#region prypsání officialních metod
		public override string ToString()
		{
			return Url;
		}
		#endregion
	}
}
