using System.Security.Cryptography.X509Certificates;

internal sealed partial class QueryString
{
    internal sealed partial class StoreAuth
    {
        /// <summary>
        /// Returns the store passed to the constructor, which may be null.
        /// </summary>
        public X509Store GetStore()
        {
            return store;
        }
    }
}
