using System;
using System.Collections.Generic;
using Lorbenia.Beldebex.BCCrypto.Asn1.X9;

/// <summary>
/// Maps curve names to object identifiers in both directions. Name lookup ignores case, and
/// GetNameById returns the name exactly as it was registered.
/// </summary>
internal static class CurveLookup
{
    private static readonly Dictionary<string, Asn1ObjectIdentifier> namesToIds = new Dictionary<string, Asn1ObjectIdentifier>(System.StringComparer.OrdinalIgnoreCase);
    private static readonly Dictionary<Asn1ObjectIdentifier, string> idsToNames = new Dictionary<Asn1ObjectIdentifier, string>();

    static CurveLookup()
    {
        DefineCurve("prime192v1", CurveIds.ltn);
        DefineCurve("prime192v2", CurveIds.ltg);
        DefineCurve("prime192v3", CurveIds.lto);
        DefineCurve("prime239v1", CurveIds.lth);
        DefineCurve("prime239v2", CurveIds.lti);
        DefineCurve("prime239v3", CurveIds.lta);
        DefineCurve("prime256v1", CurveIds.ltk);
        DefineCurve("secp112r1", CurveIds.lsi);
        DefineCurve("secp112r2", CurveIds.lsz);
        DefineCurve("secp128r1", CurveIds.lst);
        DefineCurve("secp128r2", CurveIds.ltj);
        DefineCurve("secp160k1", CurveIds.ltl);
    }

    /// <summary>
    /// Registration throws from the static constructor when the table has no parameters for the id,
    /// so every listed name resolves. A duplicate name or id makes Dictionary.Add throw too.
    /// </summary>
    private static void DefineCurve(string name, Asn1ObjectIdentifier id)
    {
        if (LoadParametersHolder(id) == null)
            throw new System.InvalidOperationException();
        namesToIds.Add(name, id);
        idsToNames.Add(id, name);
    }

    private static X9ECParametersHolder LoadParametersHolder(Asn1ObjectIdentifier id)
    {
        return X9CurveTable.abbr(id);
    }

    /// <summary>
    /// An unknown name gives null, not an exception.
    /// </summary>
    public static ECCurve GetCurveByName(string name)
    {
        Asn1ObjectIdentifier id = FindCurveId(name);
        if (id != null)
            return GetCurveById(id);
        return null;
    }

    public static X9ECParametersHolder GetParametersHolderByName(string name)
    {
        Asn1ObjectIdentifier id = FindCurveId(name);
        if (id != null)
            return FindParametersHolder(id);
        return null;
    }

    public static ECCurve GetCurveById(Asn1ObjectIdentifier id)
    {
        X9ECParametersHolder holder = FindParametersHolder(id);
        return holder?.abcy();
    }

    /// <summary>
    /// Only ids registered above are answered. Any other id returns null even when the table itself
    /// knows it.
    /// </summary>
    public static X9ECParametersHolder FindParametersHolder(Asn1ObjectIdentifier id)
    {
        if (!idsToNames.ContainsKey(id))
            return null;
        return LoadParametersHolder(id);
    }

    public static string GetNameById(Asn1ObjectIdentifier id)
    {
        return DictionaryHelper.qbo(idsToNames, id);
    }

    public static Asn1ObjectIdentifier FindCurveId(string name)
    {
        return DictionaryHelper.qbo(namesToIds, name);
    }

    public static System.Collections.Generic.IEnumerable<string> GetCurveNames()
    {
        return DictionaryHelper.qbp(namesToIds.Keys);
    }
}
