/*
 * Builds and reads a set of key/value filters that travel as an ampersand-separated string with
 * URI escaping. Create fills a dictionary from an application's value, the store name and location
 * of a store-based auth mode, and a certificate's thumbprint, display name and expiry date.
 * ToString encodes that dictionary and Parse decodes it back. The Match methods and GetExpiry,
 * SubjectName and GetReference then read the entries. Auth modes are told apart only by their
 * runtime type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Text;

internal sealed partial class QueryString
{
    /// <summary>
    /// Filter entries, using the key constants below. Instances are only created through Create or
    /// Parse.
    /// </summary>
    private Dictionary<string, string> elements;

    protected QueryString(Dictionary<string, string> elements)
    {
        this.elements = elements;
    }

    #region Parámetros al .exe

    internal abstract class AuthMode
    {
        protected AuthMode()
        {
        }
    }

    internal sealed class TokenAuth : AuthMode
    {
        public TokenAuth()
            : base()
        {
        }
    }

    internal sealed class AnonymousAuth : AuthMode
    {
        public AnonymousAuth()
            : base()
        {
        }
    }

    internal sealed partial class StoreAuth : AuthMode
    {
        private X509Store store;

        public StoreAuth(X509Store store)
            : base()
        {
            this.store = store;
        }
    }

    #endregion

    #region Constantes con los nombres de atributo

    private static readonly string keyApplicationId = "APPLICATION_ID";
    private static readonly string keyStoreName = "STORE_NAME";
    private static readonly string keyStoreLocation = "STORE_LOCATION";
    private static readonly string keyThumbPrint = "CERTIFICATE_THUMBPRINT";
    private static readonly string keySubjectName = "CERTIFICATE_SUBJECT_NAME";
    /// <summary>
    /// Create never writes this key, so only a parsed string can supply a value for GetReference.
    /// </summary>
    private static readonly string keyReference = StringResources.Get(1824208340);
    private static readonly string keyNotAfter = "CERTIFICATE_NOT_AFTER";

    #endregion

    /// <summary>
    /// Crea la estructura necesaria que va a ser utilizada por el visor
    /// para comprobar si se respetan los filtros introducidos.
    /// </summary>
    /// <param name="idApp">Identificador de la aplicación</param>
    /// <param name="vc">Modo de acceso del visor que se va a abrir y que contiene los filtros</param>
    /// <returns>Devuelve los filtros en un objeto QueryString</returns>
    public static QueryString Create(LocalizedString idApp, AuthMode vc, X509Certificate2 cert, string subjectName)
    {
        // Each key is written at most once, because FromData uses Add and each source contributes
        // different keys. Null values leave their key out.
        Dictionary<string, string> d = new Dictionary<string, string>();

        // DViewer
        if (idApp != null)
            FromData(d, idApp);

        // Implementación del visual
        if (vc is TokenAuth)
            FromData(d, (TokenAuth)vc);
        else if (vc is AnonymousAuth)
            FromData(d, (AnonymousAuth)vc);
        else if (vc is StoreAuth)
            FromData(d, (StoreAuth)vc);
        else if (idApp != null)
            throw new ArgumentException("Componente visual desconocido: " + vc.GetType().FullName);

        // Certificado
        if (cert != null)
            FromData(d, cert, subjectName);

        // A TokenAuth mode throws NotSupportedException. An unrecognised mode throws only when
        // idApp is non-null; with a null idApp it is ignored. A null vc together with a non-null
        // idApp fails at vc.GetType().
        return new QueryString(d);
    }

    /// <summary>
    /// Crea la estructura de filtros a partir de la cadena codificada.
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static QueryString Parse(string s)
    {
        try
        {
            // Null, empty or whitespace input returns null, the same result as malformed input.
            if (string.IsNullOrWhiteSpace(s))
            {
                return null;
            }

            Dictionary<string, string> d = new Dictionary<string, string>();

            if (s == null)
            {
                s = string.Empty;
            }

            foreach (string p in s.Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!string.IsNullOrEmpty(p))
                {
                    // Splitting on "=" with empty parts removed needs exactly two parts. "a="
                    // yields one part and "a=b=c" yields three, so both make the whole parse fail.
                    // An escaped "=" arrives as %3D and does not split.
                    string[] pair = p.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);

                    if (pair.Length != 2)
                    {
                        throw new ArgumentException("Cadena encapsulada no válida.");
                    }

                    // Keys and values are unescaped only after the split, which mirrors the
                    // escaping done in ToString.
                    string k = Uri.UnescapeDataString(pair[0]);
                    string v = Uri.UnescapeDataString(pair[1]);

                    // A repeated key makes Add throw, so the whole string is rejected.
                    d.Add(k, v);
                }
            }

            return new QueryString(d);
        }
        catch (Exception)
        {
            // Every failure inside the parse yields null instead of an exception.
            return null;
        }
    }

    /// <summary>
    /// Crea una cadena codificada a partir de la estructura de filtros, para ser usada 
    /// como parámetro en la llamada al .exe del visor
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        try
        {
            StringBuilder sb = new StringBuilder();

            // Pairs are written in the order the dictionary enumerates them. Parse does not depend
            // on that order.
            foreach (KeyValuePair<string, string> filter in elements)
            {
                if (sb.Length != 0)
                {
                    sb.Append('&');
                }
                sb.Append(Uri.EscapeDataString(filter.Key));
                sb.Append('=');
                sb.Append(Uri.EscapeDataString(filter.Value));
            }

            return sb.ToString();
        }
        catch (Exception)
        {
            return null;
        }
    }

    #region Nuevos métodos

    public string SubjectName()
    {
        try
        {
            if (elements.ContainsKey(keySubjectName))
                return elements[keySubjectName];
            else
                return null;
        }
        catch
        {
            return null;
        }
    }

    public string GetReference()
    {
        try
        {
            if (elements.ContainsKey(keyReference))
                return elements[keyReference];
            else
                return null;
        }
        catch
        {
            return null;
        }
    }

    public DateTime GetExpiry()
    {
        try
        {
            // This format must match the one FromData writes, so the expiry is kept only to the
            // day.
            string format = "dd-MM-yyyy";
            // A missing or unparsable date gives DateTime.MaxValue, which is read as no expiry.
            if (elements.ContainsKey(keyNotAfter))
                return DateTime.ParseExact(elements[keyNotAfter], format, CultureInfo.InvariantCulture);
            else
                return DateTime.MaxValue;
        }
        catch
        {
            return DateTime.MaxValue;
        }
    }

    #endregion

    /// <summary>
    /// Comprueba si a partir de los datos introducidos, los datos de la política se cumplen
    /// </summary>
    /// <param name="app"></param>
    /// <returns></returns>
    public bool MatchesUser(LocalizedString app)
    {
        // A null app never matches.
        return app != null && ContainsApp(app);
    }

    /// <summary>
    /// Comprueba si a partir de los datos introducidos, los datos de la política se cumplen
    /// </summary>
    /// <param name="vc"></param>
    /// <returns></returns>
    public bool MatchesAuth(AuthMode vc)
    {
        // An anonymous mode always matches and a store mode compares its store entries. A token
        // mode throws NotSupportedException, and a null or unknown mode returns false.
        if (vc is TokenAuth)
            return Filter((TokenAuth)vc);
        else if (vc is AnonymousAuth)
            return Filter((AnonymousAuth)vc);
        else if (vc is StoreAuth)
            return Filter((StoreAuth)vc);
        else
            return false;
    }

    /// <summary>
    /// Comprueba si a partir de los datos introducidos, los datos de la política se cumplen
    /// </summary>
    /// <param name="cert"></param>
    /// <returns></returns>
    public bool MatchesCertificate(X509Certificate2 cert)
    {
        // A null certificate never matches.
        return cert != null && ContainsCertificate(cert);
    }

    #region Métodos auxiliares

    /*
        Este método el cual rellena la estructura de filtros con los datos de la aplicación.
    */

    private static void FromData(Dictionary<string, string> d, string key, string value)
    {
        // Null values are skipped, so the key is simply absent rather than present with an empty
        // value.
        if (value != null)
            d.Add(key, value);
    }

    private static void FromData(Dictionary<string, string> d, LocalizedString app)
    {
        FromData(d, keyApplicationId, app.GetValue());
    }

    private bool ContainsApp(LocalizedString app)
    {
        // The comparisons are ordinal and case-sensitive against the stored application value.
        foreach (KeyValuePair<string, string> pair in elements)
            if (keyApplicationId.Equals(pair.Key) && pair.Value.Equals(app.GetValue()))
                return true;

        return false;
    }

    private static void FromData(Dictionary<string, string> d, TokenAuth token)
    {
        throw new NotSupportedException();
    }

    private bool Filter(TokenAuth token)
    {
        throw new NotSupportedException();
    }

    private static void FromData(Dictionary<string, string> d, AnonymousAuth anonymous)
    {
    }

    private bool Filter(AnonymousAuth anonymous)
    {
        // Anonymous access matches any filter set, whatever entries it holds.
        return true;
    }

    private static void FromData(Dictionary<string, string> d, StoreAuth auth)
    {
        X509Store store = auth.GetStore();

        // A null store adds no entries, so a later Filter for a store mode against this set
        // returns false.
        if (store == null)
            return;

        FromData(d, keyStoreName, store.Name);
        FromData(d, keyStoreLocation, store.Location.ToString());
    }

    /// <summary>
    /// A filter that carries no store entries does not match.
    /// </summary>
    private bool Filter(StoreAuth auth)
    {
        X509Store store = auth.GetStore();

        if (store == null)
            return false;

        string name = store.Name;
        string location = store.Location.ToString();

        // The name and location must both be present and must match exactly. The location is
        // compared as the enum's name, such as "CurrentUser".
        if (!elements.ContainsKey(keyStoreName) || !name.Equals(elements[keyStoreName]))
            return false;

        if (!elements.ContainsKey(keyStoreLocation) || !location.Equals(elements[keyStoreLocation]))
            return false;

        return true;
    }

    private static void FromData(Dictionary<string, string> d, X509Certificate2 cert, string subjectName)
    {
        // Any exception is swallowed, and entries added before the failure stay in the dictionary.
        // If the subject cannot be read, only the thumbprint remains.
        try
        {
            FromData(d, keyThumbPrint, cert.Thumbprint);
            string ccn = GetNameCommonStructure(cert.SubjectName);
            if (!string.IsNullOrWhiteSpace(subjectName))
            {
                // For example, a display name "Demo" with the subjectName "Card" is stored as
                // "Demo (Card)".
                ccn = string.Format("{0} ({1})", ccn, subjectName);
            }
            FromData(d, keySubjectName, ccn);
            FromData(d, keyNotAfter, cert.NotAfter.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture));
        }
        catch (Exception)
        {
            // Silenciar
        }
    }

    private static string GetNameCommonStructure(X500DistinguishedName x509)
    {
        string s = string.Empty;

        // Format(true) puts one distinguished-name component on each line, and each line is split
        // at its first "=" and any further ones.
        foreach (string v in x509.Format(true).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] z = v.Split('=');

            // Si se encuentra el CN, este prevalece del resto.
            if (z[0].Trim() == "CN")
            {
                // A CN line always sets the result, so a later CN replaces both an earlier CN and
                // an E value.
                s = z[1].Trim(new char[] { '"' });
            }

            // An E value is taken only while no CN has been seen. With the lines E=x then CN=y the
            // result is y, and with CN=y then E=x it is also y.
            if (s == string.Empty)
            {
                if (z[0].Trim() == "E")
                {
                    s = z[1].Trim(new char[] { '"' });
                }
            }
        }

        // The result is empty when the name has neither a CN nor an E component.
        return s;
    }

    private bool ContainsCertificate(X509Certificate2 cert)
    {
        string ss;

        try
        {
            // A certificate whose thumbprint cannot be read never matches.
            ss = cert.Thumbprint;
        }
        catch (Exception)
        {
            return false;
        }

        // The thumbprint is compared ordinally, so its letter case must match the stored text
        // exactly.
        foreach (KeyValuePair<string, string> pair in elements)
            if (keyThumbPrint.Equals(pair.Key) && pair.Value.Equals(ss))
                return true;

        return false;
    }

    #endregion
}
