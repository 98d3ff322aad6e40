/*
 * Loads an embedded XML resource of error descriptions once, in the static constructor, and
 * answers lookups by error code against that single shared document. If the resource is missing,
 * type initialization fails, so the first call to GetErrorMessage throws instead of returning
 * text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Text;

namespace Lorbenia.Kep.DSigner.Error
{
	internal static class ErrorMessagesReader
	{
		private static XmlDocument errorMessagesDoc;

		static ErrorMessagesReader()
		{
            Stream errorResource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Lorbenia.Kep.DSigner.Error.ErrorMessages.xml");
            if (errorResource == null)
            {
                throw new Exception("Can't read resource Lorbenia.Kep.DSigner.Error.ErrorMessages.xml");
            }
            byte[] resourceBytes = new byte[(Convert.ToInt32(errorResource.Length))];
            errorResource.Read(resourceBytes, 0, resourceBytes.Length);
            errorResource.Close();
            errorMessagesDoc = new XmlDocument();
            string strFileText = System.Text.Encoding.UTF8.GetString(resourceBytes);
            errorMessagesDoc.LoadXml(strFileText);
		}

		public static string GetErrorMessage(ErrorCode errCode)
		{
			// Selects the Error element whose code attribute equals the enum's integer value. For
			// example, code 5 gives the path /Errors/Error[@code='5']. When no element matches, an
			// empty string is returned rather than an exception.
			XmlNode messageNode = errorMessagesDoc.SelectSingleNode("/Errors/Error[@code='" + ((int) errCode).ToString() + "']");
			if (messageNode != null)
			{
				return messageNode.Attributes.GetNamedItem("description").Value;
			}
			return "";
		}
	}
}
