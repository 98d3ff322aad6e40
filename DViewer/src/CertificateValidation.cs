/*
 * Accepts a server certificate only when the platform reports no SSL policy errors for it.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public static class CertificateValidation
{
	public static bool AcceptAnyCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
		return sslPolicyErrors == SslPolicyErrors.None;
	}
}
