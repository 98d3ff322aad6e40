/*
 * Holds one certificate's descriptive data as plain mutable values: subject, issuer, expiry kept
 * as a string, thumbprint, friendly name, whether a private key is present, and a list of names.
 * Nothing is validated or derived here; the constructor only routes its arguments into the
 * properties and SetNames.
 */
using System.Collections.Generic;

internal sealed class CertificateEntry
{
    private string subject;
    private string issuer;
    private string notAfter;
    private string thumbprint;
    private string friendlyName;
    private bool hasPrivateKey;
    private List<string> names;

    /// <summary>
    /// Arguments map by position: _se becomes FriendlyName, _c becomes HasPrivateKey and _ek
    /// becomes the names list; null is accepted for any reference argument.
    /// </summary>
    public CertificateEntry(string _s, string _i, string _n, string _t, string _se, bool _c, List<string> _ek)
    {
        Subject = _s;
        Issuer = _i;
        NotAfter = _n;
        Thumbprint = _t;
        FriendlyName = _se;
        HasPrivateKey = _c;
        SetNames(_ek);
    }

    public string Subject
    {
        get
        {
            return this.subject;
        }
        set
        {
            this.subject = value;
        }
    }

    public string Issuer
    {
        get
        {
            return this.issuer;
        }
        set
        {
            this.issuer = value;
        }
    }

    public string NotAfter
    {
        get
        {
            return this.notAfter;
        }
        set
        {
            this.notAfter = value;
        }
    }

    public string Thumbprint
    {
        get
        {
            return this.thumbprint;
        }
        set
        {
            this.thumbprint = value;
        }
    }

    public string FriendlyName
    {
        get
        {
            return this.friendlyName;
        }
        set
        {
            this.friendlyName = value;
        }
    }

    public bool HasPrivateKey
    {
        get
        {
            return this.hasPrivateKey;
        }
        set
        {
            this.hasPrivateKey = value;
        }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that adds or removes items changes this entry's
    /// names.
    /// </summary>
    public List<string> GetNames()
    {
        return this.names;
    }

    public void SetNames(List<string> _value)
    {
        this.names = _value;
    }
}
