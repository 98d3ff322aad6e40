/*
 * Exposes a late-bound signing component and its document plugins through requests named by
 * strings. InvokeMethod takes an RpcObject, strips the prefix, lowercases the method name and
 * routes it to a private helper. Each helper calls the component by reflection with the request's
 * Params and wraps the outcome in a new RpcObject carrying the request's Id. The signature
 * instance created by methodInitialize is shared by every call, so objects added by the add
 * requests stay on it until a sign request, and the get requests read results from it afterwards.
 * Exceptions raised while serving a request become error -111 in InvokeMethod, except those inside
 * initialize, which reports -110.
 */
using System;
using System.Reflection;
using Lorbenia.Beldebex.DSigXadesStandalone.Utils;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesStandalone.Invokers
{
    /// <summary>
    /// Holds one signature instance for its whole life plus the most recently created plugin
    /// instance; all component access is through Type.InvokeMember, so member names and argument
    /// counts are checked only at call time.
    /// </summary>
    class DSignerXadesInvoker : IDInvoker
    {
        /// <summary>
        /// Removed from incoming method names before dispatch; Replace removes it anywhere in the
        /// name and is case-sensitive, so "DSigner.sign" keeps its prefix and falls to the default
        /// case.
        /// </summary>
        public static string Prefix = "dsigner.";
        /// <summary>
        /// Type and instance of the signature component, set by methodInitialize and used by every
        /// sign, set, get and prop call.
        /// </summary>
        Type typeXadesSig;
        /// <summary>
        /// Type and instance of the last plugin used by an add, check or convert request; each such
        /// request overwrites both, and initialize resets them to null.
        /// </summary>
        Type typePlugin;
        object activatorSig;
        object activatorPlug;

        /// <summary>
        /// Runs initialization eagerly; its RpcObject result is discarded, so a failure here is
        /// visible only as a later exception when typeXadesSig is still null.
        /// </summary>
        public DSignerXadesInvoker()
        {
            methodInitialize(null);
        }

        /// <summary>
        /// rpcId is nullable because the constructor has no request; the result is 0 on success or
        /// error -110 with a null Result when anything in the try throws.
        /// </summary>
        RpcObject methodInitialize(int? rpcId)
        {
            var ro = new RpcObject(rpcId);
            try
            {
                // Looks up all four plugin ProgIDs and the PDF method signature so that a missing
                // component surfaces now, inside this catch, rather than on the first add request.
                var typePdf = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
                var m =typePdf.GetMethod("CheckPDFACompliance");
                var tt = m.GetParameters()[2].ParameterType;
                var type = ProgIdTypes.GetTypeFromProgID("DSig.XmlPlugin", true);
                type = ProgIdTypes.GetTypeFromProgID("DSig.TxtPlugin", true);
                type = ProgIdTypes.GetTypeFromProgID("DSig.PngPlugin", true);
                typeXadesSig = ProgIdTypes.GetTypeFromProgID("DSig.XadesSig", true);
                // Creates the shared signature instance; calling initialize again replaces it, so
                // objects added to the previous instance no longer take part in signing.
                activatorSig = Activator.CreateInstance(typeXadesSig);
                // Clears the plugin so a get request for the converted PDF cannot read a plugin
                // instance left over from before re-initialization.
                typePlugin = null;
                activatorPlug = null;
                ro.Result = 0;
            }
            catch(Exception e)
            {
                // The exception detail is not included in the message; only the fixed text and
                // code -110 reach the caller.
                ro.Result = null;
                ro.Error = new RpcError(-110, "DSignerXadesInvoker.methodInitialize: Some component is not available.", null);
            }
            return ro;
        }
        /// <summary>
        /// Builds the component method name from version by removing dots: "" gives "Sign", "1.1"
        /// gives "Sign11", "2.0" gives "Sign20".
        /// </summary>
        RpcObject methodSign(RpcObject rpcObj, string version)
        {
            var ro = new RpcObject(rpcObj.Id);
            string op = "Sign" + version.Replace(".","");
            // The unboxing cast needs the component to return a boxed int; any other return type
            // throws InvalidCastException, which InvokeMethod reports as -111.
            int rslt = (int)typeXadesSig.InvokeMember(op,
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);
            // Zero means success; any other value is passed through as the error code, with the
            // component's current ErrorMessage as text.
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, propErrorMessage(), null);
            return ro;
        }

        /// <summary>
        /// second selects the component method "CreateObject2" instead of "CreateObject"; both get
        /// the request's Params unchanged.
        /// </summary>
        RpcObject methodAddXmlObject(RpcObject rpcObj, bool second)
        {
            var ro = new RpcObject(rpcObj.Id);
            // A new plugin instance is created per request, so any state the plugin keeps does not
            // carry over between add requests.
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);
            object res = typePlugin.InvokeMember("CreateObject" + (second ? "2" : ""), BindingFlags.InvokeMethod,
                null, activatorPlug, rpcObj.Params);
            // A null object from the plugin means creation failed; the plugin's own ErrorMessage
            // is read before returning -102, and nothing is added to the signature.
            if (res == null)
            {
                ro.Result = null;
                ro.Error = new RpcError(-102, "DSignerXadesInvoker.InvokeMethod.CreateObject: " + 
                    typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return ro;
            }
            // The created object is passed as the single argument to the signature's AddObject,
            // which attaches it for the next sign request.
            object[] ps = new object[1];
            ps[0] = res;
            int rslt = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, 
                null, activatorSig, ps);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, propErrorMessage(), null);
            return ro;
        }

        /// <summary>
        /// Same flow as the XML add, with the sixth parameter translated to the plugin's enum
        /// before the call and -103 as the creation error code.
        /// </summary>
        RpcObject methodAddPdfObject(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);
            // Params[5] must be a boxed int; a boxed long or other numeric type makes this cast
            // throw, ending as -111.
            int p6 = (int)rpcObj.Params[5];
            string paramOLD;
            // Maps the integer to an enum member name: 0 gives "e_Level1A", 1 gives "e_Level1B",
            // any other value such as 2 or -1 gives "e_None".
            switch (p6)
            {
                case 0:
                    paramOLD = "e_Level1A";
                    break;
                case 1:
                    paramOLD = "e_Level1B";
                    break;
                default :
                    paramOLD = "e_None";
                    break;
            }
            // The enum type is taken from the third parameter of CheckPDFACompliance, not from
            // CreateObject, so both methods must share the same enum type.
            Type paramType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            // Overwrites the caller's Params array in place, so after this call rpcObj.Params[5]
            // holds the enum value instead of the int.
            rpcObj.Params[5] = Enum.Parse(paramType, paramOLD);
            
            object res = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, 
                null, activatorPlug, rpcObj.Params);
            if (res == null)
            {
                ro.Result = null;
                ro.Error = new RpcError(-103, "DSignerXadesInvoker.methodAddPdfObject.CreateObject: " + 
                    typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return ro;
            }
            object[] ps = new object[1];
            ps[0] = res;
            int rslt = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, 
                null, activatorSig, ps);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, propErrorMessage(), null);
            return ro;
        }
        /// <summary>
        /// Same flow as the XML add without the variant flag; creation failure returns -104 with
        /// the plugin's message.
        /// </summary>
        RpcObject methodAddTxtObject(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.TxtPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);
            object res = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, 
                null, activatorPlug, rpcObj.Params);
            if (res == null)
            {
                ro.Result = null;
                ro.Error = new RpcError(-104, "DSignerXadesInvoker.methodAddTxtObject.CreateObject: " + 
                    typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return ro;
            }
            object[] ps = new object[1];
            ps[0] = res;
            int rslt = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, 
                null, activatorSig, ps);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, propErrorMessage(), null);
            return ro;
        }
        /// <summary>
        /// Same flow as the text add; creation failure returns -105 with the plugin's message.
        /// </summary>
        RpcObject methodAddPngObject(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PngPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);
            object res = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, 
                null, activatorPlug, rpcObj.Params);
            if (res == null)
            {
                ro.Result = null;
                ro.Error = new RpcError(-105, "DSignerXadesInvoker.methodAddPngObject.CreateObject: " + 
                    typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return ro;
            }
            object[] ps = new object[1];
            ps[0] = res;
            int rslt = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, 
                null, activatorSig, ps);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, propErrorMessage(), null);
            return ro;
        }

        /// <summary>
        /// Passes Params straight to the component and ignores its return value; only an exception,
        /// reported by InvokeMethod, signals failure.
        /// </summary>
        RpcObject methodSetSetSigningTimeProcessing(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typeXadesSig.InvokeMember("SetSigningTimeProcessing", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            
            ro.Result = 0; // no result, so 0
            return ro;
        }
        /// <summary>
        /// Forwards Params to the component's SetWindowSize; as with the other setters, success is
        /// assumed unless an exception is thrown.
        /// </summary>
        RpcObject methodSetWindowSize(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typeXadesSig.InvokeMember("SetWindowSize", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            
            ro.Result = 0; // no result, so 0
            return ro;
        }
        /// <summary>
        /// Uses a fresh PDF plugin instance; the level argument is at index 2 here, mapped with the
        /// same 0, 1, otherwise table as the PDF add.
        /// </summary>
        RpcObject methodCheckPDFACompliance(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);
            int p2 = (int)rpcObj.Params[2];
            string paramOLD;
            switch (p2)
            {
                case 0:
                    paramOLD = "e_Level1A";
                    break;
                case 1:
                    paramOLD = "e_Level1B";
                    break;
                default :
                    paramOLD = "e_None";
                    break;
            }
            // Same enum lookup as the PDF add; Params[2] is overwritten in place with the parsed
            // value.
            Type paramType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            rpcObj.Params[2] = Enum.Parse(paramType, paramOLD);
            
            // A nonzero result becomes the error code, with the message taken from the plugin, not
            // from the signature component.
            int rslt = (int)typePlugin.InvokeMember("CheckPDFACompliance", BindingFlags.InvokeMethod, 
                null, activatorPlug, rpcObj.Params);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, 
                    null, activatorPlug, null).ToString(), null);
            return ro;
        }
        
        /// <summary>
        /// Identical parameter handling to the compliance check; on success the converted document
        /// stays on this plugin instance for the get request for the converted PDF.
        /// </summary>
        RpcObject methodConvertToPDFA(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);
            int p2 = (int)rpcObj.Params[2];
            string paramOLD;
            switch (p2)
            {
                case 0:
                    paramOLD = "e_Level1A";
                    break;
                case 1:
                    paramOLD = "e_Level1B";
                    break;
                default :
                    paramOLD = "e_None";
                    break;
            }
            Type paramType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            rpcObj.Params[2] = Enum.Parse(paramType, paramOLD);

            // The plugin instance created above stays in activatorPlug, which propConvertedPDFA
            // reads, so the conversion must be the most recent plugin request before that get.
            int rslt = (int)typePlugin.InvokeMember("ConvertToPDFA", BindingFlags.InvokeMethod, 
                null, activatorPlug, rpcObj.Params);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, 
                    null, activatorPlug, null).ToString(), null);
            return ro;
        }
        
        /// <summary>
        /// Forwards Params to SetCertificateFilter and reports 0 without inspecting any return
        /// value.
        /// </summary>
        RpcObject methodSetCertificateFilter(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typeXadesSig.InvokeMember("SetCertificateFilter", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            
            ro.Result = 0; // no result, so 0
            return ro;
        }

        /// <summary>
        /// Whatever SetLanguage returns, including null, becomes the Result; no error code is
        /// derived from it.
        /// </summary>
        RpcObject methodSetLanguage(RpcObject rpcObj)
        {
            return new RpcObject(rpcObj.Id) { Result = 
                typeXadesSig.InvokeMember("SetLanguage", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params)};
        }

        /// <summary>
        /// Nonzero return codes are reported with the signature component's ErrorMessage, as in
        /// methodSign.
        /// </summary>
        RpcObject methodLoadConfiguration(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            int rslt = (int)typeXadesSig.InvokeMember("LoadConfiguration", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, 
                    propErrorMessage(), null);
            return ro;
        }

        /// <summary>
        /// Any non-null return is converted to a string; a null return gives error -1 with the
        /// component's message.
        /// </summary>
        RpcObject methodGetVersion(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            object rslt = typeXadesSig.InvokeMember("GetVersion", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            if (rslt != null)
                ro.Result = rslt.ToString();
            else
                ro.Error = new RpcError(-1, propErrorMessage(), null);
            return ro;
        }

        /// <summary>
        /// Shared by every failure path that reports the signature component's ErrorMessage; a null
        /// property value makes ToString throw, which InvokeMethod turns into -111.
        /// </summary>
        string propErrorMessage()
        {
            return typeXadesSig.InvokeMember("ErrorMessage", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Reads a result property from the shared signature instance; like the other string props
        /// it calls ToString, so a null value throws.
        /// </summary>
        string propSignedXmlWithEnvelope()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelope", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignedXmlWithEnvelopeBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeBase64", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignedXmlWithEnvelopeGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeGZipBase64", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignerIdentification()
        {
            return typeXadesSig.InvokeMember("SignerIdentification", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        /// <summary>
        /// Unboxes the property as DateTime; any other returned type throws InvalidCastException.
        /// </summary>
        DateTime propSigningTimeUtc()
        {
            return (DateTime)typeXadesSig.InvokeMember("SigningTimeUtc", BindingFlags.GetProperty, 
                null, activatorSig, null);
        }
        /// <summary>
        /// Reads from the plugin fields, so it depends on the last plugin request; before any
        /// plugin request typePlugin is null and this throws.
        /// </summary>
        string propConvertedPDFA()
        {
            return typePlugin.InvokeMember("ConvertedPDFA", BindingFlags.GetProperty, 
                null, activatorPlug, null).ToString();
        }
        string propSigningCertificate()
        {
            return typeXadesSig.InvokeMember("SigningCertificate", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Expects a string result from the component.
        /// </summary>
        RpcObject methodGetSignatureTimeStampRequestBase64(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            object rslt = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            // The "as string" test treats null, an empty or whitespace string and any non-string
            // result alike, all giving error -1.
            if (!String.IsNullOrWhiteSpace(rslt as string))
                ro.Result = rslt.ToString();
            else
                ro.Error = new RpcError(-1, propErrorMessage(), null);
            return ro;
        }
        /// <summary>
        /// Same return-code handling as the sign request: 0 is success, any other value is the
        /// error code.
        /// </summary>
        RpcObject methodCreateXAdESBeldebexT(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            int rslt = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexT", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            if (rslt == 0)
                ro.Result = 0;
            else
                ro.Error = new RpcError(rslt, propErrorMessage(), null);
            return ro;
        }

        /// <summary>
        /// The AndTimeStamp props read results that the component produces after the timestamp
        /// step.
        /// </summary>
        string propSignedXmlWithEnvelopeAndTimeStamp()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStamp", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignedXmlWithEnvelopeAndTimeStampBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampBase64", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignedXmlWithEnvelopeAndTimeStampGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampGZipBase64", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignatureTimeStampCert()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampCert", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Unboxed and returned as is; InvokeMethod marks it as UTC before formatting.
        /// </summary>
        DateTime propSignatureTimeStampTimeUtc()
        {
            return (DateTime)typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", BindingFlags.GetProperty, 
                null, activatorSig, null);
        }
        string propTSAIdentification()
        {
            return typeXadesSig.InvokeMember("TSAIdentification", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        string propSignatureTimeStampTokenBase64()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", BindingFlags.GetProperty, 
                null, activatorSig, null).ToString();
        }
        /// <summary>
        /// Forwards Params to SetRevocationChecking and reports 0; failures appear only as
        /// exceptions.
        /// </summary>
        RpcObject methodSetRevocationChecking(RpcObject rpcObj)
        {
            var ro = new RpcObject(rpcObj.Id);
            typeXadesSig.InvokeMember("SetRevocationChecking", BindingFlags.InvokeMethod, 
                null, activatorSig, rpcObj.Params);
            
            ro.Result = 0; // no result, so 0
            return ro;
        }
        /// <summary>
        /// Entry point for all requests; whatever path is taken, the returned RpcObject carries the
        /// request's Id.
        /// </summary>
        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            RpcObject rds = null;
            try
            {
            	// A message that already has an Error or Result is a response, not a request, so
            	// it is rejected with -111.
            	if (rpcObj.Error != null)
            		throw new Exception("wrong input: error message");
            	if (rpcObj.Result != null)
            		throw new Exception("wrong input: result message");

            	// Example: "dsigner.Sign11" becomes "Sign11", then "sign11" below, which calls
            	// methodSign with "1.1".
            	var op = rpcObj.Method.Replace(Prefix, "");
            	// Lowercasing makes method names case-insensitive after the prefix has been
            	// stripped.
            	switch(op.ToLowerInvariant())
            	{
            		// Re-initializes with the request's Id, replacing the shared instance and
            		// clearing the plugin fields.
            		case "initialize": 
            			rds = methodInitialize(rpcObj.Id);
            			break;
            		case "sign": 
            			rds = methodSign(rpcObj, "");
            			break;
            		case "sign11": 
            			rds = methodSign(rpcObj, "1.1");
            			break;
            		case "sign20": 
            			rds = methodSign(rpcObj, "2.0");
            			break;
            		case "addxmlobject":
            			rds = methodAddXmlObject(rpcObj, false);
            			break;
            		case "addxmlobject2":
            			rds = methodAddXmlObject(rpcObj, true);
            			break;
            		case "addpdfobject":
            			rds = methodAddPdfObject(rpcObj);
            			break;
            		case "addtxtobject":
            			rds = methodAddTxtObject(rpcObj);
            			break;
                    case "addpngobject":
                        rds = methodAddPngObject(rpcObj);
                        break;
                    case "setsigningtimeprocessing": 
            			rds = methodSetSetSigningTimeProcessing(rpcObj);
            			break;
                    case "setwindowsize": 
            			rds = methodSetWindowSize(rpcObj);
            			break;
                    case "checkpdfacompliance": 
            			rds = methodCheckPDFACompliance(rpcObj);
            			break;
                    case "converttopdfa": 
            			rds = methodConvertToPDFA(rpcObj);
            			break;
                    case "setcertificatefilter": 
            			rds = methodSetCertificateFilter(rpcObj);
            			break;
                    case "setlanguage": 
            			rds = methodSetLanguage(rpcObj);
            			break;
                    // The get cases wrap a single property read; any exception from the read is
                    // caught below and reported as -111.
                    case "getsignedxmlwithenvelope":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignedXmlWithEnvelope() };
                        break;
                    case "getsignedxmlwithenvelopebase64":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignedXmlWithEnvelopeBase64() };
                        break;
                    case "getsignedxmlwithenvelopegzipbase64":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignedXmlWithEnvelopeGZipBase64() };
                        break;
                    case "getsigneridentification":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignerIdentification() };
                        break;
                    case "getsigningtime":
                        DateTime dt = propSigningTimeUtc();
                        // The component's value is already UTC, so only its Kind is set; "o"
                        // gives the round-trip ISO 8601 form, ending in "Z" for UTC.
                        rds = new RpcObject(rpcObj.Id) { Result = DateTime.SpecifyKind(dt, DateTimeKind.Utc).ToString("o") };
            			break;
                    case "getconvertedpdfa":
                        rds = new RpcObject(rpcObj.Id) { Result = propConvertedPDFA() };
                        break;
                    case "getsigningcertificate":
                        rds = new RpcObject(rpcObj.Id) { Result = propSigningCertificate() };
                        break;
                    case "loadconfiguration":
                        rds = methodLoadConfiguration(rpcObj);
                        break;
                    case "getversion":
                        rds = methodGetVersion(rpcObj);
                        break;
                    case "getsignaturetimestamprequestbase64":
                        rds = methodGetSignatureTimeStampRequestBase64(rpcObj);
                        break;
                    // This request name routes to the component's CreateXAdESBeldebexT method.
                    case "createxadeszept":
                        rds = methodCreateXAdESBeldebexT(rpcObj);
                        break;
                    case "getsignedxmlwithenvelopeandtimestamp":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignedXmlWithEnvelopeAndTimeStamp() };
                        break;
                    case "getsignedxmlwithenvelopeandtimestampbase64":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignedXmlWithEnvelopeAndTimeStampBase64() };
                        break;
                    case "getsignedxmlwithenvelopeandtimestampgzipbase64":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignedXmlWithEnvelopeAndTimeStampGZipBase64() };
                        break;
                    case "getsignaturetimestampcert":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignatureTimeStampCert() };
                        break;
                    // Both names return the same value: the timestamp time marked as UTC and
                    // formatted as round-trip ISO 8601, as for the signing time above.
                    case "getsignaturetimestamptime":
                    case "getsignaturetimestamptimeutcstring":
                        DateTime dt2 = propSignatureTimeStampTimeUtc();
                        rds = new RpcObject(rpcObj.Id) { Result = DateTime.SpecifyKind(dt2, DateTimeKind.Utc).ToString("o") };
                        break;
                    case "gettsaidentification":
                        rds = new RpcObject(rpcObj.Id) { Result = propTSAIdentification() };
                        break;
                    case "getsignaturetimestamptokenbase64":
                        rds = new RpcObject(rpcObj.Id) { Result = propSignatureTimeStampTokenBase64() };
                        break;
                    case "setrevocationchecking": 
            			rds = methodSetRevocationChecking(rpcObj);
            			break;
                    // Names not listed here throw, so an unknown method ends as error -111 with op
                    // in the text.
                    default: 
            			throw new Exception("Neznama metoda=" + op);
            	}
            }
            catch(Exception e)
            {
            	// e.ToString() includes the exception type, message and stack trace; for failures
            	// inside reflected calls this is usually a TargetInvocationException wrapping the
            	// component's own exception.
            	rds = new RpcObject(rpcObj.Id);
            	rds.Error = new RpcError(-111, "DSignerXadesInvoker.InvokeMethod: exception: " + e.ToString(), "");
            }
            return rds;
        }
    }
}
