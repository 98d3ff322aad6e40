using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.IClasses;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    /// <summary>
    /// Common per-file-type signing parameters.
    /// </summary>
    public class ParametersByType: IObjectCommonProperties
    {
        public ParametersByType()
        { }

        public TypeOfFile TypeOfParamameter { get; set; }

        public string Popis { get; set; }

        public string URIIdentifikator { get; set; }


        /// <summary>
        /// 2.implementovaný rezim - Prefix, použije sa pri nastavení prefixu
        /// zadá sa hodnota do premennej Popis
        /// </summary>
        public string ObjIdentifierPrefix => Popis ?? string.Empty;

        /// <summary>
        /// 2.implementovaný rezim - Opis
        /// zadá sa hodnota do premennej URIIdentifikator
        /// </summary>
        public string ObjDescription => URIIdentifikator ?? string.Empty;
       
    }
}
