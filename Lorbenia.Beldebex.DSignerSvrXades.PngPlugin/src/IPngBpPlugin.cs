using System;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    public interface IPngBpPlugin
    {
        /// Metoda vykona vypocet nad vstupnymi datami.
        /// objectId
        /// description
        /// base64 png
        /// uri
        /// Objekt ako vysledok spracovania vstupnych parametrov
        Object CreateObject(String objectId, String objectDescription,
            String sourcePngBase64, String objectFormatIdentifier, out String errorMessage);
    }
}
