/*
 * Forwards RPC requests to signing components resolved by ProgID and calls them late-bound through
 * reflection. The constructor creates one XadesSig instance, held in activatorSig, which every
 * signing, setting and getter call uses. Each add-object or PDF request creates a new plugin
 * instance in typePlugin/activatorPlug, replacing the previous one, so getconvertedpdfa reads from
 * whichever plugin was created last. A call succeeds with Result 0 or the component's value;
 * otherwise the component's code and ErrorMessage become an RpcError. InvokeMethod turns any
 * exception into error -111.
 */
using System;
using Reflection = System.Reflection;

using Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Invokers
{
	class DSignerXadesInvoker : IDInvoker
	{
		/// <summary>
		/// Removed from the incoming method name before dispatch, e.g. "dsigner.sign11" becomes
		/// "sign11".
		/// </summary>
		public static string Prefix = "dsigner.";
		/// <summary>
		/// Signer type and instance, set by methodInitialize and used by almost every request; they
		/// stay null if the component could not be resolved at construction.
		/// </summary>
		Type typeXadesSig;
		/// <summary>
		/// Plugin type and instance of the last plugin request; null after initialize until an
		/// add-object or PDF request creates one.
		/// </summary>
		Type typePlugin;
		object activatorSig;
		object activatorPlug;

		/// <summary>
		/// The RpcObject returned here is discarded. If initialization fails, the signer fields
		/// stay null and later requests throw NullReferenceException, which InvokeMethod reports as
		/// error -111.
		/// </summary>
		public DSignerXadesInvoker()
		{
			methodInitialize(null);
		}

		/// <summary>
		/// A request must carry neither Error nor Result; either one makes it a reply, which is
		/// refused before any component is touched.
		/// </summary>
		public RpcObject InvokeMethod(RpcObject rpcObj)
		{
			RpcObject rpcRet = null;
			try
			{
				if (rpcObj.Error != null)
					throw new Exception("wrong input: error message");

				if(rpcObj.Result != null)
					throw new Exception("wrong input: result message");

				// Replace removes every occurrence of the prefix, and a name without it passes
				// through unchanged, so "sign" and "dsigner.sign" reach the same case. Matching is
				// case-insensitive because of the lowercasing below.
				String methodName = rpcObj.Method.Replace(Prefix, "");
				switch (methodName.ToLowerInvariant())
				{
					//PUBLIC FUNCTIONS ----
					case "initialize" :
						rpcRet = methodInitialize(rpcObj.Id);
						break;

					case "sign" :
						// The version string selects the component method: "" gives Sign, "1.1"
						// gives Sign11, "2.0" gives Sign20.
						rpcRet = methodSign(rpcObj, "");
						break;
					case "sign11":
						rpcRet = methodSign(rpcObj, "1.1");
						break;
					case "sign20":
						rpcRet = methodSign(rpcObj, "2.0");
						break;

					case "addxmlobject":
						// The flag selects the plugin's CreateObject2 instead of CreateObject; the
						// request params go through unchanged either way.
						rpcRet = methodAddXmlObject(rpcObj, false);
						break;
					case "addxmlobject2":
						rpcRet = methodAddXmlObject(rpcObj, true);
						break;
					case "addpdfobject":
						rpcRet = methodAddPdfObject(rpcObj);
						break;
					case "addtxtobject":
						rpcRet = methodAddTxtObject(rpcObj);
						break;
					case "addpngobject":
						rpcRet = methodAddPngObject(rpcObj);
						break;

					case "setsigningtimeprocessing":
						rpcRet = methodSetSetSigningTimeProcessing(rpcObj);
						break;
					case "setwindowsize":
						rpcRet = methodSetWindowSize(rpcObj);
						break;

					case "checkpdfacompliance":
						rpcRet = methodCheckPDFACompliance(rpcObj);
						break;
					case "converttopdfa":
						rpcRet = methodConvertToPDFA(rpcObj);
						break;

					case "setcertificatefilter":
						rpcRet = methodSetCertificateFilter(rpcObj);
						break;

					case "setlanguage":
						rpcRet = methodSetLanguage(rpcObj);
						break;

					//OUT FUNCITONS ------
					case "getsignedxmlwithenvelope":
						// Getter cases wrap a signer property in a reply with the request's Id. A
						// null property value throws on ToString and ends as error -111.
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignedXmlWithEnvelope();
						break;
					case "getsignedxmlwithenvelopebase64":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignedXmlWithEnvelopeBase64();
						break;
					case "getsignedxmlwithenvelopegzipbase64":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignedXmlWithEnvelopeGZipBase64();
						break;

					case "getsigneridentification":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignerIdentification();
						break;
					case "getsigningtime":
						// The unboxing cast requires a DateTime from the component.
						// The value is already UTC and is marked as such. "o"
						// gives the ISO 8601 round-trip form.
						DateTime time = (DateTime)this.propSigningTimeUtc();
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = DateTime.SpecifyKind(time, DateTimeKind.Utc).ToString("o");
						break;

					// Reads from the current plugin instance, so this is only meaningful right
					// after converttopdfa. After initialize the plugin is null and the call
					// throws, which is reported as -111.
					case "getconvertedpdfa":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propConvertedPDFA();
						break;

					case "getsigningcertificate":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result =  propSigningCertificate();
						break;

					//---
					case "loadconfiguration":
						rpcRet = methodLoadConfiguration(rpcObj);
						break;

					case "getversion":
						rpcRet = methodGetVersion(rpcObj);
						break;

					//---
					case "getsignaturetimestamprequestbase64":
						rpcRet = methodGetSignatureTimeStampRequestBase64(rpcObj);
						break;

					// The request name "createxadeszept" maps to the component method
					// CreateXAdESBeldebexT.
					case "createxadeszept":
						rpcRet = methodCreateXAdESBeldebexT(rpcObj);
						break;

					//---
					case "getsignedxmlwithenvelopeandtimestamp":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignedXmlWithEnvelopeAndTimeStamp();
						break;
					case "getsignedxmlwithenvelopeandtimestampbase64":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignedXmlWithEnvelopeAndTimeStampBase64();
						break;
					case "getsignedxmlwithenvelopeandtimestampgzipbase64":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignedXmlWithEnvelopeAndTimeStampGZipBase64();
						break;

					case "getsignaturetimestampcert":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignatureTimeStampCert();
						break;
					case "getsignaturetimestamptimeutcstring":
					case "getsignaturetimestamptime":
						// Both names share one case, with the same unboxing cast and UTC ISO 8601
						// formatting as getsigningtime.
						DateTime time2 = (DateTime)this.propSignatureTimeStampTimeUtc();
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = DateTime.SpecifyKind(time2, DateTimeKind.Utc).ToString("o");
						break;

					case "gettsaidentification":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propTSAIdentification();
						break;

					case "getsignaturetimestamptokenbase64":
						rpcRet = new RpcObject(rpcObj.Id);
						rpcRet.Result = propSignatureTimeStampTokenBase64();
						break;

					//---
					case "setrevocationchecking":
						rpcRet = methodSetRevocationChecking(rpcObj);
						break;

					// Any params in this request are ignored by the handler.
					case "disablemobilesigning":
						rpcRet = methodDisableMobileSigning(rpcObj);
						break;

					//======
					default :
						// Any name not listed above ends in the catch below, with the name in the
						// error text.
						throw new Exception("Neznama metoda=" + methodName);
				}
				
				return rpcRet;
			}
			catch (Exception ex)
			{
				// Every failure gets code -111. The message carries ex.ToString(), so it includes
				// the inner exception and stack trace. The request Id is kept so the caller can
				// match the reply.
				rpcRet = new RpcObject(rpcObj.Id);
				rpcRet.Error = new RpcError(-111, "DSignerXadesInvoker.InvokeMethod: exception: " + ex.ToString(), "");
				return rpcRet;
			}
		}

		//PUBLIC FUNCTIONS ----
		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodInitialize(Int32? rpcId)
		{
			RpcObject retRpc = new RpcObject(rpcId);
			try
			{
				// Probes availability: the PdfPlugin lookup, including reflecting the third
				// parameter type of CheckPDFACompliance, and the Xml, Txt and Png lookups throw
				// when a component is missing. Their results are otherwise unused.
				Type pdfaCodes = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true).
				GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

				Type pdfPlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlPlugin", true);
				Type txtPlugin = ProgIdTypes.GetTypeFromProgID("DSig.TxtPlugin", true);
				Type pngPlugin = ProgIdTypes.GetTypeFromProgID("DSig.PngPlugin", true);

				// Replaces the signer instance. Calling "initialize" again sends all later
				// requests to a new instance, without whatever the old one accumulated.
				typeXadesSig = ProgIdTypes.GetTypeFromProgID("DSig.XadesSig", true);
				activatorSig = Activator.CreateInstance(typeXadesSig);

				// Clears the plugin so getconvertedpdfa cannot read an instance created before
				// re-initialization.
				typePlugin = null;
				activatorPlug = null;

				retRpc.Result = 0;
				return retRpc;
			}
			catch
			{
				// Any exception, including a missing ProgID or a failed activation, is reduced to
				// code -110 without detail.
				retRpc.Result = null;
				retRpc.Error = new RpcError(-110, "DSignerXadesInvoker.methodInitialize: Any component is not available.", null);
				return retRpc;
			}
		}//methodInitialize

		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodSign(RpcObject rpcObj, String version)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);
			// Dots are removed, so "1.1" yields "Sign11".
			String methodName = "Sign" + version.Replace(".", "");

			// The request params are passed positionally. The unboxing cast needs an Int32 return,
			// otherwise it throws InvalidCastException, reported as -111.
			int retCode = (int)typeXadesSig.InvokeMember(methodName, Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			// A nonzero code becomes the error code, with the signer's own ErrorMessage as text.
			if (retCode == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retCode, propErrorMessage(), null);
			return retRpc;
		}//methodSign

		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodAddXmlObject(RpcObject rpcObj, bool second)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			//Create Object
			typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlPlugin", true);
			// A fresh plugin instance per call, stored in the shared fields that other requests
			// also overwrite.
			activatorPlug = Activator.CreateInstance(typePlugin);

			Object xmlObj = typePlugin.InvokeMember("CreateObject" + (second ? "2" : ""), Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

			// A null object means the plugin refused the input. The error text comes from the
			// plugin's ErrorMessage, not the signer's, with code -102.
			if (xmlObj == null)
			{
				retRpc.Result = null;
				retRpc.Error = new RpcError(-102, "DSignerXadesInvoker.InvokeMethod.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
				return retRpc;
			}

			Object[] argsSigAdd = new object[1];
			argsSigAdd[0] = xmlObj;

			//Add Object
			Int32 retAdd = (Int32)typeXadesSig.InvokeMember("AddObject", Reflection.BindingFlags.InvokeMethod, null, activatorSig, argsSigAdd);

			if (retAdd == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retAdd, propErrorMessage(), null);
			return retRpc;
		}//methodAddXmlObject

		RpcObject methodAddPdfObject(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			//Create Object
			typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
			activatorPlug = Activator.CreateInstance(typePlugin);

			Object[] args = rpcObj.Params;

			// Maps the integer at index 5 to an enum member name: 0 gives e_Level1A, 1 gives
			// e_Level1B, and 2 or any other value keeps e_None. The cast needs a boxed Int32,
			// otherwise it throws InvalidCastException.
			string pdfaMode = "e_None";
			switch ((int)args[5])
			{
				case 0 : pdfaMode = "e_Level1A"; break;
				case 1: pdfaMode = "e_Level1B"; break;
				case 2 : pdfaMode = "e_None"; break;
			}

			// The enum type is the third parameter type of CheckPDFACompliance. Enum.Parse turns
			// the name into that enum's value, and the value is passed as CreateObject's sixth
			// argument.
			Type pdfaCodes = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
			// args and rpcObj.Params are the same array, so the caller's request is modified in
			// place.
			rpcObj.Params[5] = Enum.Parse(pdfaCodes, pdfaMode);

			Object pdfObj = typePlugin.InvokeMember("CreateObject", Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

			// Creation failure gives code -103 with the plugin's ErrorMessage.
			if (pdfObj == null)
			{
				retRpc.Result = null;
				retRpc.Error = new RpcError(-103, "DSignerXadesInvoker.methodAddPdfObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
				return retRpc;
			}

			Object[] argsSigAdd = new object[1];
			argsSigAdd[0] = pdfObj;

			//Add Object
			Int32 retAdd = (Int32)typeXadesSig.InvokeMember("AddObject", Reflection.BindingFlags.InvokeMethod, null, activatorSig, argsSigAdd);

			if (retAdd == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retAdd, propErrorMessage(), null);
			return retRpc;
		}//methodAddPdfObject

		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodAddTxtObject(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			//Create Object
			typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.TxtPlugin", true);
			activatorPlug = Activator.CreateInstance(typePlugin);

			// The text plugin takes the request params unchanged. On a null result the error code
			// is -104.
			Object txtObj = typePlugin.InvokeMember("CreateObject", Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

			if (txtObj == null)
			{
				retRpc.Result = null;
				retRpc.Error = new RpcError(-104, "DSignerXadesInvoker.methodAddTxtObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
				return retRpc;
			}

			Object[] argsSigAdd = new object[1];
			argsSigAdd[0] = txtObj;

			//Add Object
			Int32 retAdd = (Int32)typeXadesSig.InvokeMember("AddObject", Reflection.BindingFlags.InvokeMethod, null, activatorSig, argsSigAdd);

			if (retAdd == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retAdd, propErrorMessage(), null);
			return retRpc;
		}//methodAddTxtObject

		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodAddPngObject(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			//Create Object
			typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PngPlugin", true);
			activatorPlug = Activator.CreateInstance(typePlugin);

			// The PNG plugin takes the request params unchanged. On a null result the error code
			// is -105.
			Object pngObj = typePlugin.InvokeMember("CreateObject", Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

			if (pngObj == null)
			{
				retRpc.Result = null;
				retRpc.Error = new RpcError(-105, "DSignerXadesInvoker.methodAddPngObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
				return retRpc;
			}

			Object[] argsSigAdd = new object[1];
			argsSigAdd[0] = pngObj;

			//Add Object
			Int32 retAdd = (Int32)typeXadesSig.InvokeMember("AddObject", Reflection.BindingFlags.InvokeMethod, null, activatorSig, argsSigAdd);

			if (retAdd == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retAdd, propErrorMessage(), null);
			return retRpc;
		}//methodAddPngObject

		RpcObject methodSetSetSigningTimeProcessing(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// The component's return value is ignored; the reply is always Result 0 unless the
			// call throws.
			typeXadesSig.InvokeMember("SetSigningTimeProcessing", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);
			
			retRpc.Result = 0;
			return retRpc;
		}//methodSetSetSigningTimeProcessing

		RpcObject methodSetWindowSize(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// As with signing-time processing, any return value is ignored and success is assumed
			// unless an exception occurs.
			typeXadesSig.InvokeMember("SetWindowSize", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);
			
			retRpc.Result = 0;
			return retRpc;
		}//methodSetWindowSize


		//PDF ---
		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodCheckPDFACompliance(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			//Create Object
			typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
			activatorPlug = Activator.CreateInstance(typePlugin);
			Object[] args = rpcObj.Params;
			string pdfaMode = "e_None";
			// Index 2 holds the PDF/A level here, with the same mapping as for adding a PDF: 0
			// gives e_Level1A, 1 gives e_Level1B, anything else gives e_None.
			switch ((int)args[2])
			{
				case 0 : pdfaMode = "e_Level1A"; break;
				case 1: pdfaMode = "e_Level1B"; break;
				case 2 : pdfaMode = "e_None"; break;
			}
			Type pdfaCodes = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
			rpcObj.Params[2] = Enum.Parse(pdfaCodes, pdfaMode);
			// The result code and the error text both come from the plugin, not the signer.
			Int32 plugRet = (Int32)typePlugin.InvokeMember("CheckPDFACompliance", Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

			if (plugRet == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(plugRet, typePlugin.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), null);

			return retRpc;
		}//methodCheckPDFACompliance

		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodConvertToPDFA(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			//Create Object
			typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
			activatorPlug = Activator.CreateInstance(typePlugin);
			Object[] args = rpcObj.Params;
			string pdfaMode = "e_None";
			// Same level mapping at index 2. The params array is rewritten in place before the
			// call.
			switch ((int)args[2])
			{
				case 0 : pdfaMode = "e_Level1A"; break;
				case 1: pdfaMode = "e_Level1B"; break;
				case 2 : pdfaMode = "e_None"; break;
			}
			Type pdfaCodes = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
			rpcObj.Params[2] = Enum.Parse(pdfaCodes, pdfaMode);
			// The converted document stays on activatorPlug, where getconvertedpdfa reads it until
			// another plugin request replaces the instance.
			Int32 plugRet = (Int32)typePlugin.InvokeMember("ConvertToPDFA", Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

			if (plugRet == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(plugRet, typePlugin.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), null);

			return retRpc;
		}//methodConvertToPDFA

		//---
		/// <summary>
		/// synchronni metoda
		/// vraci kod (<0 chyba; >=0 v poradku)
		/// </summary>
		RpcObject methodSetCertificateFilter(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// The filter's return value is not checked; the reply reports 0 unless the call
			// throws.
			typeXadesSig.InvokeMember("SetCertificateFilter", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			retRpc.Result = 0;
			return retRpc;
		}//methodSetCertificateFilter

		//---
		RpcObject methodSetLanguage(RpcObject rpcObj)
		{
			// Unlike the other setters, the component's return value goes straight into Result,
			// whatever its type, including null.
			return new RpcObject(rpcObj.Id)
			{
				Result = typeXadesSig.InvokeMember("SetLanguage", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params),
			};
		}


		//OUT FUNCITONS ------
		RpcObject methodLoadConfiguration(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// The unboxing cast needs an Int32 return. A nonzero code becomes the error with the
			// signer's ErrorMessage.
			int retCode = (int) typeXadesSig.InvokeMember("LoadConfiguration", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			if (retCode == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retCode, propErrorMessage(), null);

			return retRpc;
		}//methodLoadConfiguration

		RpcObject methodGetVersion(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// A null version counts as failure with the fixed code -1. Any other value is
			// converted to string.
			Object retObj = typeXadesSig.InvokeMember("GetVersion", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			if (retObj != null) retRpc.Result = retObj.ToString();
			else retRpc.Error = new RpcError(-1, propErrorMessage(), null);

			return retRpc;
		}//methodGetVersion

		//===
		String propErrorMessage()
		{
			// Always reads the signer's ErrorMessage, so it only describes failures of signer
			// calls, not plugin calls. A null property throws on ToString.
			return typeXadesSig.InvokeMember("ErrorMessage", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propErrorMessage

		//---
		String propSignedXmlWithEnvelope()
		{
			return typeXadesSig.InvokeMember("SignedXmlWithEnvelope", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignedXmlWithEnvelope

		String propSignedXmlWithEnvelopeBase64()
		{
			return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeBase64", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignedXmlWithEnvelopeBase64

		String propSignedXmlWithEnvelopeGZipBase64()
		{
			return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeGZipBase64", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignedXmlWithEnvelopeGZipBase64

		//---
		String propSignerIdentification()
		{
			return typeXadesSig.InvokeMember("SignerIdentification", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignerIdentification

		DateTime propSigningTimeUtc()
		{
			// Unboxing a null or non-DateTime property value throws, which InvokeMethod reports as
			// -111.
			return (DateTime) typeXadesSig.InvokeMember("SigningTimeUtc", Reflection.BindingFlags.GetProperty, null, activatorSig, null);
		}//propSigningTimeUtc

		//-
		String propConvertedPDFA()
		{
			// Reads from the current plugin instance; typePlugin is null after initialize, so this
			// throws until a plugin exists.
			return typePlugin.InvokeMember("ConvertedPDFA", Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString();
		}//propConvertedPDFA

		//---
		String propSigningCertificate()
		{
			return typeXadesSig.InvokeMember("SigningCertificate", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSigningCertificate

		//---
		RpcObject methodGetSignatureTimeStampRequestBase64(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// A null request value is reported as -1 with the signer's ErrorMessage; otherwise the
			// value's string form is returned.
			Object retObj = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			if (retObj != null) retRpc.Result = retObj.ToString();
			else retRpc.Error = new RpcError(-1, propErrorMessage(), null);

			return retRpc;
		}//methodGetSignatureTimeStampRequestBase64

		RpcObject methodCreateXAdESBeldebexT(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// Same contract as Sign: 0 is success, and any other code is returned as the error
			// with the signer's ErrorMessage.
			int retCode = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexT", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			if (retCode == 0) retRpc.Result = 0;
			else retRpc.Error = new RpcError(retCode, propErrorMessage(), null);

			return retRpc;
		}//methodCreateXAdESBeldebexT

		//---
		String propSignedXmlWithEnvelopeAndTimeStamp()
		{
			// Timestamped variants read the same kind of property as the plain envelope getters,
			// after CreateXAdESBeldebexT has run on the signer.
			return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStamp", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignedXmlWithEnvelopeAndTimeStamp

		String propSignedXmlWithEnvelopeAndTimeStampBase64()
		{
			return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampBase64", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignedXmlWithEnvelopeAndTimeStampBase64

		String propSignedXmlWithEnvelopeAndTimeStampGZipBase64()
		{
			return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampGZipBase64", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignedXmlWithEnvelopeAndTimeStampGZipBase64

		//---
		String propSignatureTimeStampCert()
		{
			return typeXadesSig.InvokeMember("SignatureTimeStampCert", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignatureTimeStampCert

		DateTime propSignatureTimeStampTimeUtc()
		{
			return (DateTime) typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", Reflection.BindingFlags.GetProperty, null, activatorSig, null);
		}//propSignatureTimeStampTimeUtc

		//---
		String propTSAIdentification()
		{
			return typeXadesSig.InvokeMember("TSAIdentification", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propTSAIdentification

		//---
		String propSignatureTimeStampTokenBase64()
		{
			return typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
		}//propSignatureTimeStampTokenBase64
		
		//---
		RpcObject methodSetRevocationChecking(RpcObject rpcObj)
		{
			RpcObject retRpc = new RpcObject(rpcObj.Id);

			// The component's return value is ignored, and the reply is Result 0 unless an
			// exception occurs.
			typeXadesSig.InvokeMember("SetRevocationChecking", Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

			retRpc.Result = 0;
			return retRpc;
		}//methodSetRevocationChecking

		//---
		RpcObject methodDisableMobileSigning(RpcObject rpcObj)
		{
            RpcObject retRpc = new RpcObject(rpcObj.Id);

            // Passes null instead of the request params, so the component is called with no
            // arguments regardless of the request.
            typeXadesSig.InvokeMember("DisableMobileSigning", Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);

			retRpc.Result = 0;
			return retRpc;
		}//methodDisableMobileSigning
	}
}
