/*
 * Converts bytes, or text as UTF-8, to the URL-safe Base64 form and back. Encoding takes the
 * standard Base64 string, drops the '=' padding and swaps '/' for '_' and '+' for '-'. Decoding
 * swaps them back, restores the padding from the length and passes the result to
 * Convert.FromBase64String. The text overloads only wrap the byte overloads.
 */
using System;
using System.Text;

/// <summary>
/// Encoder/decoder vyuzivajuci URL-tokenov princip
/// </summary>
internal static class Base64Url
    {
    /// <summary>
    /// Vykona enkodovanie binarnych dat
    /// </summary>
    /// <param name="p_input">vstup</param>
    /// <returns>zakodovany vystup</returns>
    public static string EncodeBase64Url(byte[] p_input)
    {
        if (p_input == null)
        {
            throw new ArgumentNullException("p_input");
        }
        // For example, two bytes give four characters ending in '=', and only the first three are
        // kept.
        string l_result = Convert.ToBase64String(p_input);
        char l_chr, l_enc;
        StringBuilder l_sb = new StringBuilder(l_result.Length);
        foreach (char c_chr in l_result)
        {
            l_chr = c_chr;
            if (l_chr == '=')
            {
                continue;
            }
            l_enc = l_chr;
            if (l_chr == '/')
            {
                l_enc = '_';
            }
            else if (l_chr == '+')
            {
                l_enc = '-';
            }
            l_sb.Append(l_enc);
        }
        return l_sb.ToString();
    }

    /// <summary>
    /// Vykona enkodovanie textovych dat
    /// </summary>
    /// <param name="p_input">vstup</param>
    /// <returns>zakodovany vystup</returns>
    public static string EncodeBase64Url(string p_input)
    {
        // The null check in the byte overload is never reached for a null string, because
        // Encoding.UTF8.GetBytes throws ArgumentNullException first.
        return EncodeBase64Url(Encoding.UTF8.GetBytes(p_input));
    }

    /// <summary>
    /// Vykona dekodovanie enkodovanych dat
    /// </summary>
    /// <param name="p_input">vstup</param>
    /// <returns>dekodovany vystup</returns>
    public static byte[] DecodeBase64Url(string p_input)
    {
        if (p_input == null)
        {
            throw new ArgumentNullException("p_input");
        }
        // The extra capacity leaves room for up to three padding characters.
        StringBuilder l_sb = new StringBuilder(p_input.Length + 3);
        int i;
        char l_chr, l_dec;
        foreach (char c_chr in p_input)
        {
            l_chr = c_chr;
            l_dec = l_chr;
            if (l_chr == '_')
            {
                l_dec = '/';
            }
            else if (l_chr == '-')
            {
                l_dec = '+';
            }
            l_sb.Append(l_dec);
        }
        // The remainder tells how many '=' are missing: a length of 6 leaves 2, so '==' brings it
        // to 8. A remainder of 1 gets '===', which FromBase64String rejects with FormatException,
        // as it does any character outside the alphabet.
        i = l_sb.Length % 4;
        switch (i)
        {
            case 1:
                l_sb.Append("===");
                break;
            case 2:
                l_sb.Append("==");
                break;
            case 3:
                l_sb.Append('=');
                break;
        }
        return Convert.FromBase64String(l_sb.ToString());
    }

    /// <summary>
    /// Vykona dekodovanie enkodovanych dat do textu
    /// </summary>
    /// <param name="p_input">vstup</param>
    /// <returns>dekodovany vystup</returns>
    public static string DecodeBase64UrlText(string p_input)
    {
        return Encoding.UTF8.GetString(DecodeBase64Url(p_input));
    }
}
