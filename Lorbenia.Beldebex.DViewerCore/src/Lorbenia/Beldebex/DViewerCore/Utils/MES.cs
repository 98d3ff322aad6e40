using System;
using System.Collections.Generic;
using Extender = Lorbenia.Beldebex.DSigXadesExtender.Utils;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    // Rozklad datovych podpisov (xzepds:DataSignatures v1.0, v1.1, v2.0) for ucMain. The parsers are
    // the Extender's (052), compiled in from its sources; these hand on to them and give the result
    // as this library's MESError. The Extender's out order is URI, ID, description.

    internal class MES
    {
        public MESError DecomposeMES(string inDataSignatures, out List<string> outDataEnvelope, out List<string> outDataObjects, out string outID, out string outURI, out string outDescription)
        {
            return (MESError)Enum.Parse(typeof(MESError), new Extender.MES().DecomposeMES(inDataSignatures, out outDataEnvelope, out outDataObjects, out outURI, out outID, out outDescription).ToString());
        }
    }

    internal class MES_1_1
    {
        public MESError DecomposeMES(string inDataSignatures, out List<string> outDataEnvelope, out List<string> outDataObjects, out string outID, out string outURI, out string outDescription)
        {
            return (MESError)Enum.Parse(typeof(MESError), new Extender.MES_1_1().DecomposeMES(inDataSignatures, out outDataEnvelope, out outDataObjects, out outURI, out outID, out outDescription).ToString());
        }
    }

    internal class MES_2_0
    {
        public MESError DecomposeMES(string inDataSignatures, out List<string> outDataEnvelope, out List<string> outDataObjects, out string outID, out string outURI, out string outDescription)
        {
            return (MESError)Enum.Parse(typeof(MESError), new Extender.MES_2_0().DecomposeMES(inDataSignatures, out outDataEnvelope, out outDataObjects, out outURI, out outID, out outDescription).ToString());
        }
    }
}
