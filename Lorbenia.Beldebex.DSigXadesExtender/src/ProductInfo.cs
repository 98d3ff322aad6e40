/*
 * Holds a product name and a version string, both empty until code inside this assembly sets them
 * through the internal setters.
 */
using System;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    public class ProductInfo
    {
        private String productName = "";
        public String ProductName
        {
            get { return productName; }
            internal set { productName = value; }
        }

        private String productVersion = "";
        public String ProductVersion
        {
            get { return productVersion; }
            internal set { productVersion = value; }
        }
    }
}
