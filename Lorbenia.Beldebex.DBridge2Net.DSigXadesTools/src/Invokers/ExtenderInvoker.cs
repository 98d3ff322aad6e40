/*
 * Bridges DBridge2 method calls to the DSig.Extender component, which is created by ProgID and
 * called by late-bound reflection. The constructor creates and initializes the component, so a
 * session's first call fails at once if it is missing. InvokeMethod lower-cases the method name,
 * converts whole-number doubles with Tools.CastArguments and picks a handler. Handlers follow the
 * component's conventions: integer results other than 0 and empty string results become
 * AppException carrying the code, or -200, and the component's ErrorMessage. GenericException
 * passes through as it is, and other errors are unwrapped and wrapped in AppException.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXadesTools.Invokers
{
	class ExtenderInvoker : IDInvoker
	{
		public static string Prefix = "ext.";

		private Type typeExt;
		private object activator;
		private string appId;

		public ExtenderInvoker(string appId)
		{
			this.appId = appId;
			// Creating the invoker also loads and initializes the component, so the object is
			// usable as soon as it is constructed.
			methodInitialize();
		}

		public object InvokeMethod(string methodName, object[] args)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(methodName)) unknownMethod(methodName, args, null);
				args = Tools.CastArguments(args);

				object ret = null;

				switch (methodName.ToLowerInvariant())
				{
					case "initialize":
						// Re-initializing replaces the component with a new instance, discarding
						// any document, signature or registration state held by the previous one;
						// the client's arguments are ignored.
						methodInitialize();
						ret = (null);
						break;
					case "geterrormessage":
						ret = (propErrorMessage());
						break;
					case "getdatasignatures":
						ret = (propDataSignatures());
						break;
					case "getdocumentunauthorized":
						ret = (propDocumentUnauthorized());
						break;
					case "getregistration":
						ret = (propRegistration());
						break;
					case "getregistrationbase64":
						ret = (propRegistrationBase64());
						break;
					case "createnewdatasignatures":
					// Both names forward to the same component member with the caller's arguments
					// as given.
					case "createnewdatasignatures2":
						methodCreateNewDataSignatures(args);
						break;
					case "adddataenvelopetoexistingdatasignatures":
						methodAddDataEnvelopeToExistingDataSignatures(args);
						break;
					case "getdatasignaturesinfo":
						ret = (methodGetDataSignaturesInfo(args));
						break;
					case "verifydatasignatures":
						methodVerifyDataSignatures(args);
						break;
					case "getdocumentcount":
						ret = (methodGetDocumentCount(args));
						break;
					case "movetodocument":
						ret = (methodMoveToDocument(args));
						break;
					case "getdocumenttype":
						ret = (methodGetDocumentType(args));
						break;
					case "createnewdocumentunauthorized":
						methodCreateNewDocumentUnauthorized(args);
						break;
					case "getdocumentunauthorizedinfo":
						ret = (methodGetDocumentUnauthorizedInfo(args));
						break;
					case "createnewregistration":
						methodCreateNewRegistration(args);
						break;
					case "getregistrationinfo":
						ret = (methodGetRegistrationInfo(args));
						break;
					case "openfile":
						ret = (methodOpenFile(args));
						break;
					case "insertdatasignatures":
						ret = (methodInsertDataSignatures(args));
						break;
					case "getversion":
						ret = (methodGetVersion(args));
						break;
					case "getdataenvelopeinfo":
						ret = (methodGetDataEnvelopeInfo(args));
						break;

					default:
						// unknownMethod always throws, so no unmatched name returns a value.
						unknownMethod(methodName, args, null);
						ret = null;
						break;
				}
				return ret;
			}
			catch (GenericException)
			{//ak som uz tu ten generyk, neopakujem
				throw;
			}
			catch (Exception ex)
			{
				throw new AppException(Tools.UnwrapException(ex));
			}
		}



		void unknownMethod(string methodName, object[] arguments, Exception e)
		{
			var sb = new StringBuilder();
			foreach (object arg in (arguments == null ? new List<object>(0) : new List<object>(arguments)))
			{
				if (arg == null) sb.Append("null,");
				else sb.Append(arg.GetType().FullName + ",");
			}
			// Drops the trailing comma so the argument types read like a signature, for example
			// openfile(System.String).
			if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
			string msg = string.Format("Unknown method {0}: {1}({2})", appId, methodName, sb);
			throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, msg, e);
		}


		void methodInitialize()
		{
			try
			{
				// Any failure while resolving, creating or initializing is reported as
				// DB_GENERAL_ERROR with the cause kept as the inner exception.
				typeExt = Tools.GetTypeFromProgID("DSig.Extender", true);
				activator = Activator.CreateInstance(typeExt);
				// The component's Initialize takes no arguments here; its return value is not
				// checked.
				typeExt.InvokeMember("Initialize", BindingFlags.InvokeMethod, null, activator, null);
			}
			catch (Exception ex)
			{
				throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "ExtenderInvoker.methodInitialize: Required component is not available.", ex);
			}
		}


		string propErrorMessage()
		{
			// The component's error text is read right after a failed call, so it describes the
			// most recent failure.
			var ret = typeExt.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activator, null).ToString();
			return ret;
		}


		string propDataSignatures()
		{
			// The property getters return the component's current values as strings, presumably
			// filled by an earlier create, open or verify call.
			var ret = typeExt.InvokeMember("DataSignatures", BindingFlags.GetProperty, null, activator, null).ToString();
			return ret;
		}


		string propDocumentUnauthorized()
		{
			var ret = typeExt.InvokeMember("DocumentUnauthorized", BindingFlags.GetProperty, null, activator, null).ToString();
			return ret;
		}


		string propRegistration()
		{
			var ret = typeExt.InvokeMember("Registration", BindingFlags.GetProperty, null, activator, null).ToString();
			return ret;
		}

		string propRegistrationBase64()
		{
			var ret = typeExt.InvokeMember("RegistrationBase64", BindingFlags.GetProperty, null, activator, null).ToString();
			return ret;
		}


		void methodCreateNewDataSignatures(object[] args)
		{
			// Zero means success; any other code becomes an AppException carrying that code and
			// the component's error message.
			var ret = (int)typeExt.InvokeMember("CreateNewDataSignatures", BindingFlags.InvokeMethod, null, activator, args);
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
		}

		void methodAddDataEnvelopeToExistingDataSignatures(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("AddDataEnvelopeToExistingDataSignatures", BindingFlags.InvokeMethod, null, activator, args);
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
		}


		string methodGetDataSignaturesInfo(object[] args)
		{
			string ret = typeExt.InvokeMember("GetDataSignaturesInfo", BindingFlags.InvokeMethod, null, activator, args) as string;
			// Only a null or empty result counts as failure here, so a whitespace-only string is
			// returned, unlike the other info getters.
			if (ret == null || ret.ToString() == "")
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}

		void methodVerifyDataSignatures(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("VerifyDataSignatures", BindingFlags.InvokeMethod, null, activator, args);
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
		}

		int methodGetDocumentCount(object[] args)
		{
			// The count is returned with no error check, so any value the component gives,
			// negative included, reaches the client.
			var ret = (int)typeExt.InvokeMember("GetDocumentCount", BindingFlags.InvokeMethod, null, activator, args);
			return ret;
		}


		int methodMoveToDocument(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("MoveToDocument", BindingFlags.InvokeMethod, null, activator, args);
			// On success the client always receives 0; the third argument leaves the AppException
			// without an inner exception.
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage(), null);
			return ret;
		}


		int methodGetDocumentType(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("GetDocumentType", BindingFlags.InvokeMethod, null, activator, args);
			// Only -99 counts as failure, so every other code, including other negatives, is
			// returned as a document type.
			if (ret == -99)
				throw new AppException(ret, this.propErrorMessage());
			return ret;
		}


		void methodCreateNewDocumentUnauthorized(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("CreateNewDocumentUnauthorized", BindingFlags.InvokeMethod, null, activator, args);
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
		}


		string methodGetDocumentUnauthorizedInfo(object[] args)
		{
			var ret = typeExt.InvokeMember("GetDocumentUnauthorizedInfo", BindingFlags.InvokeMethod, null, activator, args) as string;
			// Empty or whitespace text counts as failure and is reported as -200 with the
			// component's message.
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}


		void methodCreateNewRegistration(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("CreateNewRegistration", BindingFlags.InvokeMethod, null, activator, args);
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
		}


		string methodGetRegistrationInfo(object[] args)
		{
			var ret = typeExt.InvokeMember("GetRegistrationInfo", BindingFlags.InvokeMethod, null, activator, args) as string;
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}

		string methodOpenFile(object[] args)
		{
			var ret = typeExt.InvokeMember("OpenFile", BindingFlags.InvokeMethod, null, activator, args) as string;
			// Only a non-blank string counts as success; anything else becomes -200.
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}


		int methodInsertDataSignatures(object[] args)
		{
			var ret = (int)typeExt.InvokeMember("InsertDataSignatures", BindingFlags.InvokeMethod, null, activator, args);
			// Returns 0 on success; any other code is thrown and never returned.
			if (ret != 0)
				throw new AppException(ret, this.propErrorMessage());
			return ret;
		}

		string methodGetDataEnvelopeInfo(object[] args)
		{
			var ret = typeExt.InvokeMember("GetDataEnvelopeInfo", BindingFlags.InvokeMethod, null, activator, args) as string;
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}


		string methodGetVersion(object[] args)
		{
			var ret = typeExt.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activator, args) as string;
			// A blank version string counts as failure and is reported as -200.
			if (string.IsNullOrWhiteSpace(ret))
				throw new AppException(-200, this.propErrorMessage());
			return ret;
		}



	}//class Invoker
}
