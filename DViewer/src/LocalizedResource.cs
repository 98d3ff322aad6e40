/*
 * Holds a localized value with rule entries, a name list, an active flag and two translation
 * tables keyed by upper-cased language code. Each table starts with an empty key mapped to a
 * localized default text.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class LocalizedResource : LocalizedString
{
	private bool isActive;

	private List<ProviderRule> entries = new List<ProviderRule>();

	private List<string> names = new List<string>();

	private Dictionary<string, string> translations = new Dictionary<string, string>();

	private Dictionary<string, string> fallbackTranslations = new Dictionary<string, string>();

	public LocalizedResource(string value, bool isDefault)
	{
		SetValue(value);
		SetDefault(isDefault);
		// This seeded empty key is the fallback SelectTranslation uses when the current language
		// has no entry.
		GetTranslations2().Add(string.Empty, Localization.GetString(StringResources.iq(1824208677)));
		GetFallbackTranslations().Add(string.Empty, Localization.GetString(StringResources.iq(1824208630)));
	}

	internal List<ProviderRule> GetEntries()
	{
		return entries;
	}

	internal void SetEntries(List<ProviderRule> value)
	{
		entries = value;
	}

	public List<string> GetNames()
	{
		return names;
	}

	public void SetEntries(List<string> value)
	{
		names = value;
	}

	internal void AddTranslation2(string language, string text)
	{
		if (language == null)
		{
			language = string.Empty;
		}
		// The first text per language wins; later ones and null languages, which map to the seeded
		// empty key, are ignored.
		if (!GetTranslations2().ContainsKey(language.ToUpper()))
		{
			GetTranslations2().Add(language.ToUpper(), text);
		}
	}

	public string GetTranslation()
	{
		return SelectTranslation(GetTranslations2());
	}

	internal void AddFallbackTranslation(string language, string text)
	{
		if (language == null)
		{
			language = string.Empty;
		}
		if (!GetFallbackTranslations().ContainsKey(language.ToUpper()))
		{
			GetFallbackTranslations().Add(language.ToUpper(), text);
		}
	}

	public string GetFallbackTranslation()
	{
		return SelectTranslation(GetFallbackTranslations());
	}

	/// <summary>
	/// Tries the current language's enum name, then the empty key, then the first value. Keys are
	/// stored upper-cased but looked up with the name as is, so only an upper-case name matches.
	/// Example: with keys "" and "SK", the name SK gives the SK text and any other name gives the
	/// default.
	/// </summary>
	private static string SelectTranslation(Dictionary<string, string> source)
	{
		if (source.Count == 0)
		{
			return StringResources.iq(1824208523);
		}
		string currentLanguage = Localization.GetCurrentLanguage().ToString();
		if (source.ContainsKey(currentLanguage))
		{
			return source[currentLanguage];
		}
		if (source.ContainsKey(string.Empty))
		{
			return source[string.Empty];
		}
		return source.Values.First();
	}

	public bool GetIsActive()
	{
		return isActive;
	}

	public void SetIsActive(bool value)
	{
		isActive = value;
	}

	internal Dictionary<string, string> GetTranslations2()
	{
		return translations;
	}

	internal Dictionary<string, string> GetFallbackTranslations()
	{
		return fallbackTranslations;
	}

	public override string ToString()
	{
		return GetLocalized() + StringResources.iq(1824208570);
	}
}
