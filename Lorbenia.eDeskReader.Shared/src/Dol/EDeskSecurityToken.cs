using System;

namespace Lorbenia.eDeskReader.Shared.Dol
{
    /// <summary>
    /// Token vydaný STS, ako sa ukladá do súboru medzi spusteniami. Key spája sériové číslo
    /// certifikátu a názov endpointu rovnako ako kľúč vyrovnávacej pamäte v eDeskManager.
    /// </summary>
    public class EDeskSecurityToken
    {
        public string Key => AppliesToSerialNumber + "_" + AppliesToEndpoint;

        public string AppliesToSerialNumber { get; set; }

        public string AppliesToEndpoint { get; set; }

        public string TokenXml { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }
    }
}
