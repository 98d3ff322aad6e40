/*
 * Describes a Windows certificate store as a provider, with Id and Disabled set through the base
 * type. The store location and store name are set from strings, and unrecognized text falls back
 * to CurrentUser and My. GetStoreLocationString turns the location back into its string.
 */
using System.Security.Cryptography.X509Certificates;

namespace Lorbenia.Beldebex.DSigner.Common.Utils
{
    public class WinSystemStoreProvider : ProviderBase
    {
        private StoreLocation storeLocation;
        private StoreName storeName;

        public WinSystemStoreProvider(string id, bool disabled)
        {
            Id = id;
            Disabled = disabled;
        }

        public StoreLocation StoreLocation
        {
            get { return storeLocation; }
            set { storeLocation = value; }
        }

        public StoreName StoreName
        {
            get { return storeName; }
            set { storeName = value; }
        }

        public void SetStoreLocation(string storeLocation)
        {
            switch (storeLocation)
            {
                // Matching is exact and case-sensitive: "currentuser" or "localmachine" fall to
                // the default, CurrentUser.
                case "CurrentUser":
                    this.storeLocation = StoreLocation.CurrentUser;
                    break;
                case "LocalMachine":
                    this.storeLocation = StoreLocation.LocalMachine;
                    break;
                default:
                    this.storeLocation = StoreLocation.CurrentUser;
                    break;
            }
        }

        public string GetStoreLocationString()
        {
            switch (storeLocation)
            {
                case StoreLocation.CurrentUser:
                    return "CurrentUser";
                case StoreLocation.LocalMachine:
                    return "LocalMachine";
                default:
                    return "CurrentUser";
            }
        }

        public void SetStoreName(string storeName)
        {
            if (string.IsNullOrWhiteSpace(storeName))
                this.storeName = StoreName.My;

            // Enum.TryParse here is case-sensitive, so "Root" selects Root while "root" falls back
            // to My. Null or blank input also fails to parse and ends as My.
            if (!System.Enum.TryParse(storeName, out this.storeName))
                this.storeName = StoreName.My;
        }
    }
}
