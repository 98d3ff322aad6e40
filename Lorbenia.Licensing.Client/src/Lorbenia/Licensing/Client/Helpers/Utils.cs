using System;
using System.Reflection;
using System.Windows;

namespace Lorbenia.Licensing.Client.Helpers
{
	public static class Utils
	{
		/// <summary>
		/// True only if the url opens for reading; any exception, including a bad or null url,
		/// gives false.
		/// </summary>
		public static bool CheckInternetConnection(string url)
		{
			try
			{
				using (var myRequest = new System.Net.WebClient())
				using (myRequest.OpenRead(url))
				{
					return true;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Numeric Extension method for testing if a given number is between a lower
		/// and upper bound. Exclusive comparisons are used by default but you can
		/// optionally choose to include both bounds
		/// </summary>
		/// <param name="num">Number to compare</param>
		/// <param name="lower">The lower bound</param>
		/// <param name="upper">The upper bound</param>
		/// <param name="inclusive">if true, the bounds themselves are included</param>
		public static bool Between(this int? num, int lower, int upper, bool inclusive = false)
		{
			// Comparisons with a null num are false, so null is never between; 5.Between(1, 5) is
			// false, true only with inclusive.
			return inclusive
				? lower <= num && num <= upper
				: lower < num && num < upper;
		}

		/// <summary>
		/// Numeric Extension method for testing if a given number is between a lower
		/// and upper bound. Exclusive comparisons are used by default but you can
		/// optionally choose to include both bounds
		/// </summary>
		/// <param name="num">Number to compare</param>
		/// <param name="lower">The lower bound</param>
		/// <param name="upper">The upper bound</param>
		/// <param name="inclusive">if true, the bounds themselves are included</param>
		public static bool Between(this int num, int lower, int upper, bool inclusive = false)
		{
			return inclusive
				? lower <= num && num <= upper
				: lower < num && num < upper;
		}

		/// <summary>
		/// Metóda vráti cestu k adresáru aplikácie v %APPDATA%
		/// </summary>
		/// <returns> Cesta k adresáru aplikácie v %APPDATA% </returns>
		public static string GetUserAppDataPath()
		{
			// Nacitame nastavenia aplikacie z AssemblyInfo.cs
			var assembly = Assembly.GetEntryAssembly() == null
							  ? Assembly.GetExecutingAssembly()
							  : Assembly.GetEntryAssembly();

			var companyAttributeType = typeof(AssemblyCompanyAttribute);
			var productAttributeType = typeof(AssemblyProductAttribute);

			var companyAttributeArray = assembly.GetCustomAttributes(companyAttributeType, false);
			var productAttributeArray = assembly.GetCustomAttributes(productAttributeType, false);

			// Throws if the assembly has no company or product attribute.
			var companyAttribute = (AssemblyCompanyAttribute)companyAttributeArray[0];
			var productAttribute = (AssemblyProductAttribute)productAttributeArray[0];

			// Zostavime cestu k adresaru aplikacie v %APPDATA%
			var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
						 + "\\" + companyAttribute.Company
						 + "\\" + productAttribute.Product
						 + "\\" + assembly.GetName().Version;

			return appDataPath;
		}
	}
}
