namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Trieda s informaciami o jendoznačno identifikovanom objekte,
    /// Eid -informacia o typoveu danych, Obaid -interna jedoznacna identifikacia
    /// </summary>
    public class RegistrationDesc : Descriptor
    {
        /// <summary>
        /// Externa jednoznacna idnentifikacia
        /// </summary>
        public string ExternalIdentifier { get; set; }

        /// <summary>
        /// Interan Jednoznacna identifikacia Objektu
        /// </summary>
        public string BusinessIdentifier { get; set; }
    }
}
