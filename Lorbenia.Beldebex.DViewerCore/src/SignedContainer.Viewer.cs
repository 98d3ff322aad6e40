using System;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// The member of SignedContainer that the certificate view (ViewerControls.SignatureInfoView)
/// calls. SignedContainer.cs itself is out of the build (obfuscated BouncyCastle internals).
/// </summary>
internal sealed class SignedContainer
{
    /// <summary>
    /// Subject, issuer, serial number and validity of a DER certificate. On failure the values
    /// keep their defaults (empty texts, notBefore DateTime.MaxValue, notAfter null) and the
    /// result is false.
    /// </summary>
    public static bool TryParseCertificate(byte[] data, out string subject, out string issuer, out string serial, out DateTime notBefore, out DateTime? notAfter)
    {
        subject = string.Empty;
        issuer = string.Empty;
        serial = string.Empty;
        notBefore = DateTime.MaxValue;
        notAfter = null;
        try
        {
            X509Certificate2 certificate = new X509Certificate2(data);
            subject = certificate.Subject;
            issuer = certificate.Issuer;
            serial = certificate.SerialNumber;
            notBefore = certificate.NotBefore.ToUniversalTime();
            notAfter = certificate.NotAfter.ToUniversalTime();
            return true;
        }
        catch
        {
            return false;
        }
    }
}
