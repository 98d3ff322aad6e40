/*
 * Exposes a late-bound XAdES signing component to RPC callers. InvokeMethod strips the name
 * prefix, lowercases the rest and routes the request to a handler that calls the component through
 * reflection, passing the request's Params array through unchanged as the argument list. One
 * signer instance, created by the initialize step (which the constructor also runs), serves all
 * later calls, so objects added with the add* requests accumulate on it until sign, and the
 * getters read its state afterwards. Content objects come from format plugins resolved by ProgID,
 * and the most recently used plugin is kept in fields so that a later request can read its output.
 * InvokeMethod turns every failure into an RpcError on the response.
 */
using System;
using Lorbenia.Beldebex.DSigXadesStandalone.Utils;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigXadesStandalone.Invokers {

    /// <summary>
    /// Holds per-instance state, so a caller must send initialize, the add requests, sign and the
    /// getters to the same invoker for them to act on one signature.
    /// </summary>
    class DSignerXadesBpInvoker : IDInvoker {

        /// <summary>
        /// Signer type resolved from "DSig.XadesBpSig" during initialize; every sign, add, setting
        /// and signature getter call goes through it.
        /// </summary>
        private Type typeXadesSig;
        /// <summary>
        /// Plugin type and instance from the last add, check or convert request; each such request
        /// replaces both, and initialize resets both to null.
        /// </summary>
        private Type typePlugin;
        /// <summary>
        /// Signer instance created by initialize; added objects collect here, and sending
        /// initialize again replaces it with a fresh one that holds none of the earlier objects.
        /// </summary>
        private object activatorSig;
        private object activatorPlug;

        /// <summary>
        /// Removed from incoming method names before dispatch, so "dsignerBp.sign" and "sign" both
        /// reach the same handler.
        /// </summary>
        public static string Prefix = "dsignerBp.";


        /// <summary>
        /// Prepares the signer at construction so requests work without an explicit initialize; the
        /// RpcObject it returns is discarded, so a failure here shows up only when later calls hit
        /// a null signer type.
        /// </summary>
        public DSignerXadesBpInvoker() {
            methodInitializeBP(null);
        }

        /// <summary>
        /// Validates the request, dispatches on the method name and always returns a response
        /// carrying the request's Id, with either Result or Error set.
        /// </summary>
        public RpcObject InvokeMethod(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            string method;

            try {
                // A message that already carries an error or a result is a response, not a
                // request, so it is rejected before any dispatch.
                if (rpcObj.Error != null) {
                    throw new Exception("wrong input: error message");
                }
                if (rpcObj.Result != null) {
                    throw new Exception("wrong input: result message");
                }
                // Replace removes every occurrence of the prefix and is case-sensitive:
                // "DSIGNERBP.sign" keeps its prefix, lowercases to "dsignerbp.sign" and falls to
                // the default case. A null Method throws here and is reported as error -111.
                method = rpcObj.Method.Replace(Prefix, "");
                // Lowercasing after prefix removal makes the name match case-insensitive, so
                // "AddPdfObject" and "addpdfobject" select the same case.
                switch (method.ToLowerInvariant()) {
                    case "initialize":
                        rpcResult = methodInitializeBP(rpcObj.Id);
                        break;
                    case "sign":
                        rpcResult = methodSign(rpcObj);
                        break;
                    case "addxmlobject":
                        rpcResult = methodAddXmlBpObject(rpcObj);
                        break;
                    case "addxmlobject2":
                        rpcResult = methodAddXmlBpObject2(rpcObj);
                        break;
                    case "addpdfobject":
                        rpcResult = methodAddPdfBpObject(rpcObj);
                        break;
                    case "addtxtobject":
                        rpcResult = methodAddTxtBpObject(rpcObj);
                        break;
                    case "addpngobject":
                        rpcResult = methodAddPngBpObject(rpcObj);
                        break;
                    case "setwindowsize":
                        rpcResult = methodSetWindowSize(rpcObj);
                        break;
                    case "checkpdfacompliance":
                        rpcResult = methodCheckPDFACompliance(rpcObj);
                        break;
                    case "converttopdfa":
                        rpcResult = methodConvertToPDFA(rpcObj);
                        break;
                    case "setcertificatefilter":
                        rpcResult = methodSetCertificateFilter(rpcObj);
                        break;
                    case "setlanguage":
                        rpcResult = methodSetLanguage(rpcObj);
                        break;
                    case "getsignaturewithasicenvelopebase64":
                        // Getter cases wrap a single signer property in a new response; a null
                        // property value makes ToString throw, which the catch reports as error
                        // -111.
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignedXmlWithEnvelopeBase64();
                        break;
                    case "getsignaturewithasicenvelopegzipbase64":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignedXmlWithEnvelopeGZipBase64();
                        break;
                    case "getsigneridentification":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignerIdentification();
                        break;
                    case "getsigningtime":
                        // The helper marks an unspecified Kind as UTC first, so ToUniversalTime
                        // adds no local offset; "o" then gives a round-trip string such as
                        // "2000-01-01T10:00:00.0000000Z" for a value of 10:00.
                        DateTime signTime = propSigningTimeUtc();
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = signTime.ToUniversalTime().ToString("o");
                        break;
                    case "getconvertedpdfa":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propConvertedPDFA();
                        break;
                    case "getsigningcertificate":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSigningCertificate();
                        break;
                    case "loadconfiguration":
                        rpcResult = methodLoadConfiguration(rpcObj);
                        break;
                    case "getversion":
                        rpcResult = methodGetVersion(rpcObj);
                        break;
                    case "getsignaturetimestamprequestbase64":
                        rpcResult = methodGetSignatureTimeStampRequestBase64(rpcObj);
                        break;
                    case "createxadeszepbpt":
                        rpcResult = methodCreateXAdESBeldebexBpT(rpcObj);
                        break;
                    case "getsignatureandtimestampwithasicenvelopebase64":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignatureAndTimeStampWithASiCEnvelopeBase64();
                        break;
                    case "getsignatureandtimestampwithasicenvelopegzipbase64":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignatureAndTimeStampWithASiCEnvelopeGZipBase64();
                        break;
                    case "getsignaturetimestampcert":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignatureTimeStampCert();
                        break;
                    // Both names map to the same handler and yield the same ISO string.
                    case "getsignaturetimestamptime":
                    case "getsignaturetimestamptimeutcstring":
                        DateTime signTimeTime = propSignatureTimeStampTimeUtc();
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = signTimeTime.ToUniversalTime().ToString("o");
                        break;
                    case "gettsaidentification":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propTSAIdentification();
                        break;
                    case "getsignaturetimestamptokenbase64":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = propSignatureTimeStampTokenBase64();
                        break;
                    case "setrevocationchecking":
                        rpcResult = methodSetRevocationChecking(rpcObj);
                        break;
                    // Unknown names throw so that the catch below reports them with the same -111
                    // code as every other unexpected failure.
                    default:
                        throw new Exception("Neznama metoda: " + method);
                }
            }
            catch (Exception ex) {
                // A fresh response drops any partial Result set before the exception; the full
                // exception text, stack trace included, goes into the error message.
                rpcResult = new RpcObject(rpcObj.Id);
                rpcResult.Error = new RpcError(-111, "DSignerXadesBpInvoker.InvokeMethod: unexcepted exception: " + ex.ToString(), "");
            }
            return rpcResult;
        }

        /// <summary>
        /// Checks that every plugin the handlers need can be resolved, then creates a new signer
        /// instance. Returns Result 0 on success, or error -110 with Result null if any lookup or
        /// the instance creation throws; rpcId is null when the constructor calls it.
        /// </summary>
        private RpcObject methodInitializeBP(int? rpcId) {

            RpcObject rpcResult = new RpcObject(rpcId);

            try {
                // verify that everything compile properly
                Type xmlPluginType = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
                // Reading the third parameter type of CheckPDFACompliance fails early if the PDF
                // plugin lacks that method or has fewer than three parameters, the same reflection
                // the PDF handlers depend on later.
                Type protocolType = xmlPluginType.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType; // BP version

                // The XML, text and PNG lookups only prove the ProgIDs resolve; each result
                // overwrites the same local and is not kept.
                xmlPluginType = ProgIdTypes.GetTypeFromProgID("DSig.XmlBpPlugin", true);
                xmlPluginType = ProgIdTypes.GetTypeFromProgID("DSig.TxtBpPlugin", true);
                xmlPluginType = ProgIdTypes.GetTypeFromProgID("DSig.PngBpPlugin", true);
                typeXadesSig = ProgIdTypes.GetTypeFromProgID("DSig.XadesBpSig", true);

                // Creating the signer here means all objects added afterwards start from an empty
                // instance.
                activatorSig = Activator.CreateInstance(typeXadesSig);
                // Clearing the plugin fields means a getconvertedpdfa sent after initialize but
                // before any convert request fails on a null type instead of reading an older
                // plugin.
                typePlugin = null;
                activatorPlug = null;
                rpcResult.Result = 0;

                return rpcResult;
            }
            catch {
                // Any exception, whatever its kind, becomes the same generic -110 error; the
                // exception detail is not passed on.
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-110,
                    "DSignerXadesInvoker.methodInitialize: Some component is not available.", null);
                return rpcResult;
            }

        }

        /// <summary>
        /// Asks the signer to sign the objects added so far, passing the request parameters as the
        /// arguments.
        /// </summary>
        private RpcObject methodSign(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            // The (int) unboxing needs the component to return a boxed int; any other return type
            // throws InvalidCastException, which the dispatcher reports as -111.
            int err = (int)typeXadesSig.InvokeMember("Sign",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            // Zero means success; any other value is passed to the caller as the error code,
            // together with the signer's ErrorMessage.
            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Uses the XML plugin's CreateObject to build a content object from the request parameters
        /// and adds it to the signer. A null object gives error -102 with the plugin's message;
        /// otherwise the AddObject code gives Result 0 or an error.
        /// </summary>
        private RpcObject methodAddXmlBpObject(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            // A new plugin instance per request, so no object or error state carries over from an
            // earlier add.
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object pdfObject = typePlugin.InvokeMember("CreateObject",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            // Null signals failure on the plugin side; the message is read from this plugin
            // instance, not from the signer.
            if (pdfObject == null) {
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-102,
                    "DSignerXadesBpInvoker.InvokeMethod.CreateObject: " +
                    typePlugin.InvokeMember("ErrorMessage",
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResult;
            }

            // AddObject takes the plugin-built object as its single argument.
            object[] xAdESBpArg = { pdfObject };

            int err = (int)typeXadesSig.InvokeMember("AddObject",
                BindingFlags.InvokeMethod, null, activatorSig, xAdESBpArg);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Same flow as addxmlobject, but calls CreateObject2, which takes whatever parameter list
        /// the caller sends for that variant; failures also use code -102.
        /// </summary>
        private RpcObject methodAddXmlBpObject2(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object dataObject = typePlugin.InvokeMember("CreateObject2",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (dataObject == null) {
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-102,
                    "DSignerXadesBpInvoker.InvokeMethod.CreateObject2: " +
                    typePlugin.InvokeMember("ErrorMessage",
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResult;
            }

            object[] xAdESBpArg = { dataObject };

            int err = (int)typeXadesSig.InvokeMember("AddObject",
                BindingFlags.InvokeMethod, null, activatorSig, xAdESBpArg);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Builds a PDF content object and adds it to the signer. Params[5] is a numeric
        /// conformance level that is converted to the plugin's enum before CreateObject runs; a
        /// null object gives error -103.
        /// </summary>
        private RpcObject methodAddPdfBpObject(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // protocol translation
            int protocol = (int)rpcObj.Params[5];
            string protocolStr;
            // Params[5] must be a boxed int, since unboxing to int fails for a long or a string.
            // Mapping: 0 gives e_Level1A, 1 gives e_Level1B, and any other value, such as 7 or -1,
            // gives e_None.
            switch (protocol) {
                case 0:
                    protocolStr = "e_Level1A";
                    break;
                case 1:
                    protocolStr = "e_Level1B";
                    break;
                default:
                    protocolStr = "e_None";
                    break;
            }
            // parameter string to enum translation
            Type protocolType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType; // BP version
            // The enum type is borrowed from CheckPDFACompliance's third parameter, so the names
            // above must exist on that type or Enum.Parse throws. The caller's Params array is
            // changed in place, so slot 5 holds the enum value after this call.
            rpcObj.Params[5] = Enum.Parse(protocolType, protocolStr);

            // Plain RPC data cannot carry the component's enum, which is why slot 5 had to be
            // replaced before this call.
            object pdfObject = typePlugin.InvokeMember("CreateObject",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (pdfObject == null) {
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-103,
                    "DSignerXadesBpInvoker.methodAddPdfObject.CreateObject: " +
                    typePlugin.InvokeMember("ErrorMessage", 
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResult;
            }

            object[] xAdESBpArg = { pdfObject };

            int err = (int)typeXadesSig.InvokeMember("AddObject",
                BindingFlags.InvokeMethod, null, activatorSig, xAdESBpArg);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Builds a text content object with the text plugin and adds it to the signer; a null
        /// object gives error -104.
        /// </summary>
        private RpcObject methodAddTxtBpObject(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.TxtBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object txtObject = typePlugin.InvokeMember("CreateObject",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (txtObject == null) {
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-104,
                    "DSignerXadesBpInvoker.methodAddTxtObject.CreateObject: " +
                    typePlugin.InvokeMember("ErrorMessage",
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResult;
            }

            object[] xAdESBpArg = { txtObject };

            int err = (int)typeXadesSig.InvokeMember("AddObject",
                BindingFlags.InvokeMethod, null, activatorSig, xAdESBpArg);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Builds a PNG content object with the PNG plugin and adds it to the signer; a null object
        /// gives error -105.
        /// </summary>
        private RpcObject methodAddPngBpObject(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PngBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object pngObject = typePlugin.InvokeMember("CreateObject",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (pngObject == null) {
                rpcResult.Result = null;
                rpcResult.Error = new RpcError(-105,
                    "DSignerXadesBpInvoker.methodAddPngObject.CreateObject: " +
                    typePlugin.InvokeMember("ErrorMessage",
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResult;
            }

            object[] xAdESBpArg = { pngObject };

            int err = (int)typeXadesSig.InvokeMember("AddObject",
                BindingFlags.InvokeMethod, null, activatorSig, xAdESBpArg);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Passes the parameters to the signer's SetWindowSize and reports 0 whatever it returns;
        /// only an exception produces an error.
        /// </summary>
        private RpcObject methodSetWindowSize(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typeXadesSig.InvokeMember("SetWindowSize",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);
            rpcResult.Result = 0;

            return rpcResult;
        }

        /// <summary>
        /// Runs the PDF plugin's compliance check with Params[2] converted from 0, 1 or another
        /// number to the conformance enum, using the same mapping as addpdfobject. A nonzero result
        /// becomes the error code with the plugin's message.
        /// </summary>
        private RpcObject methodCheckPDFACompliance(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // protocol translation
            int protocol = (int)rpcObj.Params[2];
            string protocolStr;
            // Here the level sits in slot 2, matching the parameter whose type supplies the enum;
            // it must also be a boxed int.
            switch (protocol) {
                case 0:
                    protocolStr = "e_Level1A";
                    break;
                case 1:
                    protocolStr = "e_Level1B";
                    break;
                default:
                    protocolStr = "e_None";
                    break;
            }
            // parameter string to enum translation
            Type protocolType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType; // BP version
            // Overwrites the caller's Params[2] with the parsed enum value.
            rpcObj.Params[2] = Enum.Parse(protocolType, protocolStr);

            int err = (int)typePlugin.InvokeMember("CheckPDFACompliance",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                // Errors from PDF checks and conversion come from the plugin's ErrorMessage, since
                // the signer is not involved.
                rpcResult.Error = new RpcError(err, typePlugin.InvokeMember("ErrorMessage", 
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Converts a PDF to the chosen conformance level with a new PDF plugin instance. That
        /// instance stays in the fields so getconvertedpdfa can read ConvertedPDFA from it; any
        /// add, check or convert request in between replaces it.
        /// </summary>
        private RpcObject methodConvertToPDFA(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // protocol translation
            int protocol = (int)rpcObj.Params[2];
            string protocolStr;
            switch (protocol) {
                case 0:
                    protocolStr = "e_Level1A";
                    break;
                case 1:
                    protocolStr = "e_Level1B";
                    break;
                default:
                    protocolStr = "e_None";
                    break;
            }
            // parameter string to enum translation
            Type protocolType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType; // BP version
            rpcObj.Params[2] = Enum.Parse(protocolType, protocolStr);

            // Params[2] already holds the enum here, parsed the same way as for the compliance
            // check.
            int err = (int)typePlugin.InvokeMember("ConvertToPDFA",
                BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, typePlugin.InvokeMember("ErrorMessage",
                    BindingFlags.GetProperty, null, activatorPlug, null).ToString(), null);
            }

            return rpcResult;
        }
        

        /// <summary>
        /// Forwards the filter parameters to the signer and reports 0; the signer's return value,
        /// if any, is not inspected.
        /// </summary>
        private RpcObject methodSetCertificateFilter(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typeXadesSig.InvokeMember("SetCertificateFilter",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);
            rpcResult.Result = 0;

            return rpcResult;
        }

        /// <summary>
        /// The signer's return value becomes the Result as is, with no success or error check.
        /// </summary>
        private RpcObject methodSetLanguage(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            rpcResult.Result = typeXadesSig.InvokeMember("SetLanguage",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            return rpcResult;
        }

        /// <summary>
        /// Loads configuration into the signer; a nonzero return becomes the error code with the
        /// signer's message.
        /// </summary>
        private RpcObject methodLoadConfiguration(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            int err = (int)typeXadesSig.InvokeMember("LoadConfiguration",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Returns the signer's GetVersion value as a string; a null value gives error -1 with the
        /// signer's message.
        /// </summary>
        private RpcObject methodGetVersion(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            var version = typeXadesSig.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null,
                activatorSig, rpcObj.Params);

            if (version != null) {
                rpcResult.Result = version.ToString();
            }
            else {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Reads the signer's last error text; used by every signer-side handler, so it reflects
        /// whichever signer call ran last.
        /// </summary>
        private string propErrorMessage() {
            return typeXadesSig.InvokeMember("ErrorMessage",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Getters here read properties of the current signer with no arguments and return their
        /// string form; they only make sense after the operation that fills them.
        /// </summary>
        private string propSignedXmlWithEnvelopeBase64() {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeBase64",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignedXmlWithEnvelopeGZipBase64() {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeGZipBase64",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignerIdentification() {
            return typeXadesSig.InvokeMember("SignerIdentification",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// The property must return a boxed DateTime, or the cast throws. An Unspecified Kind is
        /// treated as UTC, while Utc and Local values are returned unchanged for the dispatcher's
        /// ToUniversalTime to handle.
        /// </summary>
        private DateTime propSigningTimeUtc() {
            var result = typeXadesSig.InvokeMember("SigningTimeUtc",
                BindingFlags.GetProperty, null, activatorSig, null);
            
            DateTime time = (DateTime)result;
            return time.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(time, DateTimeKind.Utc) : time;
        }

        /// <summary>
        /// Reads from the plugin instance, not the signer, so it depends on the converttopdfa
        /// request that left that instance in the fields.
        /// </summary>
        private string propConvertedPDFA() {
            return typePlugin.InvokeMember("ConvertedPDFA",
                BindingFlags.GetProperty, null, activatorPlug, null).ToString();
        }

        private string propSigningCertificate() {
            return typeXadesSig.InvokeMember("SigningCertificate",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Asks the signer for a timestamp request in Base64; a result that is not a string, or is
        /// empty or whitespace, becomes error -1 with the signer's message.
        /// </summary>
        private RpcObject methodGetSignatureTimeStampRequestBase64(RpcObject rpcObj) {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            var result = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            // The "as string" check makes a non-string result count as missing instead of
            // converting it.
            if (!string.IsNullOrWhiteSpace(result as string)) {
                rpcResult.Result = result.ToString();
            }
            else {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }

            return rpcResult;
        }

        private RpcObject methodGetSignatureTimeStampRequestBase64_2(RpcObject rpcObj) {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            var result = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64_2",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (!string.IsNullOrWhiteSpace(result as string)) {
                rpcResult.Result = result.ToString();
            }
            else {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Calls the signer's CreateXAdESBeldebexBpT with the request parameters; zero gives Result
        /// 0, and any other value is returned as the error code with the signer's message.
        /// </summary>
        private RpcObject methodCreateXAdESBeldebexBpT(RpcObject rpcObj) {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            int err = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexBpT", BindingFlags.InvokeMethod, null,
                activatorSig, rpcObj.Params);

            if (err == 0) {
                rpcResult.Result = 0;
            }
            else {
                rpcResult.Error = new RpcError(err, propErrorMessage(), null);
            }

            return rpcResult;
        }

        /// <summary>
        /// Envelope getters for the timestamped signature; like the plain ones, they read signer
        /// properties and throw if the value is null.
        /// </summary>
        private string propSignatureAndTimeStampWithASiCEnvelopeBase64() {
            return typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeBase64",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignatureAndTimeStampWithASiCEnvelopeGZipBase64() {
            return typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeGZipBase64",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignatureTimeStampCert() {
            return typeXadesSig.InvokeMember("SignatureTimeStampCert",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Same rule as the signing time: an unspecified Kind is marked as UTC so the dispatcher's
        /// conversion keeps the clock value as it is.
        /// </summary>
        private DateTime propSignatureTimeStampTimeUtc() {
            var result = typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc",
                BindingFlags.GetProperty, null, activatorSig, null);

            DateTime time = (DateTime)result;
            return time.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(time, DateTimeKind.Utc) : time;
        }

        private string propTSAIdentification() {
            return typeXadesSig.InvokeMember("TSAIdentification",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignatureTimeStampTokenBase64() {
            return typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64",
                BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Forwards the revocation setting to the signer and reports 0 unless the call throws.
        /// </summary>
        private RpcObject methodSetRevocationChecking(RpcObject rpcObj) {

            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            typeXadesSig.InvokeMember("SetRevocationChecking",
                BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);
            rpcResult.Result = 0;

            return rpcResult;
        }
    }

}
