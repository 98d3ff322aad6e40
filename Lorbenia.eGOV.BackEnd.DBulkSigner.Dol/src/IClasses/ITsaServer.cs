/*
 * Read-only settings for one TSA server: name, default flag, URI, an invalid-SSL flag, digest and
 * policy ID. TsaCertLocation is an AuthentifikacnyCertifikat value (PFS, CertStore or
 * BasicAuthentification); the PFX path and password, the certificate issuer, serial and subject,
 * and the basic-auth user name and password are separate fields beside it.
 */
using System;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses
{
    public interface ITsaServer
    {
        string Name { get; }
        bool Default { get; }
        string Uri { get; }
        bool AccetpInvalidSSL { get; }
        DigitalnyOdtlacok DigestAlg { get; }
        AuthentifikacnyCertifikat TsaCertLocation { get; }
        string TsaPfxPath { get; }
        string TsaPfxPassword { get; }
        string TsaAuthCertIssuer { get; }
        string TsaAuthCertSerialNumber { get; }
        string TsaAuthCertSubject { get; }
        string TsaPolicyId { get; }
        string TsaBasicAuthUserName { get; }
        string TsaBasicAuthPassword { get; }
    }
}
