using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class AlgorithmFactory
{
    /// <summary>
    /// Goes through the identifier's string form, so an identifier whose name is not one of those
    /// listed in ResolveFromName throws the same way.
    /// </summary>
    public static kg ResolveFromIdentifier(di identifier)
    {
        return ResolveFromName(identifier.fmk().ppp());
    }

    /// <summary>
    /// Each call returns a new instance. The xp.igb name is recognised but always rejected. Any
    /// other unlisted name throws with the name appended to the message. A null name falls to that
    /// final throw unless one of the ppp() values is null.
    /// </summary>
    public static kg ResolveFromName(string name)
    {
        kg algorithm;
        if (name == chw.tqb.ppp())
        {
            algorithm = new bnr();
        }
        else if (name == xp.igb.ppp())
        {
            throw new Exception(EmbeddedStringTable.LookupString(533289452));
        }
        else if ((name == bim.pha.ppp()))
        {
            algorithm = new bnt();
        }
        else if ((name == bim.pgx.ppp()))
        {
            algorithm = new bns();
        }
        else if ((name == bim.pgy.ppp()))
        {
            algorithm = new bnu();
        }
        else if ((name == bim.pgz.ppp()))
        {
            algorithm = new bvg();
        }
        else
        {
            throw new Exception(EmbeddedStringTable.LookupString(533289355) + name);
        }

        return algorithm;
    }

    /// <summary>
    /// Inverse of ResolveFromName, matched by runtime type with "is", so the first test that
    /// matches wins, subclasses included. A null algorithm fails every test and then throws a
    /// NullReferenceException when the message calls gkw().
    /// </summary>
    public static di ToIdentifier(kg algorithm)
    {
        if (algorithm is bnr)
        {
            return new di(chw.tqb);
        }

        if (algorithm is ayc)
        {
            throw new Exception(EmbeddedStringTable.LookupString(533289452));
        }

        if (algorithm is bnt)
        {
            return new di(bim.pha);
        }

        if (algorithm is bns)
        {
            return new di(bim.pgx);
        }

        if (algorithm is bnu)
        {
            return new di(bim.pgy);
        }

        if (algorithm is bvg)
        {
            return new di(bim.pgz);
        }

        throw new Exception(EmbeddedStringTable.LookupString(533289380) + algorithm.gkw() + EmbeddedStringTable.LookupString(533289610));
    }

    /// <summary>
    /// Unknown names come back unchanged, so the caller always has text to show. Unlike
    /// ResolveFromName, xp.igb gets a display name here instead of an error.
    /// </summary>
    public static string GetDisplayName(string name)
    {
        if (name == chw.tqb.ppp())
        {
            return EmbeddedStringTable.LookupString(533380482);
        }

        if (name == xp.igb.ppp())
        {
            return EmbeddedStringTable.LookupString(533421738);
        }

        if ((name == bim.pha.ppp()))
        {
            return EmbeddedStringTable.LookupString(533380534);
        }

        if ((name == bim.pgx.ppp()))
        {
            return EmbeddedStringTable.LookupString(533380516);
        }

        if ((name == bim.pgy.ppp()))
        {
            return EmbeddedStringTable.LookupString(533379674);
        }

        if ((name == bim.pgz.ppp()))
        {
            return EmbeddedStringTable.LookupString(533379656);
        }

        return name;
    }

    /// <summary>
    /// Returns the first candidate whose pyr() name and xox() value both equal the source's.
    /// Returns null for a null source or when nothing matches.
    /// </summary>
    public static alg FindMatchingAlgorithm(aiz source)
    {
        alg match = null;
        if (source != null)
        {
            // The matches are copied into a list before the loop walks them.
            List<alg> candidates = new List<alg>(source.xre().EnumerateMatches(null));
            using (List<alg>.Enumerator enumerator = candidates.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    alg candidate = enumerator.Current;
                    string candidateName = candidate.__n1c337ea6b5b720ea7182d17e()
                        .pyr(true, (IDictionary<bjx, string>) new Dictionary<bjx, string>());
                    string sourceName = source.xrb().xov()
                        .pyr(true, (IDictionary<bjx, string>) new Dictionary<bjx, string>());
                    if (candidateName != sourceName ||
                        !candidate.__nd404061a513bef2c4e9936a0().Equals(source.xrb().xox()))
                    {
                        continue;
                    }

                    match = candidate;
                    break;
                }
            }
        }

        return match;
    }

    /// <summary>
    /// Throws a NullReferenceException whenever FindMatchingAlgorithm returns null, that is for a
    /// null source or when no candidate matches.
    /// </summary>
    public static byte[] GetMatchingKeyBytes(aiz source)
    {
        return FindMatchingAlgorithm(source).kvr();
    }

    public static bool IsNullOrEmpty(byte[] data)
    {
        if (data == null)
        {
            return true;
        }

        if (data.Length == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Any other key type, null included, gives -1.
    /// </summary>
    public static int GetKeySize(kh key)
    {
        if (key is ux)
        {
            return ((ux) key).hqc().wrq();
        }

        if (key is bxd)
        {
            return ((bxd) key).qrw().qsb().wrq();
        }

        return -1;
    }

    /// <summary>
    /// Example: "0aFF" gives { 0x0A, 0xFF }, and "" gives an empty array. Odd lengths are rejected
    /// before anything is allocated. A null string throws on Length.
    /// </summary>
    public static byte[] ParseHex(string hex)
    {
        if (hex.Length % 2 != 0)
        {
            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture, EmbeddedStringTable.LookupString(533243466), hex));
        }

        byte[] bytes = new byte[hex.Length / 2];
        for (int index = 0; index < bytes.Length; ++index)
        {
            string pair = hex.Substring(index * 2, 2);
            // Either letter case parses. HexNumber also allows surrounding white space, so a pair
            // like " A" is accepted. A non-hex pair throws a FormatException.
            bytes[index] = byte.Parse(pair, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        return bytes;
    }

    public static string GetWindowsRoot()
    {
        string root = Environment.GetEnvironmentVariable(EmbeddedStringTable.LookupString(533243400));
        // The first variable is skipped when it is unset or empty. The second is skipped only when
        // unset, so an empty second value is returned as it is.
        if (root == null || root == string.Empty)
        {
            root = Environment.GetEnvironmentVariable(EmbeddedStringTable.LookupString(533243395));
        }

        if (root == null)
        {
            // The last fallback is the root of the system folder path, for example "C:\".
            root = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
        }

        return root;
    }

    /// <summary>
    /// Values outside 0–4 share the default text.
    /// </summary>
    public static string GetModeName(int mode)
    {
        switch (mode)
        {
            case 0:
                return EmbeddedStringTable.LookupString(533243445);
            case 1:
                return EmbeddedStringTable.LookupString(533243431);
            case 2:
                return EmbeddedStringTable.LookupString(533243593);
            case 3:
                return EmbeddedStringTable.LookupString(533243637);
            case 4:
                return EmbeddedStringTable.LookupString(533243623);
            default:
                return EmbeddedStringTable.LookupString(533304411);
        }
    }

    /// <summary>
    /// Only the listed codes have their own text. Code 0 shares its text with mode 0, and every
    /// other code shares the same default as GetModeName.
    /// </summary>
    public static string GetStatusName(int status)
    {
        switch (status)
        {
            case 0:
                return EmbeddedStringTable.LookupString(533243445);
            case 2:
                return EmbeddedStringTable.LookupString(533243531);
            case 5:
                return EmbeddedStringTable.LookupString(533243568);
            case 14:
                return EmbeddedStringTable.LookupString(533243736);
            case 15:
                return EmbeddedStringTable.LookupString(533243772);
            case 16:
                return EmbeddedStringTable.LookupString(533243744);
            case 17:
                return EmbeddedStringTable.LookupString(533243655);
            case 25:
                return EmbeddedStringTable.LookupString(533243686);
            default:
                return EmbeddedStringTable.LookupString(533304411);
        }
    }

    public static bool IsValidBase64(string text)
    {
        // Surrounding white space is accepted. A null text throws here. The length must be a
        // multiple of 4, so 8 characters can pass and 6 never do.
        text = text.Trim();
        return text.Length % 4 == 0 && Regex.IsMatch(text, EmbeddedStringTable.LookupString(533243855), RegexOptions.None);
    }
}
