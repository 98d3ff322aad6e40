/*
 * Serializable product name and version. The parameterless constructor leaves both as empty
 * strings, while the internal constructor stores its arguments as given, null included.
 */
namespace Lorbenia.Beldebex.AsicFactory
{
	public class ProductInfo
	{
		private string productName = "";
		private string productVersion = "";

		public ProductInfo()
		{
		}

		internal ProductInfo(string productName, string productVersion)
		{
			this.productName = productName;
			this.productVersion = productVersion;
		}

		public string ProductName
		{
			get { return productName; }
			set { productName = value; }
		}

		public string ProductVersion
		{
			get { return productVersion; }
			set { productVersion = value; }
		}
	}
}
