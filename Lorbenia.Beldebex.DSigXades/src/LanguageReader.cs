/*
 * Loads UI strings for one language from an embedded XML resource into a key-to-text table and
 * serves them by key. The static constructor loads English, and SetLanguage later swaps the table,
 * updating CurrentLanguage only when loading succeeds. ParseLanguage maps a language name to the
 * enum without regard to case and falls back to English.
 */
using System;
using Lorbenia.Beldebex.DSigXades.Utils;

using System.Xml;

using System.Collections;

using System.Reflection;
using System.Linq;

namespace Lorbenia.Beldebex.DSigXades
{
	internal static class LanguageReader
	{
		private static readonly ILogger LOG = LoggerFactory.GetLogger(typeof(LanguageReader).FullName);
		private static Hashtable ht = null;
		/// <summary>
		/// Starts as SK, but the static constructor replaces it with EN once the English resource
		/// loads.
		/// </summary>
		private static SupportedLanguages currentLanguage = SupportedLanguages.SK;
		public static readonly SupportedLanguages DefaultLanguage = SupportedLanguages.EN;

		internal static SupportedLanguages CurrentLanguage
		{
			get { return currentLanguage; }
		}

		public enum SupportedLanguages
		{
			SK, EN
		}

		/// <summary>
		/// E.g. "sk" gives SK and true, while "de" or a blank string gives EN and false.
		/// </summary>
		public static bool ParseLanguage(string language, out SupportedLanguages parsedLanguage)
		{
			if (string.IsNullOrWhiteSpace(language))
			{
				parsedLanguage = DefaultLanguage;
				return false;
			}

			foreach (SupportedLanguages lang in Enum.GetValues(typeof(SupportedLanguages)))
			{
				if (language.ToUpper() == lang.ToString().ToUpper())
				{
					parsedLanguage = lang;
					return true;
				}
			}

			parsedLanguage = DefaultLanguage;
			return false;
		}

		public static string GetString(string key)
		{
			// Returns null for an unknown key, or for every key after a failed load.
			return (string)ht[key];
		}

		static LanguageReader()
		{
			SetLanguage(null);
		}

		public static void SetLanguage(SupportedLanguages? lang)
		{
			// The table is replaced before loading, so a failed load leaves it empty or partly
			// filled while CurrentLanguage keeps its old value.
			ht = new Hashtable();
			if (!lang.HasValue) lang = SupportedLanguages.EN;
			try
			{
				var asm = Assembly.GetExecutingAssembly();
				// Exactly one resource name must end with the language suffix, e.g.
				// ".language_en.xml". If none or several match, Single throws, and the catch below
				// logs it.
				var manifestResourceName = asm.GetManifestResourceNames().Single(p => p.EndsWith(".language_" + lang.ToString().ToLower() + ".xml"));
				if (string.IsNullOrWhiteSpace(manifestResourceName)) throw new Exception("Unable to retrieve language resource.");

				var stream = asm.GetManifestResourceStream(manifestResourceName);
				XmlTextReader reader = new XmlTextReader(stream);
				while (reader.Read())
				{
					// Reads only add elements that have exactly two attributes, taking their key
					// and value. A repeated key makes Add throw.
					if (reader.NodeType == XmlNodeType.Element && reader.AttributeCount == 2 && reader.Name == "add")
					{
						var value = reader.GetAttribute("value"); var key = reader.GetAttribute("key");
						ht.Add(key, value);
					}
				}
				reader.Close();
				currentLanguage = lang.Value;
			}
			catch (Exception e)
			{
				// Errors are logged rather than thrown, so a caller cannot tell from the call
				// itself whether the language changed.
				LOG.Error("SetLanguage: Unexpected exception.", e);
			}
		}
	}
}
