using System;

namespace Lorbenia.eDeskReader.Shared.Helpers
{
    /// <summary>
    /// Chyba, pre ktorú naplánovaná úloha čítačky nemôže pokračovať (napr. 1008: token sa nepodarilo
    /// načítať); ErrorCode nesie jej kód.
    /// </summary>
    public class eDeskTaskSchedulerException : Exception
    {
        public int ErrorCode { get; }

        public eDeskTaskSchedulerException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
