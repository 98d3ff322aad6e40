using System;
using System.Text.RegularExpressions;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm
{
    /// <summary>
    /// Názov a verzia formulára z jeho URI (namespace), ktoré končí ".../{názov}/{verzia}",
    /// napr. "http://schemas.example/form/Ziadost/1.2" dá "Ziadost" a "1.2".
    /// </summary>
    public static class FileNameFromUri
    {
        public static bool IsOk(string uri)
        {
            return ExtractFormName(uri, out _, out _);
        }

        public static bool ExtractFormName(string uri, out string name, out string version)
        {
            name = null;
            version = null;
            if (!Uri.IsWellFormedUriString(uri, UriKind.Absolute))
            {
                return false;
            }
            // Trailing slashes are dropped first, so ".../Ziadost/1.2/" gives the same result as
            // ".../Ziadost/1.2".
            string[] parts = uri.TrimEnd('/').Split('/');
            if (parts.Length < 5 || !Regex.IsMatch(parts[parts.Length - 1], @"^\d+(\.\d+)*$"))
            {
                return false;
            }
            name = parts[parts.Length - 2];
            version = parts[parts.Length - 1];
            // An empty name, as in ".../form//1.2", fails here, but name and version are still
            // set.
            return name.Length > 0;
        }
    }
}
