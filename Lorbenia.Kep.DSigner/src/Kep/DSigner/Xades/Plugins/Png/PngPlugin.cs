/*
 * Checks the arguments for a PNG object and returns a new PngObject only when all of them pass.
 * Each failed check throws a SignatureException with ErrorCode.OBJECT_ERROR and a numbered detail.
 * It is stricter than PngBpPlugin: a description is required, the id must match a fixed pattern,
 * and the format identifier is mandatory.
 */
using Lorbenia.Kep.DSigner.Error;
using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Png
{
	internal class PngPlugin : MarshalByRefObject, IPngPlugin
	{
		private bool isStringNullOrEmpty(string str)
		{
			if (str == null) return true;
			if (str.Trim().Length == 0) return true;
			return false;
		}
		public object CreateObject(string objectId, string objectDescription, string sourcePngBase64, string objectFormatIdentifier)
		{
			// Locking on the instance serializes CreateObject calls on the same plugin object.
			lock (this)
			{
				// Whitespace-only descriptions count as empty and are rejected.
				if (isStringNullOrEmpty(objectDescription))
				{
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "PngPlugin.CreateObject 1: objectDescription=" + objectDescription + " is empty.");
				}

				// The id must start with a letter or underscore and may continue with letters,
				// digits, '.', '-' or '_'. "Image_1.png" passes; "1img" and "a b" fail.
				Regex regex = new Regex(@"^([a-zA-Z_][a-zA-Z0-9.\-_]*)$");
				if (isStringNullOrEmpty(objectId) || !regex.IsMatch(objectId))
				{
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "PngPlugin.CreateObject 2: objectId=" + objectId + " has some invalid characters. Allowed regex characters are ^([a-zA-Z_][a-zA-Z0-9.\\-_]*)$");
				}

				String fieldName = nameof(objectFormatIdentifier);
				try
				{
					// The format identifier is mandatory: null throws ArgumentNullException, while
					// "" and relative text throw UriFormatException. Both are reported under
					// "CreateObject 4".
					new Uri(objectFormatIdentifier);
				}
				catch (Exception ex)
				{
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR), "PngPlugin.CreateObject 4: " + fieldName + " is incorrect Uri. Error=" + ex.ToString());
				}

				if (!detectImageType(sourcePngBase64)) {
					throw new SignatureException(ErrorCode.OBJECT_ERROR, ErrorMessagesReader.GetErrorMessage(ErrorCode.OBJECT_ERROR),
						"PngPlugin.CreateObject 5: Unsupported image format.");
				}


				PngObject ivo = new PngObject(objectId, objectDescription, sourcePngBase64, objectFormatIdentifier);
				return ivo;
			}
		}

		/// <summary>
		/// Returns true only if the decoded bytes load as a Bitmap whose RawFormat is PNG. Any
		/// decoding or loading exception returns false.
		/// </summary>
		private bool detectImageType(string sourcePngBase64)
		{
			try
			{
				Bitmap pic = new Bitmap(new MemoryStream(Convert.FromBase64String(sourcePngBase64)));

				if (!System.Drawing.Imaging.ImageFormat.Png.Equals(pic.RawFormat))
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
