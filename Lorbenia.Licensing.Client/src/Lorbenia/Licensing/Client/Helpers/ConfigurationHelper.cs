using System;
using System.IO;
using Lorbenia.Commons.UI;

namespace Lorbenia.Licensing.Client.Helpers
{
	public static class ConfigurationHelper
	{
		public const string UserNotifyDaysConfig = "NotifyDays.ini";

		internal static Themes DefaultTheme = Themes.Titanium;

		// tema okien licencneho klienta, nastavuje ju DotNetLicenseBoxWPF.SetTheme
		internal static Themes _theme = DefaultTheme;

		public static Themes Theme { get { return _theme; } }

		/// <summary>
		/// Metoda ulozi pocet dni pouzitia aplikacie
		/// </summary>
		/// <param name="path"> Cesta k adresaru s ulozenym licencnym suborom </param>
		/// <param name="days"> Pocet dni pouzitia aplikacie </param>
		/// <returns> void </returns>
		public static void SaveNotifyDaysIniFile(string path, int days)
		{
			// Any IO failure is swallowed, so callers cannot tell the value was not saved.
			try
			{
				// Ak neexistuje adresar na ukladanie licencneho suboru, tak ho vytvorime
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);

				// Zapiseme do suboru pocet dni pouzitia
				File.WriteAllText(Path.Combine(path, UserNotifyDaysConfig), days.ToString());
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Metoda načíta uložený počet dní pouzitia aplikacie
		/// </summary>
		/// <param name="path"> Cesta k adresaru s ulozenym subborom s poctom dni pouzitia </param>
		/// <returns> Pocet dni pouzitia alebo hodnotu NULL</returns>
		public static int? LoadLastNotifyDays(string path)
		{
			// Stays null when the file is missing, empty, non-numeric or outside Int16 range (e.g.
			// "40000"); such failures end in the catch.
			int? notifyDays = null;

			try
			{
				// One null slot makes a missing file fail the IsNullOrEmpty check; an existing
				// empty file gives a zero-length array, which throws and is caught.
				var lines = new string[1];

				// Skontroluje, ci existuje subor s poctom dni pouzitia
				var fileName = Path.Combine(path, UserNotifyDaysConfig);

				if (File.Exists(fileName))
					lines = File.ReadAllLines(fileName);

				// Nacitame hodnotu a prevedieme ju na typ int
				if (!String.IsNullOrEmpty(lines[0]))
					notifyDays = (int?)Convert.ToInt16(lines[0]);
			}
			catch (Exception)
			{
			}
			return notifyDays;
		}
	}
}
