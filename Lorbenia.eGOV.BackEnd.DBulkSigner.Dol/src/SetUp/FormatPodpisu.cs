/*
 * One signature format with a code, a name and a policy string. ParameterePodpisuModel uses the
 * first entry whose Selected is true.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class FormatPodpisu
    {
        public FormatPodpisu()
        { }

        public string Kod { get; set; }

        public string Nazov { get; set; }

        public string PodpisovaPolitika { get; set; }

        public bool Selected { get; set; }

    }
}
