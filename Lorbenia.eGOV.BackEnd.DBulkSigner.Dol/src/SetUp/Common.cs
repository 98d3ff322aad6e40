/*
 * Enums shared by the setup models and interfaces. Most members carry explicit numbers, so stored
 * numeric values keep their meaning if members are reordered; Display attributes give the shown
 * names.
 */
using System.Security.Cryptography;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    public enum TransformType
    {
        TXT = 0,
        HTML = 1,
        XHTML = 2
    }
    /// <summary>
    /// SHA256 is 0, so an unset DigitalnyOdtlacok means SHA256.
    /// </summary>
    public enum DigitalnyOdtlacok
    {
        SHA256 = 0,
        SHA1 = 1,
        SHA384 = 2,
        SHA512 = 3        
    }
    public enum TimeServer
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "První certifikační autorita, a.s. (meno/heslo)")]
        TSA = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "První certifikační autorita, a.s. (certifikát)")]
        PCA = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Valrotra, a.s.")]
        VALROTRA = 2,
        [System.ComponentModel.DataAnnotations.Display(Name = "Vlastný server")]
        OWN = 3,
        [System.ComponentModel.DataAnnotations.Display(Name = "První certifikační autorita, a.s._Archívne (meno/heslo)")]
        TSAarchiv = 4,
        [System.ComponentModel.DataAnnotations.Display(Name = "První certifikační autorita, a.s._Archívne (certifikát)")]
        PCAarchiv = 5,
        /// <summary>
        /// DEFAULT (6) has no Display name, unlike the six members above it.
        /// </summary>
        DEFAULT = 6
    }
    public enum AuthentifikacnyCertifikat
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "PFS")]
        PFS = 0,
        [System.ComponentModel.DataAnnotations.Display(Name = "Cert Store")]
        CertStore = 1,
        [System.ComponentModel.DataAnnotations.Display(Name = "Meno a Heslo")]
        BasicAuthentification = 2
    }
    /// <summary>
    /// Only XML is numbered; the rest count on from it (PDF 2, TXT 3, PNG 4), so
    /// default(TypeOfFile) is 0, which names no member.
    /// </summary>
    public enum TypeOfFile
    {
        XML = 1,
        PDF,
        TXT,
        PNG
    }
    public enum PDF_A1_LEVEL
    {
        None = 0,
        Level1A = 1,
        Level1B = 2
    }
    /// <summary>
    /// Implicit values: sk is 0 and therefore the default, en is 1.
    /// </summary>
    public enum Language { sk, en };
}
