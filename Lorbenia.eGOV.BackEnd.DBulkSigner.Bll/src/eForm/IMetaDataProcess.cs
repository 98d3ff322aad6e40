using System;
using System.Collections.Generic;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.eForm
{
    /// <summary>
    /// Rozhranie pre balíčkovací formát meta dát
    /// </summary>
    public interface IMetaDataProcess
    {
        /// <summary>
        /// Proccessing meta elements
        /// </summary>
        /// <param name="confirmRewrite">Delegate metóda na potvrdenie prepísania</param>
        /// <param name="errors">out parameter where are show errors during proccessing meta data</param>
        /// <param name="overWriteAnswer">Reference parameter with answer for rewriting</param>
        /// <returns>If is success return true else return false</returns>
        bool Proccess(Func<string, int> confirmRewrite, out List<string> errors, ref int overWriteAnswer);
    }
}
