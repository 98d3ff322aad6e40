using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.eDesk.Tools.Helpers
{
    /// <summary>
    /// Sleduje autentifikačné (technické) certifikáty schránok: certifikát, ktorý v úložisku
    /// LocalMachine\My chýba alebo mu ostáva menej ako RemainingDaysLimit dní platnosti, je neplatný.
    /// </summary>
    public static class TechCertValidation
    {
        public const int RemainingDaysLimit = 30;

        private static readonly Dictionary<string, bool> InvalidBySender = new Dictionary<string, bool>();

        public static bool IsAnyCAInValid => InvalidBySender.Values.Any(invalid => invalid);

        public static void CheckSingleTechCertReminingDays(string serialNumber, string senderID)
        {
            var invalid = true;
            if (!string.IsNullOrEmpty(serialNumber))
            {
                var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    var found = store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
                    invalid = found.Count == 0 || (found[0].NotAfter - DateTime.Now).TotalDays < RemainingDaysLimit;
                }
                finally
                {
                    store.Close();
                }
            }
            InvalidBySender[senderID ?? string.Empty] = invalid;
        }

        /// <summary>
        /// Zabudne výsledky predchádzajúcich kontrol (napr. pred kontrolou všetkých schránok znova).
        /// </summary>
        public static void Clear()
        {
            InvalidBySender.Clear();
        }
    }
}
