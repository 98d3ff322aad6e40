using System;
using System.IO;
using Lorbenia.Beldebex.DViewerCore;

internal static partial class AppSettings
{
	/// <summary>
	/// The viewer's folders as AppSettings reads them: the shipped configuration (Config.xml, certificateFilters.xml)
	/// lies in the viewer's common folder, which DViewerCore's AppEnviroment names only as VisualizationsPath.
	/// </summary>
	private static class AppEnviroment
	{
		public static string ConfigPath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia", "DViewer"); }
		}

		public static string UserConfigPath
		{
			get { return Lorbenia.Beldebex.DViewerCore.AppEnviroment.UserConfigPath; }
		}

		public static string VisualizationsPath
		{
			get { return Lorbenia.Beldebex.DViewerCore.AppEnviroment.VisualizationsPath; }
		}
	}

	private sealed partial class VisualUpdateEntry
	{
		/// <summary>
		/// The predicate Load keeps one update per URL with: true for an update with this entry's URL.
		/// </summary>
		internal bool HasSameUrl(VisualUpdate other)
		{
			return other.Url == update.Url;
		}
	}
}
