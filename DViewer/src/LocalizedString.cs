/*
 * Stores an identifying value, a default flag and a table of translations, and resolves which
 * translation to show for the current language. GetName, ToString and GetLocalized all return that
 * same resolved text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

internal abstract class LocalizedString
{
    private string nombre;
    private bool appdespachar;
    /// <summary>
    /// Translations keyed by the upper-cased key passed to AddTranslation; a null key is stored as
    /// the empty key.
    /// </summary>
    private Dictionary<string, string> servicios = new Dictionary<string, string>();

    protected LocalizedString()
    {
    }

    public string GetValue()
    {
        return nombre;
    }

    public void SetValue(string value)
    {
        nombre = value;
    }

    public bool IsDefault()
    {
        return appdespachar;
    }

    /// <summary>
    /// The certificate picker's names: a provider that is not active is hidden; its name is the localized one.
    /// </summary>
    public bool IsHidden()
    {
        // The result is the inverse of the flag set through SetDefault.
        return !IsDefault();
    }

    public string GetName()
    {
        return GetLocalized();
    }

    public void SetDefault(bool value)
    {
        appdespachar = value;
    }

    public Dictionary<string, string> GetTranslations()
    {
        return servicios;
    }

    public void AddTranslation(string key, string value)
    {
        if (key == null)
            key = string.Empty;

        // The first value for a key wins. Adding "es" and then "ES" keeps the first value and
        // ignores the second.
        if (!servicios.ContainsKey(key.ToUpper()))
            servicios.Add(key.ToUpper(), value);
    }

    /// <summary>
    /// Obtiene el valor correspondiente al idioma actual
    /// </summary>
    /// <returns></returns>
    public string GetLocalized()
    {
      // The order of fallback is a fixed resource string when there are no translations, then the
      // current language's string form, then the empty key, then whatever value the dictionary
      // enumerates first.
      if(servicios.Count == 0)
        return StringResources.Get(1824208523);
        
        if (servicios.ContainsKey(Localization.GetCurrentLanguage().ToString()))  
           return servicios[Localization.GetCurrentLanguage().ToString()];

        if (servicios.ContainsKey(string.Empty))  
           return servicios[string.Empty];  

        return servicios.Values.First();            
    }

    public override string ToString()
    {
        return GetLocalized();           
    }
}
