using System;

namespace Lorbenia.Beldebex.DSigXadesExtender.Utils
{
    /// <summary>
    /// Data signatures v2.0: the MES_1_1 format under the v2.0 namespace, taking xades_beldebex
    /// v1.0, v1.1 and v2.0 envelopes. MESError is MES_1_1's.
    /// </summary>
    class MES_2_0 : MES_1_1
    {
        public MES_2_0()
            : base("http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v2.0", xzep10, xzep11, xzep20)
        {
        }
    }
}
