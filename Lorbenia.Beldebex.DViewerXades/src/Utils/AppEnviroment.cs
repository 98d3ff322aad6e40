using System;
using System.IO;

namespace Lorbenia.Beldebex.DViewerXades.Utils
{
	internal static class AppEnviroment
	{
		#region VisualizationsPath

		/// <summary>
		/// Meto vráí úpravovanou cetsu zadanou pomocí prommené Path.
		/// </summary>
		public static string VisualizationsPath
		{
			// Resolves under the all-users application data folder, so every user shares one
			// folder for config.xml and templates.
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Lorbenia\DViewer"); }
		}

		#endregion


		#region MakeEnvironment

		/// <summary>
		/// Vytvoří prostředí, které je k provozu vizualizací nutné.
		/// </summary>
		public static void MakeEnviroment() 
		{ 
			// CreateDirectory also creates missing parent folders. This must run before Config
			// loads config.xml from this folder.
			if(!Directory.Exists(VisualizationsPath))
			{ 
				Directory.CreateDirectory(VisualizationsPath);
			}
		}

		#endregion
	}
}
