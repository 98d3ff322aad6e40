/// <summary>
/// Holds the descriptive fields of one certificate: subject, issuer, expiry, thumbprint, friendly
/// name and whether a private key is present. Each value is stored as given in the constructor and
/// can be read or replaced through a matching property; the class does no parsing or checking, so
/// the expiry is kept as text in whatever format the caller supplies.
/// </summary>
public sealed class CertificateInfo
{
    private string subject;
    private string issuer;
    private string notAfter;
    private string thumbprint;
    private string friendlyName;
    private bool hasPrivateKey;
        
    public CertificateInfo(string subject, string issuer,
        string notAfter, string thumbprint, string friendlyName, bool hasPrivateKey)
    {
        this.subject = subject;
        this.issuer = issuer;
        this.notAfter = notAfter;
        this.thumbprint = thumbprint;
        this.friendlyName = friendlyName;
        this.hasPrivateKey = hasPrivateKey;
    }

    public string Subject 
    { 
        get => subject; 
        set => subject = value; 
    }
    public string Issuer 
    { 
        get => issuer; 
        set => issuer = value; 
    }
    public string NotAfter 
    { 
        get => notAfter; 
        set => notAfter = value; 
    }
    public string Thumbprint 
    { 
        get => thumbprint;
        set => thumbprint = value; 
    }
    public string FriendlyName 
    { 
        get => friendlyName; 
        set => friendlyName = value; 
    }
    public bool HasPrivateKey 
    { 
        get => hasPrivateKey; 
        set => hasPrivateKey = value; 
    }

}
