/*
 * Dispatches RPC requests to a COM signing component and its per-format plugins, which are found
 * by ProgID and driven entirely through reflection. InvokeMethod strips the prefix, lowercases the
 * method name and routes it to a private method. That method creates or reuses a COM instance,
 * calls the matching member with the request's Params array, and wraps the outcome into a response
 * carrying the same Id. One signer instance, created at construction and replaced by "initialize",
 * builds up state across calls: each add request has a fresh plugin build an object and hands it
 * to the signer through AddObject, and signing and the getters then read from the signer. The most
 * recent plugin instance is also kept, so getconvertedpdfa reads whatever plugin ran last, and any
 * exception during dispatch is returned as error -111 instead of escaping.
 */
using System;
using Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Invokers
{
    /// <summary>
    /// Each instance owns its own signer object, so state built by one request (added objects,
    /// loaded configuration) is visible only to later requests on the same instance.
    /// </summary>
    class DSignerXadesBpInvoker : IDInvoker
    {
        /// <summary>
        /// Resolved from the signer ProgID during initialization; it stays null when the
        /// constructor's initialization fails before reaching it, and then every signer call throws
        /// and is reported as -111.
        /// </summary>
        private Type typeXadesSig = null;
        /// <summary>
        /// Type of the plugin created by the most recent add, check or convert request; each
        /// initialization resets it to null.
        /// </summary>
        private Type typePlugin = null;

        /// <summary>
        /// Signer COM instance that every signer member is invoked on; objects passed to AddObject
        /// accumulate in it until initialize replaces it.
        /// </summary>
        private object activatorSig = null;
        /// <summary>
        /// Plugin instance paired with typePlugin; a fresh one is created on every plugin request,
        /// so only the latest one stays reachable.
        /// </summary>
        private object activatorPlug = null;

        /// <summary>
        /// InvokeMethod removes this text with a case-sensitive Replace, so "dsignerbp.sign"
        /// (lowercase b) is not stripped and falls to the unknown-method branch.
        /// </summary>
        public static string Prefix = "dsignerBp.";      //prefix pro metody rozpoznavajici volani BP signeru


        public DSignerXadesBpInvoker()
            : base()
        {
            // The response is discarded, so a failure here is silent; the caller finds out only
            // through later errors or by calling "initialize" explicitly, which returns -110 if a
            // component is still missing.
            methodInitializeBP(null);
        }

        /// <summary>
        /// Zpracovava prichozi RCP pozadavek a vraci odpoved
        /// Rozlisuje se podle jmena metody, u dsigneru podle prefixu
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            // Created up front so every branch can reuse the request Id.
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            try
            {

                #region ****** kontrola chybnych dat

                // A message carrying Error or Result is a response, not a request, so it is
                // rejected before dispatch; the thrown exception becomes error -111 in the catch
                // below.
                if (rpcObj.Error != null)
                {
                    throw new Exception("wrong input: error message");
                }

                if (rpcObj.Result != null)
                {
                    throw new Exception("wrong input: result message");
                }

                #endregion

                // Replace removes every occurrence, not only a leading one. For example,
                // "dsignerBp.sign" becomes "sign", and a name without the prefix is used as is, so
                // plain "sign" is accepted too. A null Method throws here and is reported as -111.
                string methodNameUpper = rpcObj.Method.Replace(DSignerXadesBpInvoker.Prefix, "");

                // Only the comparison is case-insensitive; the unknown-method message shows the
                // name with its original casing.
                switch (methodNameUpper.ToLowerInvariant())            //z duvodu shody SafeArray z VBS a C# metody musi mit shodna jmena ako v COM objektu!
                {

                    // Re-running initialization replaces the signer instance and clears the plugin
                    // fields, so every later call goes to a fresh signer.
                    case "initialize":
                        rpcResponse = methodInitializeBP(rpcObj.Id);
                        break;
                    case "sign":
                        // Params are passed through unchanged as the COM argument list; their
                        // count and types must match the signer's Sign member, or InvokeMember
                        // throws.
                        rpcResponse = methodSign(rpcObj);    //n metoda signeru
                        break;
                    // Both XML variants build the object through the XML plugin, but they call
                    // different plugin members with the same Params array.
                    case "addxmlobject":
                        rpcResponse = methodAddXmlBpObject(rpcObj);
                        break;

                    case "addxmlobject2":
                        rpcResponse = methodAddXmlBpObject2(rpcObj);
                        break;

                    // The PDF path rewrites Params[5] from an integer to the plugin's level enum
                    // before calling the plugin.
                    case "addpdfobject":
                        rpcResponse = methodAddPdfBpObject(rpcObj);
                        break;
                    case "addtxtobject":
                        rpcResponse = methodAddTxtBpObject(rpcObj);
                        break;
                    case "addpngobject":
                        rpcResponse = methodAddPngBpObject(rpcObj);
                        break;

                    case "addanyobject":
                        rpcResponse = methodAddAnyBpObject(rpcObj);
                        break;

                    case "setwindowsize":
                        rpcResponse = methodSetWindowSize(rpcObj);
                        break;
                    case "checkpdfacompliance":
                        rpcResponse = methodCheckPDFACompliance(rpcObj);           //n validace pdfA
                        break;
                    case "converttopdfa":
                        rpcResponse = methodConvertToPDFA(rpcObj);                 //n konverze na pdfA
                        break;
                    case "setcertificatefilter":
                        rpcResponse = methodSetCertificateFilter(rpcObj);
                        break;
                    case "setlanguage":
                        rpcResponse = methodSetLanguage(rpcObj);
                        break;
                    
                    // Getter cases read a signer property directly and put its string form into
                    // Result; a null property value makes ToString throw, which is reported as
                    // -111.
                    case "getsignaturewithasicenvelopebase64":                    //n zabalene podepsane dokumenty
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignedXmlWithEnvelopeBase64();
                        break;
                    case "getsignaturewithasicenvelopegzipbase64":                //n zabalene GZIP podepsane dokumenty
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignedXmlWithEnvelopeGZipBase64();
                        break;

                    case "getsigneridentification":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignerIdentification();
                        break;

                    case "getsigningtime":
                        DateTime signTime = this.propSigningTimeUtc();
                        rpcResponse = new RpcObject(rpcObj.Id);
                        // SpecifyKind only relabels the value as UTC without shifting it, so the
                        // "o" format always emits a round-trip ISO 8601 string ending in "Z", even
                        // when the signer returned an Unspecified kind.
                        rpcResponse.Result = DateTime.SpecifyKind(signTime, DateTimeKind.Utc).ToString("o");
                        break;

                    // Reads ConvertedPDFA from the plugin instance created by the last plugin
                    // request, so it must follow converttopdfa on the same invoker; right after
                    // initialize, typePlugin is null and the request ends as -111.
                    case "getconvertedpdfa":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propConvertedPDFA();
                        break;

                    case "getsigningcertificate":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSigningCertificate();
                        break;

                    case "loadconfiguration":
                        rpcResponse = methodLoadConfiguration(rpcObj);
                        break;

                    case "getversion":
                        rpcResponse = methodGetVersion(rpcObj);
                        break;

                    case "getsignaturetimestamprequestbase64":
                        rpcResponse = methodGetSignatureTimeStampRequestBase64(rpcObj);
                        break;

                    case "createxadeszepbpt":
                        rpcResponse = methodCreateXAdESBeldebexBpT(rpcObj);
                        break;

                    case "getsignatureandtimestampwithasicenvelopebase64":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignatureAndTimeStampWithASiCEnvelopeBase64();
                        break;
                    case "getsignatureandtimestampwithasicenvelopegzipbase64":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignatureAndTimeStampWithASiCEnvelopeGZipBase64();
                        break;

                    case "getsignaturetimestampcert":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignatureTimeStampCert();
                        break;

                    // Both names share one handler and return the timestamp time formatted the
                    // same way as the signing time.
                    case "getsignaturetimestamptimeutcstring":
                    case "getsignaturetimestamptime":
                        DateTime timestampTime = this.propSignatureTimeStampTimeUtc();
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = DateTime.SpecifyKind(timestampTime, DateTimeKind.Utc).ToString("o");
                        break;

                    case "gettsaidentification":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propTSAIdentification();
                        break;

                    case "getsignaturetimestamptokenbase64":
                        rpcResponse = new RpcObject(rpcObj.Id);
                        rpcResponse.Result = this.propSignatureTimeStampTokenBase64();
                        break;

                    case "setrevocationchecking":
                        rpcResponse = methodSetRevocationChecking(rpcObj);
                        break;

                    case "disablemobilesigning":
                        rpcResponse = methodDisableMobileSigning(rpcObj);
                        break;

                    // Thrown rather than returned, so an unknown name is reported through the same
                    // -111 error path as every other failure.
                    default:
                        throw new Exception("Neznama metoda: " + methodNameUpper);
                }
                return rpcResponse;
            }
            catch (Exception ex)
            {
                // A fresh response replaces any partial one; ex.ToString puts the exception type,
                // message and stack trace into the error text.
                rpcResponse = new RpcObject(rpcObj.Id);
                rpcResponse.Error = new RpcError(-111, "DSignerXadesBpInvoker.InvokeMethod: unexcepted exception: " + ex.ToString(), "");
            }
            return rpcResponse;
        }



        #region **************************************** vnitrni privatni metody


        /// <summary>
        /// Inicializace.
        /// </summary>
        /// <param name="rpcId">unikatni identifikace RPC requestu</param>       
        /// <returns>true pokud o.k.</returns>
        private RpcObject methodInitializeBP(int? rpcId)
        {
            // The constructor also calls this with a null Id and discards the response.
            RpcObject rpcResponse = new RpcObject(rpcId);

            try
            {
                // Each lookup with throwOnError set to true throws when the component is not
                // registered, so these calls serve as availability checks for the plugins; the
                // returned types are not stored.
                Type typeTestBp = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
                System.Reflection.MethodInfo miCheckPDFACompliance = typeTestBp.GetMethod("CheckPDFACompliance");
                // Takes the plugin's level enum type from the third parameter of
                // CheckPDFACompliance; a member with fewer parameters makes this index throw, and
                // initialization then fails with -110.
                Type paramPlugConversionLevelType = miCheckPDFACompliance.GetParameters()[2].ParameterType; //index 2 jako 3. param.: plugin.CheckPDFACompliance(false, false, e_PDFA_Level.e_Level1B)
                typeTestBp = ProgIdTypes.GetTypeFromProgID("DSig.XmlBpPlugin", true);
                typeTestBp = ProgIdTypes.GetTypeFromProgID("DSig.TxtBpPlugin", true);
                typeTestBp = ProgIdTypes.GetTypeFromProgID("DSig.PngBpPlugin", true);
                // Resolved only after all plugin checks pass, so a failed check leaves the field
                // at its previous value (null on the first run).
                typeXadesSig = ProgIdTypes.GetTypeFromProgID("DSig.XadesBpSig", true);

                // Creates the instance that all later signer calls target; after a
                // re-initialization the previous instance is no longer referenced here.
                activatorSig = Activator.CreateInstance(typeXadesSig);
                // With the plugin fields cleared, ConvertedPDFA cannot be read until a plugin
                // request runs again.
                typePlugin = null;
                activatorPlug = null;

                rpcResponse.Result = 0;
                return rpcResponse;
            }
            catch (Exception)
            {
                // Every exception, whichever component was missing, collapses into the single code
                // -110 with no detail.
                rpcResponse.Result = null;
                rpcResponse.Error = new RpcError(-110, "DSignerXadesBpInvoker.methodInitializeBP: Any component is not available.", null);
                return rpcResponse;
            }

        }


        /// <summary>
        /// realizuje podepisovaci metodu, podle parametru
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodSign(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // Sign reports an integer code: 0 means success, and any other value is forwarded as
            // the RPC error code with the signer's ErrorMessage. The unboxing cast requires the
            // COM member to return an int.
            int result = (int)typeXadesSig.InvokeMember("Sign", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (result == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(result, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

       /// <summary>
        /// Prida object XML do podpisu - na vstupu je XML document (pripadny dalsi parametr typu docType)
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodAddXmlBpObject(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // A new plugin instance is created for every add request and stored in the shared
            // fields, replacing the previous one.
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // CreateObject receives the whole Params array, and a null return signals failure; the
            // failure text is then read from this same plugin instance.
            object result = typePlugin.InvokeMember("CreateObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == null)
            {
                rpcResponse.Result = null;
                rpcResponse.Error = new RpcError(-102, "DSignerXadesBpInvoker.methodAddXmlBpObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResponse;
            }

            object[] paramsXadesSig = { result };
            // Hands the plugin-built object to the signer, which keeps it for the later Sign call;
            // a return of 0 means it was accepted.
            int resultObj = (int)typeXadesSig.InvokeMember("AddObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, paramsXadesSig);

            if (resultObj == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(resultObj, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// Same flow as methodAddXmlBpObject but through the plugin's CreateObject2 member; a
        /// plugin failure still reports code -102.
        /// </summary>
        private RpcObject methodAddXmlBpObject2(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.XmlBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object result = typePlugin.InvokeMember("CreateObject2", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == null)
            {
                rpcResponse.Result = null;
                rpcResponse.Error = new RpcError(-102, "DSignerXadesBpInvoker.methodAddXmlBpObject2.CreateObject2: " + typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResponse;
            }

            object[] paramsXadesSig = { result };
            int resultObj = (int)typeXadesSig.InvokeMember("AddObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, paramsXadesSig);

            if (resultObj == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(resultObj, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// Prida object PDF do podpisu - vznikne interni PdfAPlugin a pokusi se v nem provest Validaci, Konversi.
        /// Na vstupu predpoklada PDF document (pripadny dalsi parametr typu docType)
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodAddPdfBpObject(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // Created before the enum conversion because the enum type is read from this plugin's
            // CheckPDFACompliance signature.
            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            #region **** Konverze stringove enumerace na typ parametru v SafeArray pro CheckPDFACompliance
            string levelStr;
            // Params[5] must hold a boxed int, or the cast throws and the request ends as -111.
            // For example, 4 becomes "e_Level2B"; 2 has no case, so 2, negative values and values
            // above 8 all become "e_None".
            switch ((int)rpcObj.Params[5])
            {
                case 0: levelStr = "e_Level1A"; break;
                case 1: levelStr = "e_Level1B"; break;
                case 3: levelStr = "e_Level2A"; break;
                case 4: levelStr = "e_Level2B"; break;
                case 5: levelStr = "e_Level2U"; break;
                case 6: levelStr = "e_Level3A"; break;
                case 7: levelStr = "e_Level3B"; break;
                case 8: levelStr = "e_Level3U"; break;
                default: levelStr = "e_None"; break;
            }
            System.Reflection.MethodInfo miCheckPDFACompliance = typePlugin.GetMethod("CheckPDFACompliance");
            Type paramPlugConversionLevelType = miCheckPDFACompliance.GetParameters()[2].ParameterType; //index 2 jako 3. param.: plugin.CheckPDFACompliance(false, false, e_PDFA_Level.e_Level1B)
            // Enum.Parse converts by member name into the plugin's own enum type, so these names
            // must exist there, or ArgumentException is thrown. The caller's Params array is
            // changed in place, so Params[5] holds the enum value afterwards.
            rpcObj.Params[5] = Enum.Parse(paramPlugConversionLevelType, levelStr);
            #endregion

            object result = typePlugin.InvokeMember("CreateObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == null)
            {
                rpcResponse.Result = null;
                // Code -103 marks a PDF plugin failure, as opposed to the signer's own codes from
                // AddObject below.
                rpcResponse.Error = new RpcError(-103, "DSignerXadesBpInvoker.methodAddPdfObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResponse;
            }

            object[] paramsXadesSig = { result };
            int resultObj = (int)typeXadesSig.InvokeMember("AddObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, paramsXadesSig);

            if (resultObj == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(resultObj, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// Text variant of the add flow; it reports a plugin failure as -104 and converts no
        /// parameters.
        /// </summary>
        private RpcObject methodAddTxtBpObject(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.TxtBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object result = typePlugin.InvokeMember("CreateObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == null)
            {
                rpcResponse.Result = null;
                rpcResponse.Error = new RpcError(-104, "DSignerXadesBpInvoker.methodAddTxtObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResponse;
            }

            object[] paramsXadesSig = { result };
            int resultObj = (int)typeXadesSig.InvokeMember("AddObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, paramsXadesSig);

            if (resultObj == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(resultObj, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// PNG variant of the add flow; plugin failures report -105.
        /// </summary>
        private RpcObject methodAddPngBpObject(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PngBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object result = typePlugin.InvokeMember("CreateObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == null)
            {
                rpcResponse.Result = null;
                rpcResponse.Error = new RpcError(-105, "DSignerXadesBpInvoker.methodAddPngObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResponse;
            }

            object[] paramsXadesSig = { result };
            int resultObj = (int)typeXadesSig.InvokeMember("AddObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, paramsXadesSig);

            if (resultObj == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(resultObj, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// Generic variant of the add flow with its own plugin ProgID.
        /// </summary>
        private RpcObject methodAddAnyBpObject(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.AnyObjectBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object result = typePlugin.InvokeMember("CreateObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == null)
            {
                rpcResponse.Result = null;
                // Reuses -105, the PNG code, so only the method name in the message text tells the
                // two failures apart.
                rpcResponse.Error = new RpcError(-105, "DSignerXadesBpInvoker.methodAddAnyBpObject.CreateObject: " + typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), "");
                return rpcResponse;
            }

            object[] paramsXadesSig = { result };
            int resultObj = (int)typeXadesSig.InvokeMember("AddObject", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, paramsXadesSig);

            if (resultObj == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(resultObj, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// set velikost okna pro visualizaci WYSIWYS
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodSetWindowSize(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // The COM return value is ignored and Result is set to 0; only an exception produces
            // an error, through InvokeMethod's -111.
            typeXadesSig.InvokeMember("SetWindowSize", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            rpcResponse.Result = 0;
            return rpcResponse;
        }


        /// <summary>
        /// Validace PDF dokumentu
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodCheckPDFACompliance(RpcObject rpcObj)
        {
            // Creates its own plugin instance, separate from any made by an add request, and
            // stores it in the shared fields.
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            #region **** Konverze stringove enumerace na typ parametru v SafeArray pro CheckPDFACompliance
            string levelStr;
            // The level is the third element, Params[2], matching the enum parameter's position in
            // CheckPDFACompliance; the mapping, including "e_None" for 2 or unlisted values, is
            // the same as in methodAddPdfBpObject.
            switch ((int)rpcObj.Params[2])
            {
                case 0: levelStr = "e_Level1A"; break;
                case 1: levelStr = "e_Level1B"; break;
                case 3: levelStr = "e_Level2A"; break;
                case 4: levelStr = "e_Level2B"; break;
                case 5: levelStr = "e_Level2U"; break;
                case 6: levelStr = "e_Level3A"; break;
                case 7: levelStr = "e_Level3B"; break;
                case 8: levelStr = "e_Level3U"; break;
                default: levelStr = "e_None"; break;
            }
            System.Reflection.MethodInfo miCheckPDFACompliance = typePlugin.GetMethod("CheckPDFACompliance");
            Type paramPlugConversionLevelType = miCheckPDFACompliance.GetParameters()[2].ParameterType; //index 2 jako 3. param.: plugin.CheckPDFACompliance(false, false, e_PDFA_Level.e_Level1B)
            rpcObj.Params[2] = Enum.Parse(paramPlugConversionLevelType, levelStr);
            #endregion

            // A nonzero code is returned as the RPC error code together with the plugin's
            // ErrorMessage, not the signer's.
            int result = (int)typePlugin.InvokeMember("CheckPDFACompliance", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);

            if (result == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(result, typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), null);
            }

            return rpcResponse;
        }


        /// <summary>
        /// Konverze PDF dokumentu
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodConvertToPDFA(RpcObject rpcObj)
        {
            // The plugin created here stays in the shared fields, and getconvertedpdfa later reads
            // ConvertedPDFA from it.
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typePlugin = ProgIdTypes.GetTypeFromProgID("DSig.PdfBpPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            #region **** Konverze stringove enumerace na typ parametru v SafeArray pro ConvertToPDFA
            string levelStr;
            switch ((int)rpcObj.Params[2])
            {
                case 0: levelStr = "e_Level1A"; break;
                case 1: levelStr = "e_Level1B"; break;
                case 3: levelStr = "e_Level2A"; break;
                case 4: levelStr = "e_Level2B"; break;
                case 5: levelStr = "e_Level2U"; break;
                case 6: levelStr = "e_Level3A"; break;
                case 7: levelStr = "e_Level3B"; break;
                case 8: levelStr = "e_Level3U"; break;
                default: levelStr = "e_None"; break;
            }
            // The enum type is taken from CheckPDFACompliance's third parameter, and the converted
            // Params[2] is then passed to ConvertToPDFA, so both members must share that enum type
            // in that position.
            System.Reflection.MethodInfo miCheckPDFACompliance = typePlugin.GetMethod("CheckPDFACompliance");
            Type paramPlugConversionLevelType = miCheckPDFACompliance.GetParameters()[2].ParameterType; //index 2 jako 3. param.:plugin.ConvertToPDFA(false, false, e_PDFA_Level.e_Level1B)
            rpcObj.Params[2] = Enum.Parse(paramPlugConversionLevelType, levelStr);
            #endregion    

            int result = (int)typePlugin.InvokeMember("ConvertToPDFA", System.Reflection.BindingFlags.InvokeMethod, null, activatorPlug, rpcObj.Params);
            if (result == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(result, typePlugin.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// nastaveni filtru pro vyber certifikatu, napr. certifikaty jen ze seznamu issuers a canverify
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodSetCertificateFilter(RpcObject rpcObj)
        {
            // As with the other setters, the signer's return value is dropped and Result is 0
            // unless the call throws.
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typeXadesSig.InvokeMember("SetCertificateFilter", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            rpcResponse.Result = 0;
            return rpcResponse;
        }

        /// <summary>
        /// nastaveni jazyka
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>0 nebo code 1007 = nenalezeny jazykove data</returns>
        private RpcObject methodSetLanguage(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // Whatever SetLanguage returns, including a nonzero code, goes into Result rather than
            // Error, so callers must check the value themselves.
            rpcResponse.Result = typeXadesSig.InvokeMember("SetLanguage", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            return rpcResponse;
        }



        /// <summary>
        /// nacita konfiguracni soubor, pomoc podpisu, atd.
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodLoadConfiguration(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // LoadConfiguration follows the signer's integer convention: 0 means success;
            // otherwise the code and ErrorMessage become the RPC error.
            int result = (int)typeXadesSig.InvokeMember("LoadConfiguration", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (result == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(result, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        /// <summary>
        /// vraci verzi Dsigneru ve tvaru 'V.a.b.c'
        /// </summary>
        /// <param name="rpcObj">prichozi RPC objekt</param>
        /// <returns>odchozi RPC objekt</returns>
        private RpcObject methodGetVersion(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            object result = typeXadesSig.InvokeMember("GetVersion", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            // A non-null result is converted with ToString; a null one counts as failure and is
            // reported with the fixed code -1 and the signer's ErrorMessage.
            if (result != null)
            {
                rpcResponse.Result = result.ToString();
            }
            else
            {
                rpcResponse.Error = new RpcError(-1, this.propErrorMessage(), null);
            }
            return rpcResponse;
        }

        /// <summary>
        /// Reads the signer's last error text, which every signer-side error response uses.
        /// </summary>
        private string propErrorMessage()
        {
            return typeXadesSig.InvokeMember("ErrorMessage", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Each property helper reads one signer property by name through reflection and converts
        /// it with ToString, which throws when the property is null; InvokeMethod turns that into
        /// -111.
        /// </summary>
        private string propSignedXmlWithEnvelopeBase64()
        {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeBase64", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignedXmlWithEnvelopeGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeGZipBase64", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignerIdentification() 
        {
            return typeXadesSig.InvokeMember("SignerIdentification", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Unboxed directly to DateTime, so the COM property must return a date value; the caller
        /// relabels it as UTC before formatting.
        /// </summary>
        private DateTime propSigningTimeUtc()
        {
            return (DateTime)typeXadesSig.InvokeMember("SigningTimeUtc", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null);
        }

        /// <summary>
        /// Unlike the other helpers, this one targets the plugin fields, so its result depends on
        /// which plugin request ran last.
        /// </summary>
        private string propConvertedPDFA()
        {
            return typePlugin.InvokeMember("ConvertedPDFA", System.Reflection.BindingFlags.GetProperty, null, activatorPlug, null).ToString();
        }

        private string propSigningCertificate()
        {
            return typeXadesSig.InvokeMember("SigningCertificate", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Same null-check convention as methodGetVersion: a non-null result is returned as a
        /// string, and null becomes error -1 with the signer's message.
        /// </summary>
        private RpcObject methodGetSignatureTimeStampRequestBase64(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            object result = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (result != null)
            {
                rpcResponse.Result = result.ToString();
            }
            else
            {
                rpcResponse.Error = new RpcError(-1, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        private RpcObject methodGetSignatureTimeStampRequestBase64_2(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            object result = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64_2", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (result != null)
            {
                rpcResponse.Result = result.ToString();
            }
            else
            {
                rpcResponse.Error = new RpcError(-1, this.propErrorMessage(), null);
            }
            return rpcResponse;
        }

        /// <summary>
        /// Follows Sign's integer convention: 0 is success, and any other code becomes the RPC
        /// error code with the signer's message.
        /// </summary>
        private RpcObject methodCreateXAdESBeldebexBpT(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            int result = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexBpT", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            if (result == 0)
            {
                rpcResponse.Result = 0;
            }
            else
            {
                rpcResponse.Error = new RpcError(result, this.propErrorMessage(), null);
            }

            return rpcResponse;
        }

        private string propSignatureAndTimeStampWithASiCEnvelopeBase64()
        {
            return typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeBase64", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();

        }

        private string propSignatureAndTimeStampWithASiCEnvelopeGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeGZipBase64", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignatureTimeStampCert()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampCert", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// Read as DateTime and relabeled as UTC by the caller; serves both timestamp-time method
        /// names.
        /// </summary>
        private DateTime propSignatureTimeStampTimeUtc()
        {
            return (DateTime)typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null);
        }

        private string propTSAIdentification()
        {
            return typeXadesSig.InvokeMember("TSAIdentification", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        private string propSignatureTimeStampTokenBase64()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", System.Reflection.BindingFlags.GetProperty, null, activatorSig, null).ToString();
        }

        /// <summary>
        /// The return value is dropped; Result is 0 unless the call throws.
        /// </summary>
        private RpcObject methodSetRevocationChecking(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            typeXadesSig.InvokeMember("SetRevocationChecking", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, rpcObj.Params);

            rpcResponse.Result = 0;
            return rpcResponse;
        }

        private RpcObject methodDisableMobileSigning(RpcObject rpcObj)
        {
            RpcObject rpcResponse = new RpcObject(rpcObj.Id);

            // The request's Params are ignored and the member is called with no arguments, so any
            // parameters a client sends have no effect.
            typeXadesSig.InvokeMember("DisableMobileSigning", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);

            rpcResponse.Result = 0;
            return rpcResponse;
        }

        #endregion        
    }
}
