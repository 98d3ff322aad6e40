using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using static Lorbenia.Beldebex.DSigner.CorePkcs11;

/// <summary>
/// Parametre podpisu su mechanizmus alternativneho vyjadrenia vlastnosti Security Provideru. Ich textova reprezentacia bude vzdy zodpovedat
/// specifickej konfiguracii providera, aby sa zoslo k specificky konkretnemu Security Provideru. Nejedna sa vsak o jednoznacnu
/// identifikaciu.
/// </summary>
internal sealed class SigningParameters
{
    /// <summary>
    /// Kluc pre identifikator Security Providera
    /// </summary>
    private static readonly string KEY_KEYPROVIDER_ID = StringDecoder.DecodeString(-467469008);
    /// <summary>
    /// Kluc pre Slot Description (resp. Slot User Friendly Name)
    /// </summary>
    private static readonly string KEY_P11SLOT_DESCRIPTION = StringDecoder.DecodeString(-467469019);
    /// <summary>
    /// Kluc pre Token Serial Number
    /// </summary>
    private static readonly string KEY_P11TOKEN_SERIALNUMBER = StringDecoder.DecodeString(-467469033);
    /// <summary>
    /// Kluc pre Token Label
    /// </summary>
    private static readonly string KEY_P11TOKEN_LABEL = StringDecoder.DecodeString(-467469045);
    /// <summary>
    /// Kluc pre meno certifikatoveho storu
    /// </summary>
    private static readonly string KEY_MSCAPI_STORENAME = StringDecoder.DecodeString(-467468932);
    /// <summary>
    /// Kluc pre lokaciu certifikatoveho storu
    /// </summary>
    private static readonly string KEY_MSCAPI_STORELOCATION = StringDecoder.DecodeString(-467468946);
    /// <summary>
    /// Kluc pre certifikat - thumbprint
    /// </summary>
    private static readonly string KEY_SUBJECTCERT_THUMBPRINT = StringDecoder.DecodeString(-467468957);
    /// <summary>
    /// Kluc pre certifikat - subject name
    /// </summary>
    private static readonly string KEY_SUBJECTCERT_SUBJECTNAME = StringDecoder.DecodeString(-467468974);
    /// <summary>
    /// Kluc pre certifikat - friendly name
    /// </summary>
    private static readonly string KEY_SUBJECTCERT_FRIENDLYNAME = StringDecoder.DecodeString(-467468612);
    /// <summary>
    /// Kluc pre certifikat - platnost do
    /// </summary>
    private static readonly string KEY_SUBJECTCERT_NOTAFTER = StringDecoder.DecodeString(-467468635);


    /// <summary>
    /// Hodnoty parametrov
    /// </summary>
    private Dictionary<string, string> _values;
    /// <summary>
    /// Konstruktor z hodnot providera
    /// </summary>
    /// <param name="p_values">hodnoty providera</param>
    protected SigningParameters(Dictionary<string, string> p_values)
    {
        // The dictionary is kept as passed, not copied, so later changes by the caller show
        // through in every query and comparison.
        _values = p_values;
    }

    #region konstruktory

    /// <summary>
    /// Vytvorenie parametrov na zaklade SecurityProvidera, selektora a certifikatu
    /// </summary>
    /// <param name="p_provider">security provider</param>
    /// <param name="p_token">selektor kontextu security providera</param>
    /// <param name="p_certificate">certifikat</param>
    /// <param name="p_tspId">identifikator pridavany k friendly name</param>
    /// <returns>parametre podpisu</returns>
    public static SigningParameters Create(ProviderBase p_provider, SelectorBase p_token, X509Certificate2 p_certificate, string p_tspId)
    {
        // Entries are added only for the parts that are given; a null provider, selector or
        // certificate simply leaves those keys out.
        Dictionary<string, string> l_values = new Dictionary<string, string>();

        /* security provider */
        if (p_provider != null)
        {
            AddProvider(l_values, p_provider);
        }

        /* selektor */
        if (p_token is SlotSelector)
        {
            AddToken(l_values, p_token as SlotSelector);
        }
        else if (p_token is DefaultSelector)
        {
            AddToken(l_values, p_token as DefaultSelector);
        }
        else if (p_token is StoreSelector)
        {
            AddToken(l_values, p_token as StoreSelector);
        }
        else if (p_provider != null && p_token != null)
        {
            // An unrecognised selector type is rejected only when a provider is given; without a
            // provider it is silently ignored, and a null selector leaves its entries out.
            throw new ArgumentException("Nepodporovany type tokenu " + p_token.GetType().FullName);
        }

        /* certifikat */
        if (p_certificate != null)
        {
            AddSubjectCertificate(l_values, p_certificate, p_tspId);
        }

        /* */
        return new SigningParameters(l_values);
    }

    /// <summary>
    /// Vytvorenie parametrov na zaklade textovej reprezentacie
    /// </summary>
    /// <param name="p_data">textova reprezentacia uz vytvorenych parametrov</param>
    /// <returns>parametre podpisu</returns>
    public static SigningParameters Parse(string p_data)
    {
        try
        {
            // Blank or whitespace input yields null, not an empty parameter set, so callers must
            // test for null.
            if (string.IsNullOrWhiteSpace(p_data))
            {
                return null;
            }

            /* */
            Dictionary<string, string> l_values = new Dictionary<string, string>();

            /* */
            string[] l_pairs;

            /* inicializacia na zaklade vstupnch je data */
            if (p_data == null) 
            {
                p_data = string.Empty;
            }

            /* vytiahneme hodnoty zapisane v textovej reprezentacii a vlozime do hashu */
            foreach (string c_pair in p_data.Split(new string[] {"::"}, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrEmpty(c_pair))	continue;
                // A pair without a value ("key@@" or "key") yields a single element and is stored
                // with an empty value.
                l_pairs                 = c_pair.Split(new string[] {"@@"}, StringSplitOptions.RemoveEmptyEntries);
                string l_key            = Uri.UnescapeDataString(l_pairs[0]);
                string l_value          = string.Empty;

                /* */
                if (l_pairs.Length == 2)
                {
                    l_value = Uri.UnescapeDataString(l_pairs[1]);
                }

                /* */
                l_values.Add(l_key, l_value);
            }

            /* */
            return new SigningParameters(l_values);
        }
        catch
        {
            return null;
        }
    }

    #endregion

    #region zapisovavanie

    /// <summary>
    /// Serializacia parametrov do textovej reprezentacie
    /// </summary>
    /// <returns>textova reprezentacia</returns>
    public override string ToString()
    {
        // Keys and values are escaped and joined with the "@@" and "::" separators that Parse
        // splits on; for example key "a b" with value "x" becomes "a%20b@@x". Pair order follows
        // dictionary enumeration. Any failure returns null.
        try
        {
            /* */
            StringBuilder l_sb = new StringBuilder();
            foreach (KeyValuePair<string, string> c_kvp in _values)
            {
                if (l_sb.Length != 0)
                {
                    l_sb.Append("::");
                }
                l_sb.Append(Uri.EscapeDataString(c_kvp.Key));
                l_sb.Append("@@");
                l_sb.Append(Uri.EscapeDataString(c_kvp.Value));
            }

            /* */
            return l_sb.ToString();
        }
        catch
        {
            return null;
        }
    }
    #endregion

    #region dopyty

    /// <summary>
    /// Vrati common name certifikatu
    /// </summary>
    /// <returns>common name certifikatu</returns>
    public string GetSubjectName()
    {
        // Returns null when no subject name was stored.
        try
        {
            /* */
            if (_values.ContainsKey(KEY_SUBJECTCERT_SUBJECTNAME))
            {
                return _values[KEY_SUBJECTCERT_SUBJECTNAME];
            }
            return null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Vrati friendly name certifikatu
    /// </summary>
    /// <returns>friendly name certifikatu</returns>
    public string GetLabel()
    {
        try
        {
            /* */
            if (_values.ContainsKey(KEY_SUBJECTCERT_FRIENDLYNAME))
            {
                return _values[KEY_SUBJECTCERT_FRIENDLYNAME];
            }
            return null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Vrati datum platnosti certifikatu (=notAfter)
    /// </summary>
    /// <returns>datum platnosti</returns>
    public DateTime GetExpiry()
    {
        try
        {
            /* */
            if (_values.ContainsKey(KEY_SUBJECTCERT_NOTAFTER))
            {
                // Expects exactly the format written by AddSubjectCertificate; a missing or
                // unparsable value gives DateTime.MaxValue, which reads as never expiring.
                return DateTime.ParseExact(_values[KEY_SUBJECTCERT_NOTAFTER], "yyyy-MM-dd HH:mm:ss",
                    System.Globalization.CultureInfo.InvariantCulture);
            }
            return DateTime.MaxValue;
        }
        catch
        {
            return DateTime.MaxValue;
        }
    }
    /// <summary>
    /// Certifikat, CKA_ID a mechanizmy najdene u providera, ktoreho parametre uvadzaju
    /// </summary>
    private byte[] _certBytes, _ckaBytes;
    private List<string> _mechanisms;
    private bool _resolved;

    public byte[] GetCertBytes()
    {
        Resolve();
        return _certBytes;
    }

    public byte[] GetSelectedCkaBytes()
    {
        Resolve();
        return _ckaBytes;
    }

    public List<string> GetSelectedSessionMechanisms()
    {
        Resolve();
        return _mechanisms;
    }

    /// <summary>
    /// Looks the certificate up by its thumbprint where the parameters say it is: the Windows store
    /// they name, the matching token of the PKCS#11 provider, or the key stores of the PKCS#12
    /// provider. Nothing found leaves the values null.
    /// </summary>
    private void Resolve()
    {
        if (_resolved) return;
        _resolved = true;
        string l_thumbprint;
        if (!_values.TryGetValue(KEY_SUBJECTCERT_THUMBPRINT, out l_thumbprint)) return;
        string l_storeName, l_storeLocation;
        if (_values.TryGetValue(KEY_MSCAPI_STORENAME, out l_storeName) && _values.TryGetValue(KEY_MSCAPI_STORELOCATION, out l_storeLocation))
        {
            X509Store l_store = new X509Store(l_storeName, (StoreLocation)Enum.Parse(typeof(StoreLocation), l_storeLocation));
            l_store.Open(OpenFlags.ReadOnly);
            foreach (X509Certificate2 c_cert in l_store.Certificates.Find(X509FindType.FindByThumbprint, l_thumbprint, false))
            {
                _certBytes = c_cert.RawData;
                _mechanisms = new List<string>();
                if (c_cert.GetRSAPublicKey() != null) _mechanisms.Add(Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.RSA.ToString());
                if (c_cert.GetRSAPublicKey() is System.Security.Cryptography.RSACng) _mechanisms.Add(Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.RSAandMGF1.ToString());
                if (c_cert.GetDSAPublicKey() != null) _mechanisms.Add(Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.DSA.ToString());
                if (c_cert.GetECDsaPublicKey() != null) _mechanisms.Add(Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.ECDSA.ToString());
            }
            l_store.Close();
            return;
        }
        ProviderBase l_provider = Lorbenia.Beldebex.DSigner.Common.OtherModels.ProvidersFactory.GetProviderFromCacheManager(this);
        string l_error;
        if (l_provider is Pkcs11Provider)
        {
            foreach (CredentialPair c_library in ((Pkcs11Provider)l_provider).GetLibraries())
            {
                foreach (Slot c_slot in GetSlots(l_provider.GetName(), c_library.Value(), out l_error) ?? new List<Slot>())
                {
                    if (!IsValueProviderApplicable(new SlotSelector(c_slot))) continue;
                    Dictionary<byte[], byte[]> l_certificates = GetCertificates(c_slot, out l_error);
                    if (l_certificates == null) continue;
                    foreach (KeyValuePair<byte[], byte[]> c_kvp in l_certificates)
                    {
                        if (new X509Certificate2(c_kvp.Value).Thumbprint != l_thumbprint) continue;
                        _certBytes = c_kvp.Value;
                        _ckaBytes = c_kvp.Key;
                        _mechanisms = c_slot.SupportedMechanisms;
                        return;
                    }
                }
            }
        }
        else if (l_provider is Pkcs12Provider)
        {
            Pkcs12Provider l_pkcs12 = (Pkcs12Provider)l_provider;
            string l_password = string.IsNullOrEmpty(l_pkcs12.LibraryPath) ? string.Empty : Lorbenia.Commons.Cryptography.Aes.Decrypt(l_pkcs12.LibraryPath);
            foreach (CredentialPair c_entry in l_pkcs12.GetEntries())
            {
                foreach (byte[] c_cert in Lorbenia.Beldebex.DSigner.CorePkcs12.GetCertificates(l_provider.GetName(), c_entry.Value(), l_password, out l_error) ?? new List<byte[]>())
                {
                    if (new X509Certificate2(c_cert).Thumbprint != l_thumbprint) continue;
                    _certBytes = c_cert;
                    _mechanisms = new List<string> { Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.RSA.ToString(), Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.RSAandMGF1.ToString(), Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.DSA.ToString(), Lorbenia.Beldebex.DSigner.Core.SignatureAlgs.ECDSA.ToString() };
                    return;
                }
            }
        }
    }
    #endregion

    #region porovnavania

    /// <summary>
    /// Kontrola, ci je Security Provider posobiteny v danej instancii parametrov
    /// </summary>
    /// <param name="p_provider">provider, ktory sa ma kontrolovat</param>
    /// <returns>pokial je provider posobiteny, tak true</returns>
    public bool MatchesProvider(ProviderBase p_provider)
    {
        // A null provider never matches.
        return p_provider != null && IsValueProviderApplicableProvider(p_provider);
    }

    /// <summary>
    /// Kontrola, ci je selektor posobiteny v danej instancii parametrov
    /// </summary>
    /// <param name="p_token">selektor, ktory sa ma kontrolovat</param>
    /// <returns>pokial je selektor posobiteny, tak true</returns>
    public bool MatchesSelector(SelectorBase p_token)
    {
        if (p_token is SlotSelector)
        {
            return IsValueProviderApplicable(p_token as SlotSelector);
        }
        if (p_token is DefaultSelector)
        {
            return IsValueProviderApplicable(p_token as DefaultSelector);
        }
        // A null or unrecognised selector never matches; DefaultSelector always matches.
        return p_token is StoreSelector && IsValueProviderApplicable(p_token as StoreSelector);
    }

    /// <summary>
    /// Kontrola, ci je certifikat posobiteny v danej instancii parametrov
    /// </summary>
    /// <param name="p_subject">certifikat, ktory sa ma kontrolovat</param>
    /// <returns>pokial je certifikat posobiteny, tak true</returns>
    public bool MatchesCertificate(X509Certificate2 p_subject)
    {
        return p_subject != null && IsValueProviderApplicableCertificate(p_subject);
    }
    #endregion

    #region static pridavanie k hash

    /// <summary>
    /// pridanie do hashu
    /// </summary>
    /// <param name="p_result">hash</param>
    /// <param name="p_key">kluc polozky</param>
    /// <param name="p_value">hodnota polozky</param>
    private static void AddValue(Dictionary<string, string> p_result, string p_key, string p_value)
    {
        // Null values are skipped so absent properties leave no key; a key added twice makes Add
        // throw ArgumentException.
        if (p_value == null)    return;
        p_result.Add(p_key, p_value);
    }

    /// <summary>
    /// pridanie do hashu
    /// </summary>
    /// <param name="p_result">hash</param>
    /// <param name="p_provider">security provider</param>
    private static void AddProvider(Dictionary<string, string> p_result, ProviderBase p_provider)
    {
        AddValue(p_result, KEY_KEYPROVIDER_ID, p_provider.Id);
    }

    /// <summary>
    /// kontrola Security Providera, ci je posobiteny v parametroch
    /// </summary>
    /// <param name="p_provider">security provider</param>
    /// <returns>pokial je posobiteny v parametroch, tak true</returns>
    private bool IsValueProviderApplicableProvider(ProviderBase p_provider)
    {
        foreach (KeyValuePair<string, string> c_kvp in _values)
        {
            // Only the stored provider id is compared, with ordinal, case-sensitive string
            // equality.
            if (KEY_KEYPROVIDER_ID.Equals(c_kvp.Key)
                && c_kvp.Value.Equals(p_provider.Id))
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region static pridavanie k PKCS#11

    /// <summary>
    /// pridanie do hashu
    /// </summary>
    /// <param name="p_result">hash</param>
    /// <param name="p_token">selektor slotu</param>
    private static void AddToken(Dictionary<string, string> p_result, SlotSelector p_token)
    {
        // Token identity is stored by priority: serial number, else label, else slot description.
        // Values are trimmed and blank ones ignored, and only one of serial or label is ever
        // stored.
        Slot p_slot = p_token.GetSlot();
        if (p_slot == null)
        {
            return;
        }

        /* ak je k dispozicii serial number, tak ten pouzijem */
        try
        {
            string l_result = p_slot.TokenSerialNumber;
            if (l_result != null)
            {
                l_result = l_result.Trim();
                if (!string.IsNullOrEmpty(l_result))
                {
                    AddValue(p_result, KEY_P11TOKEN_SERIALNUMBER, l_result);
                    // Returning here means the slot description is not recorded when a serial
                    // number exists.
                    return;
                }
            }

            /* ak je k dispozicii label tokenu, tak ten pouzijem */
            l_result = p_slot.TokenLabel;
            if (l_result != null)
            {
                l_result = l_result.Trim();
                if (!string.IsNullOrEmpty(l_result))
                {
                    AddValue(p_result, KEY_P11TOKEN_LABEL, l_result);
                    return;
                }
            }
        }
        catch
        { }

        /* ak je k dispozicii description slota, tak ten pouzijem */
        try
        {
            string l_result = p_slot.Description;
            if (l_result != null)
            {
                l_result = l_result.Trim();
                if (!string.IsNullOrEmpty(l_result))
                {
                    AddValue(p_result, KEY_P11SLOT_DESCRIPTION, l_result);
                }
            }
        }
        catch
        { }
    }

    /// <summary>
    /// kontrola PKCS#11 contextu, ci je posobiteny v parametroch
    /// </summary>
    /// <param name="p_token">selektor slotu</param>
    /// <returns>pokial je posobiteny v parametroch, tak true</returns>
    private bool IsValueProviderApplicable(SlotSelector p_token)
    {
        Slot l_p11Slot = p_token.GetSlot();
        if (l_p11Slot == null)
        {
            return false;
        }
        // Empty defaults mean a value that could not be read never matches, because empty values
        // are excluded from comparison below.
        string l_serialNumber = string.Empty;
        string l_tokenLabel = string.Empty;
        string l_slotDescription = string.Empty;

        /* */
        try
        {
            try
            {
                l_serialNumber = (l_p11Slot.TokenSerialNumber == null) ? string.Empty : l_p11Slot.TokenSerialNumber.Trim();
                l_tokenLabel = (l_p11Slot.TokenLabel == null) ? string.Empty : l_p11Slot.TokenLabel.Trim();
            }
            catch
            { }
            l_slotDescription = (l_p11Slot.Description == null) ? string.Empty : l_p11Slot.Description.Trim();
        }
        catch
        { }


        /* */
        foreach (KeyValuePair<string, string> c_kvp in _values)
        {
            // Any single stored identifier that equals the slot's current trimmed value is enough
            // for a match.
            if (KEY_P11TOKEN_SERIALNUMBER.Equals(c_kvp.Key)
                && !string.IsNullOrEmpty(l_serialNumber)
                && l_serialNumber.Equals(c_kvp.Value))
            {
                return true;
            }
            if (KEY_P11TOKEN_LABEL.Equals(c_kvp.Key)
                && !string.IsNullOrEmpty(l_tokenLabel)
                && l_tokenLabel.Equals(c_kvp.Value))
            {
                return true;
            }
            if (KEY_P11SLOT_DESCRIPTION.Equals(c_kvp.Key)
                && !string.IsNullOrEmpty(l_slotDescription)
                && l_slotDescription.Equals(c_kvp.Value))
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region static pridavanie k stores

    /// <summary>
    /// pridanie do hashu
    /// </summary>
    /// <param name="p_result">hash</param>
    /// <param name="p_token">selektor certifikatoveho storu</param>
    private static void AddToken(Dictionary<string, string> p_result, StoreSelector p_token)
    {
        System.Security.Cryptography.X509Certificates.X509Store cs = p_token.GetStore();
        if (cs == null)
        {
            return;
        }
        // Name and location are both stored; location as the enum name, which
        // IsValueProviderApplicable compares as text.
        AddValue(p_result, KEY_MSCAPI_STORENAME, cs.Name);
        AddValue(p_result, KEY_MSCAPI_STORELOCATION, cs.Location.ToString());
    }

    /// <summary>
    /// kontrola certifikatoveho storu, ci je posobiteny v parametroch
    /// </summary>
    /// <param name="p_token">selektor certifikatoveho storu</param>
    /// <returns>pokial je posobiteny v parametroch, tak true</returns>
    private bool IsValueProviderApplicable(StoreSelector p_token)
    {
        System.Security.Cryptography.X509Certificates.X509Store l_store = p_token.GetStore();
        if (l_store == null)
        {
            return false;
        }
        string l_storeName = l_store.Name;
        string l_storeLocation = l_store.Location.ToString();
        string l_value;
        // Both store name and location must be present and equal; either key missing means no
        // match.
        if (!_values.TryGetValue(KEY_MSCAPI_STORENAME, out l_value) || !l_storeName.Equals(l_value))
        {
            return false;
        }
        if (!_values.TryGetValue(KEY_MSCAPI_STORELOCATION, out l_value) || !l_storeLocation.Equals(l_value))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// pridanie do hashu
    /// </summary>
    /// <param name="p_result">hash</param>
    /// <param name="p_token">predvoleny selektor</param>
    private static void AddToken(Dictionary<string, string> p_result, DefaultSelector p_token)
    {
        /* zatial nie je ziadna relevantna informacia */
    }

    /// <summary>
    /// kontrola predvoleneho selektora, je vzdy posobiteny
    /// </summary>
    /// <param name="p_token">predvoleny selektor</param>
    /// <returns>vzdy true</returns>
    private bool IsValueProviderApplicable(DefaultSelector p_token)
    {
        return true;
    }

    #endregion

    #region static pridavanie k certifikatom        

    /// <summary>
    /// Pridavanie certifikatu do hash tabulky
    /// </summary>
    /// <param name="p_result">tabulka, do ktorej sa pridava</param>
    /// <param name="p_subject">certifikat</param>
    private static void AddSubjectCertificate(Dictionary<string, string> p_result, X509Certificate2 p_subject, string p_tsaId)
    {
        try
        {
            // The whole block is in one try, so if a later step throws, entries added before it
            // remain and the rest are missing.
            AddValue(p_result, KEY_SUBJECTCERT_THUMBPRINT, p_subject.Thumbprint);
            string l_commonName = GetCommonNameFromX500(p_subject.SubjectName);
            // The friendly name is the common name plus " TS" and the id; for example "Jan" and
            // "7" give "Jan TS7". With no id it is an empty string, which is still stored because
            // only null values are skipped.
            string l_friendlyName = string.IsNullOrWhiteSpace(p_tsaId) ? string.Empty : string.Format("{0} TS{1}", l_commonName, p_tsaId);
            AddValue(p_result, KEY_SUBJECTCERT_SUBJECTNAME, l_commonName);
            AddValue(p_result, KEY_SUBJECTCERT_FRIENDLYNAME, l_friendlyName);
            // Written in the same pattern that GetExpiry parses; a change here must be mirrored
            // there.
            AddValue(p_result, KEY_SUBJECTCERT_NOTAFTER, (p_subject.NotAfter.ToString("yyyy-MM-dd HH:mm:ss")));
        }
        catch
        { }
    }

    /// <summary>
    /// Pomocna funkcia, ktora vrati CommonName z X500DistinguishedName, ktore je dane ako vstupny parameter
    /// </summary>
    /// <param name="p_input">objekt X500DistinguishedName</param>
    /// <returns>Common name hodnota</returns>
    private static string GetCommonNameFromX500(X500DistinguishedName p_input)
    {
        string l_result = string.Empty;
        // Format(true) puts each name component on its own line; both line-ending forms are split
        // so either works.
        string[] l_values = p_input.Format(true).Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string l_value in l_values)
        {
            string[] l_pair = l_value.Split('=');
            // The last CN in the name wins; the OID form is used only while no CN has been found
            // yet. With neither present the result is an empty string.
            if (l_pair[0].Trim() == "CN")
            {
                l_result = l_pair[1].Trim(new char[] { '"' });
            }
            if (l_result == string.Empty && l_pair[0].Trim() == "OID.2.5.4.3")
            {
                l_result = l_pair[1].Trim(new char[] { '"' });
            }
        }
        return l_result;
    }

    /// <summary>
    /// Kontrola, ci je certifikat posobiteny v danej instancii parametrov
    /// </summary>
    /// <param name="p_subject">certifikat, ktory sa ma kontrolovat</param>
    /// <returns>pokial je certifikat posobiteny, tak true</returns>
    private bool IsValueProviderApplicableCertificate(X509Certificate2 p_subject)
    {
        /* */
        string l_thumbprint;
        try
        {
            // Reading the thumbprint can throw on a disposed or empty certificate, which counts as
            // no match.
            l_thumbprint = p_subject.Thumbprint;
        }
        catch
        {
            return false;
        }

        /* */
        foreach (KeyValuePair<string, string> c_kvp in _values)
        {
            /* pokial thumbprintu, identifikuje jednoznacne certifikat */
            if (KEY_SUBJECTCERT_THUMBPRINT.Equals(c_kvp.Key)
                && c_kvp.Value.Equals(l_thumbprint))
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region selektory

    /// <summary>
    /// Zakladny selektor kontextu security providera
    /// </summary>
    internal abstract class SelectorBase
    {
        protected SelectorBase()
        {
        }
    }

    /// <summary>
    /// Selektor PKCS#11 slotu
    /// </summary>
    internal sealed class SlotSelector : SelectorBase
    {
        private Slot _slot;

        public SlotSelector(Slot p_slot)
        {
            _slot = p_slot;
        }

        public Slot GetSlot()
        {
            return _slot;
        }
    }

    /// <summary>
    /// Predvoleny selektor
    /// </summary>
    internal sealed class DefaultSelector : SelectorBase
    {
        public DefaultSelector()
        {
        }
    }

    /// <summary>
    /// Selektor certifikatoveho storu
    /// </summary>
    internal sealed class StoreSelector : SelectorBase
    {
        private System.Security.Cryptography.X509Certificates.X509Store _store;

        public StoreSelector(System.Security.Cryptography.X509Certificates.X509Store p_store)
        {
            _store = p_store;
        }

        public System.Security.Cryptography.X509Certificates.X509Store GetStore()
        {
            return _store;
        }
    }

    #endregion
}
