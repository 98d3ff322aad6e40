/*
 * Exposes a XAdES signer and its data-object plugins through one string-keyed entry point,
 * InvokeMethod, which lowercases the method name, passes the arguments through Tools.CastArguments
 * and dispatches to a private wrapper. Each wrapper reaches the signer or a plugin by reflection
 * (InvokeMember) on instances held in fields. These are one XadesBpSig instance, created by the
 * constructor and replaced by "initialize", and the most recently created plugin instance. The
 * Add* calls build a data object with a fresh plugin and hand it to the signer's AddObject, while
 * the get* calls read properties back from that same signer. Nonzero integer results and null or
 * blank results are turned into AppException carrying the failing component's ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Lorbenia.Beldebex.DBridge2Net;
using Lorbenia.Beldebex.DSigner.Xades;
using Lorbenia.Beldebex.DSigXades.Plugins;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    /// <summary>
    /// One invoker holds one signer instance in its fields, so added objects, signing and the
    /// result getters only line up when a whole session goes through the same invoker object.
    /// </summary>
    class DSignerXadesBpInvoker : IDInvoker
    {
        /// <summary>
        /// Set only in methodInitializeBP; every signer wrapper pairs it with activatorSig for its
        /// reflective call.
        /// </summary>
        private Type typeXadesSig;
        /// <summary>
        /// Plugin type from the most recent Add*, CheckPDFACompliance or ConvertToPDFA call, or
        /// null after initialization.
        /// </summary>
        private Type typePlugin;
        /// <summary>
        /// AddObject, Sign, the configuration calls and all signer property getters act on this
        /// instance. After "initialize" replaces it, objects and results held by the old instance
        /// are no longer reachable from this invoker.
        /// </summary>
        private Object activatorSig;
        /// <summary>
        /// Plugin instance paired with typePlugin; each plugin call overwrites it, so
        /// propConvertedPDFA only sees the result of the last plugin call.
        /// </summary>
        private Object activatorPlug;
        /// <summary>
        /// Used only in the unknown-method error text.
        /// </summary>
        private String appId;

        /// <summary>
        /// The signer is created at construction, so a missing component fails here with
        /// DBridgeException rather than at the first call.
        /// </summary>
        public DSignerXadesBpInvoker(string appId)
        {
            this.appId = appId;
            methodInitializeBP();
        }

        /// <summary>
        /// Dispatches a named call to its wrapper and returns that wrapper's result, or null for
        /// the void operations. A GenericException leaves unchanged; any other exception, including
        /// one raised inside a reflective call, is rethrown as AppException built from
        /// Tools.UnwrapException.
        /// </summary>
        public Object InvokeMethod(String methodName, Object[] args)
        {
            try
            {
                // A null or blank name goes to unknownMethod, which always throws, so
                // ToLowerInvariant below never sees null.
                if (String.IsNullOrWhiteSpace(methodName))
                    unknownMethod(methodName, args, null);
                // The cast runs before dispatch, so every wrapper, including those that index
                // args[2] or args[5], receives the converted array.
                args = Tools.CastArguments(args);
                Object retVal;
                // ToLowerInvariant keeps matching culture-independent: "Sign", "SIGN" and "sign"
                // all reach methodSign.
                switch (methodName.ToLowerInvariant())
                {
                    case "initialize":
                        // Re-running setup swaps in a new signer instance and clears both plugin
                        // fields.
                        methodInitializeBP();
                        retVal = null;
                        break;
                    case "sign":
                        retVal = methodSign(args);
                        break;
                    case "addxmlobject":
                        retVal = methodAddXmlBpObject(args);
                        break;
                    case "addxmlobject2":
                        retVal = methodAddXmlBpObject2(args);
                        break;
                    case "addpdfobject":
                        retVal = methodAddPdfBpObject(args);
                        break;
                    case "addtxtobject":
                        retVal = methodAddTxtBpObject(args);
                        break;
                    case "addpngobject":
                        retVal = methodAddPngBpObject(args);
                        break;
                    case "addanyobject":
                        retVal = methodAddAnyBpObject(args);
                        break;
                    case "setwindowsize":
                        methodSetWindowSize(args);
                        retVal = null;
                        break;
                    case "checkpdfacompliance":
                        retVal = methodCheckPDFACompliance(args);
                        break;
                    case "converttopdfa":
                        retVal = methodConvertToPDFA(args);
                        break;
                    case "setcertificatefilter":
                        methodSetCertificateFilter(args);
                        retVal = null;
                        break;
                    case "setlanguage":
                        retVal = methodSetLanguage(args);
                        break;
                    case "getsignaturewithasicenvelope":
                        retVal = propSignatureWithASiCEnvelope();
                        break;
                    case "getsignaturewithasicenvelopebase64":
                        retVal = propSignatureWithASiCEnvelopeBase64();
                        break;
                    case "getsignaturewithasicenvelopegzipbase64":
                        retVal = propSignatureWithASiCEnvelopeGZipBase64();
                        break;
                    case "getsigneridentification":
                        retVal = propSignerIdentification();
                        break;
                    case "getsigningtime":
                        retVal = propSigningTimeUtc();
                        break;
                    case "getconvertedpdfa":
                        retVal = propConvertedPDFA();
                        break;
                    case "getsigningcertificate":
                        retVal = propSigningCertificate();
                        break;
                    case "loadconfiguration":
                        retVal = methodLoadConfiguration(args);
                        break;
                    case "getversion":
                        retVal = methodGetVersion(args);
                        break;
                    case "getsignaturetimestamprequest":
                        retVal = methodGetSignatureTimeStampRequest(args);
                        break;
                    case "getsignaturetimestamprequestbase64":
                        retVal = methodGetSignatureTimeStampRequestBase64(args);
                        break;
                    case "createxadeszepbpt":
                        retVal = methodCreateXAdESBeldebexBpT(args);
                        break;
                    case "getsignatureandtimestampwithasicenvelope":
                        retVal = propSignatureAndTimeStampWithASiCEnvelope();
                        break;
                    case "getsignatureandtimestampwithasicenvelopebase64":
                        retVal = propSignatureAndTimeStampWithASiCEnvelopeBase64();
                        break;
                    case "getsignatureandtimestampwithasicenvelopegzipbase64":
                        retVal = propSignatureAndTimeStampWithASiCEnvelopeGZipBase64();
                        break;
                    case "getsignaturetimestampcert":
                        retVal = propSignatureTimeStampCert();
                        break;
                    // Both names are aliases and return the same DateTime.
                    case "getsignaturetimestamptimeutcstring":
                    case "getsignaturetimestamptime":
                        retVal = propSignatureTimeStampTimeUtc();
                        break;
                    case "gettsaidentification":
                        retVal = propTSAIdentification();
                        break;
                    case "getsignaturetimestamptoken":
                        retVal = propSignatureTimeStampToken();
                        break;
                    case "getsignaturetimestamptokenbase64":
                        retVal = propSignatureTimeStampTokenBase64();
                        break;
                    case "echoorigin":
                        retVal = methodEchoOrigin(args);
                        break;
                    case "setrevocationchecking":
                        methodSetRevocationChecking(args);
                        retVal = null;
                        break;
                    case "getindividualdataobjectstimestamprequest":
                        retVal = methodGetIndividualDataObjectsTimeStampRequest(args);
                        break;
                    case "getindividualdataobjectstimestamprequestbase64":
                        retVal = methodGetIndividualDataObjectsTimeStampRequestBase64(args);
                        break;
                    case "submitindividualdataobjectstimestampresponse":
                        retVal = methodSubmitIndividualDataObjectsTimeStampResponse(args);
                        break;
                    case "disablemobilesigning":
                        methodDisableMobileSigning();
                        retVal = null;
                        break;
                    default:
                        unknownMethod(methodName, args, null);
                        retVal = null; // never happens
                        break;
                }
                return retVal;
            }
            catch (GenericException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new AppException(Tools.UnwrapException(e));
            }
        }

        /// <summary>
        /// Builds the error text from runtime type names only. Given appId "app", name "foo" and
        /// arguments {"x", null, 5}, the text is "Unknown method app:
        /// foo(System.String,null,System.Int32)". It always throws and never returns.
        /// </summary>
        private void unknownMethod(String methodName, Object[] arguments, Exception e)
        {
            StringBuilder types = new StringBuilder();
            // A null argument array is treated as empty and gives "foo()".
            List<Object> args = arguments == null ? new List<object>(0) : new List<object>(arguments);
            foreach (Object o in args)
            {
                if (o == null)
                    types.Append("null,");
                else
                    types.Append(o.GetType().FullName + ",");
            }
            // Removes the trailing comma; the length check keeps Remove from being called with -1
            // when there are no arguments.
            if (types.Length > 0)
                types.Remove(types.Length - 1, 1);
            string detail = String.Format("Unknown method {0}: {1}({2})", appId, methodName, types); // High-Sec: nebudeme posilat cele arguments, protoze tam mohou byt heslo, cert apod.

            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, detail, e);
        }
        /// <summary>
        /// Creates the signer instance and resets plugin state; any failure here becomes
        /// DBridgeException DB_GENERAL_ERROR with the original exception as inner.
        /// </summary>
        private void methodInitializeBP()
        {
            try
            {
                // Looks up PdfBpPlugin.CheckPDFACompliance and its third parameter's type. If the
                // method is not found or has fewer than three parameters, the exception lands in
                // the catch below, so the PDF plugin is checked at setup time.
                Type enumType = typeof(PdfBpPlugin).GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

                this.typeXadesSig = typeof(XadesBpSig);
                // The signer is created through its parameterless constructor.
                this.activatorSig = Activator.CreateInstance(this.typeXadesSig);
                // With these cleared, getconvertedpdfa right after initialize finds no plugin.
                this.typePlugin = null;
                this.activatorPlug = null;
            }
            catch (Exception e)
            {
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "DSignerXadesBpInvoker.methodInitializeBP: Required component is not available.", e);
            }
        }

        /// <summary>
        /// A Sign result of 0 is success; any other code becomes the AppException code together
        /// with the signer's ErrorMessage, so this method only ever returns 0.
        /// </summary>
        private Int32 methodSign(Object[] args)
        {
            int retVal = (Int32)this.typeXadesSig.InvokeMember("Sign", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        /// <summary>
        /// A fresh XmlBpPlugin builds the data object from the caller's arguments. A null object
        /// means the plugin failed and is reported as -200 with the plugin's own ErrorMessage.
        /// Otherwise the object is passed as the only argument to the signer's AddObject, whose
        /// nonzero code carries the signer's message.
        /// </summary>
        private int methodAddXmlBpObject(object[] args)
        {
            this.typePlugin = typeof(XmlBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);
            Object dataObject = this.typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (dataObject == null)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));

            Object[] args2 = { dataObject };
            int retVal = (Int32)this.typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, this.activatorSig, args2);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        /// <summary>
        /// Same flow as methodAddXmlBpObject, but through CreateObject2, so the caller's arguments
        /// must fit that method's parameters.
        /// </summary>
        private int methodAddXmlBpObject2(object[] args)
        {
            this.typePlugin = typeof(XmlBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);
            Object dataObject = this.typePlugin.InvokeMember("CreateObject2", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (dataObject == null)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));

            Object[] args2 = { dataObject };
            int retVal = (Int32)this.typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, this.activatorSig, args2);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        /// <summary>
        /// PDF variant of the add flow. args[5] arrives as an integer level and is replaced in
        /// place by an enum value before CreateObject, so at least six arguments are required. With
        /// fewer, the index error is reported through InvokeMethod's catch.
        /// </summary>
        private int methodAddPdfBpObject(object[] args)
        {
            this.typePlugin = typeof(PdfBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);

            String level;
            // For example, 4 maps to "e_Level2B" and 8 to "e_Level3U", while any value not listed,
            // such as 2 or -1, maps to "e_None". Convert.ToInt32 accepts numeric strings as well
            // as boxed numbers.
            switch (Convert.ToInt32(args[5]))
            {
                case 0: level = "e_Level1A"; break;
                case 1: level = "e_Level1B"; break;
                case 3: level = "e_Level2A"; break;
                case 4: level = "e_Level2B"; break;
                case 5: level = "e_Level2U"; break;
                case 6: level = "e_Level3A"; break;
                case 7: level = "e_Level3B"; break;
                case 8: level = "e_Level3U"; break;
                default: level = "e_None"; break;
            }

            // The enum type comes from CheckPDFACompliance's third parameter and is also used for
            // CreateObject's sixth argument, so every level name above must exist in that enum or
            // Enum.Parse throws.
            Type enumType = this.typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[5] = Enum.Parse(enumType, level);

            Object dataObject = this.typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (dataObject == null)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));

            Object[] args2 = { dataObject };
            int retVal = (Int32)this.typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, this.activatorSig, args2);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        private int methodAddTxtBpObject(object[] args)
        {
            // Same add flow with TxtBpPlugin; its CreateObject receives the caller's arguments
            // unchanged.
            this.typePlugin = typeof(TxtBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);
            Object dataObject = this.typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (dataObject == null)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));

            Object[] args2 = { dataObject };
            int retVal = (Int32)this.typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, this.activatorSig, args2);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        private int methodAddPngBpObject(object[] args)
        {
            // Same add flow with PngBpPlugin; its CreateObject receives the caller's arguments
            // unchanged.
            this.typePlugin = typeof(PngBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);
            Object dataObject = this.typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (dataObject == null)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));

            Object[] args2 = { dataObject };
            int retVal = (Int32)this.typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, this.activatorSig, args2);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        private int methodAddAnyBpObject(object[] args)
        {
            // Same add flow with AnyObjectBpPlugin; its CreateObject receives the caller's
            // arguments unchanged.
            this.typePlugin = typeof(AnyObjectBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);
            Object dataObject = this.typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (dataObject == null)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));

            Object[] args2 = { dataObject };
            int retVal = (Int32)this.typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, this.activatorSig, args2);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }

        private void methodSetWindowSize(object[] args)
        {
            // Arguments pass straight through, and any return value of SetWindowSize is dropped,
            // so InvokeMethod returns null.
            this.typeXadesSig.InvokeMember("SetWindowSize", BindingFlags.InvokeMethod, null, this.activatorSig, args);
        }
        /// <summary>
        /// args[2] carries the level and is converted exactly as in methodAddPdfBpObject. A nonzero
        /// result is reported as -200 with the plugin's message, so the plugin's own code is not
        /// passed on. The plugin instance stays in activatorPlug after this call.
        /// </summary>
        private int methodCheckPDFACompliance(object[] args)
        {
            this.typePlugin = typeof(PdfBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);

            String level;
            switch (Convert.ToInt32(args[2]))
            {
                case 0: level = "e_Level1A"; break;
                case 1: level = "e_Level1B"; break;
                case 3: level = "e_Level2A"; break;
                case 4: level = "e_Level2B"; break;
                case 5: level = "e_Level2U"; break;
                case 6: level = "e_Level3A"; break;
                case 7: level = "e_Level3B"; break;
                case 8: level = "e_Level3U"; break;
                default: level = "e_None"; break;
            }

            Type enumType = this.typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[2] = Enum.Parse(enumType, level);
            int retVal = (Int32)this.typePlugin.InvokeMember("CheckPDFACompliance", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (retVal != 0)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));
            return retVal;
        }
        /// <summary>
        /// Uses the same level conversion on args[2]. The plugin instance kept in activatorPlug is
        /// what propConvertedPDFA reads afterwards, provided no other plugin call happens in
        /// between.
        /// </summary>
        private int methodConvertToPDFA(object[] args)
        {
            this.typePlugin = typeof(PdfBpPlugin);
            this.activatorPlug = Activator.CreateInstance(this.typePlugin);

            String level;
            switch (Convert.ToInt32(args[2]))
            {
                case 0: level = "e_Level1A"; break;
                case 1: level = "e_Level1B"; break;
                case 3: level = "e_Level2A"; break;
                case 4: level = "e_Level2B"; break;
                case 5: level = "e_Level2U"; break;
                case 6: level = "e_Level3A"; break;
                case 7: level = "e_Level3B"; break;
                case 8: level = "e_Level3U"; break;
                default: level = "e_None"; break;
            }

            Type enumType = this.typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[2] = Enum.Parse(enumType, level);
            int retVal = (Int32)this.typePlugin.InvokeMember("ConvertToPDFA", BindingFlags.InvokeMethod, null, this.activatorPlug, args);
            if (retVal != 0)
                throw new AppException(-200, (String)this.typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorPlug, null));
            return retVal;
        }
        private void methodSetCertificateFilter(object[] args)
        {
            // Pass-through with no error check; InvokeMethod returns null.
            this.typeXadesSig.InvokeMember("SetCertificateFilter", BindingFlags.InvokeMethod, null, this.activatorSig, args);
        }
        private String methodSetLanguage(object[] args)
        {
            // The `as String` cast turns a non-string result into null instead of throwing, and no
            // failure check is made.
            return this.typeXadesSig.InvokeMember("SetLanguage", BindingFlags.InvokeMethod, null, this.activatorSig, args) as String;
        }
        private int methodLoadConfiguration(object[] args)
        {
            // Same 0-or-throw rule as methodSign, using the signer's ErrorMessage.
            int retVal = (Int32)this.typeXadesSig.InvokeMember("LoadConfiguration", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        private String methodGetVersion(object[] args)
        {
            // A null, non-string or whitespace-only result counts as failure and is reported as
            // -200 with the signer's ErrorMessage.
            Object appVersion = this.typeXadesSig.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (String.IsNullOrWhiteSpace(appVersion as String))
                throw new AppException(-200, propErrorMessage());
            return appVersion as String;
        }

        /// <summary>
        /// Most signer wrappers read this right after a failing call to fill the AppException text.
        /// </summary>
        private String propErrorMessage()
        {
            return this.typeXadesSig.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        /// <summary>
        /// Signer property getters read through `as`, so a value of another type comes back as
        /// null; none of them checks for failure.
        /// </summary>
        private Byte[] propSignatureWithASiCEnvelope()
        {
            return this.typeXadesSig.InvokeMember("SignatureWithASiCEnvelope", BindingFlags.GetProperty, null, this.activatorSig, null) as Byte[];
        }
        private String propSignatureWithASiCEnvelopeBase64()
        {
            return this.typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeBase64", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        private String propSignatureWithASiCEnvelopeGZipBase64()
        {
            return this.typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeGZipBase64", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        private String propSignerIdentification()
        {
            return this.typeXadesSig.InvokeMember("SignerIdentification", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        /// <summary>
        /// The unboxing cast requires the property to hold a DateTime; anything else throws and is
        /// wrapped by InvokeMethod.
        /// </summary>
        private DateTime propSigningTimeUtc()
        {
            return (DateTime)this.typeXadesSig.InvokeMember("SigningTimeUtc", BindingFlags.GetProperty, null, this.activatorSig, null);
        }
        /// <summary>
        /// Reads from the last plugin instance. Before any plugin call, or after initialize,
        /// typePlugin is null and the resulting NullReferenceException reaches the caller as
        /// AppException.
        /// </summary>
        private String propConvertedPDFA()
        {
            return this.typePlugin.InvokeMember("ConvertedPDFA", BindingFlags.GetProperty, null, this.activatorPlug, null) as String;
        }
        private String propSigningCertificate()
        {
            return this.typeXadesSig.InvokeMember("SigningCertificate", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }

        private Byte[] methodGetSignatureTimeStampRequest(object[] args)
        {
            // A null or non-byte-array result is reported as -200 with the signer's message.
            Byte[] timestampRequest = this.typeXadesSig.InvokeMember("GetSignatureTimeStampRequest", BindingFlags.InvokeMethod, null, this.activatorSig, args) as Byte[];
            if (timestampRequest == null)
                throw new AppException(-200, propErrorMessage());
            return timestampRequest;
        }
        private String methodGetSignatureTimeStampRequestBase64(object[] args)
        {
            // A blank or non-string result is reported as -200.
            Object timestampRequest_base64 = this.typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (String.IsNullOrWhiteSpace(timestampRequest_base64 as String))
                throw new AppException(-200, propErrorMessage());
            return timestampRequest_base64 as String;
        }
        private String methodGetSignatureTimeStampRequestBase64_2(object[] args)
        {
            Object timestampRequest_base64 = this.typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (String.IsNullOrWhiteSpace(timestampRequest_base64 as String))
                throw new AppException(timestampRequest_base64, propErrorMessage());
            return timestampRequest_base64 as String;
        }

        private int methodCreateXAdESBeldebexBpT(object[] args)
        {
            // Same 0-or-throw rule: a nonzero code is kept as the AppException code.
            int retVal = (Int32)this.typeXadesSig.InvokeMember("CreateXAdESBeldebexBpT", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        /// <summary>
        /// These getters return the signature combined with its time stamp, as raw bytes, Base64 or
        /// GZip Base64; they follow the same `as` rule as the getters above.
        /// </summary>
        private Byte[] propSignatureAndTimeStampWithASiCEnvelope()
        {
            return this.typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelope", BindingFlags.GetProperty, null, this.activatorSig, null) as Byte[];
        }
        private String propSignatureAndTimeStampWithASiCEnvelopeBase64()
        {
            return this.typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeBase64", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        private String propSignatureAndTimeStampWithASiCEnvelopeGZipBase64()
        {
            return this.typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeGZipBase64", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }

        private String propSignatureTimeStampCert()
        {
            return this.typeXadesSig.InvokeMember("SignatureTimeStampCert", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        /// <summary>
        /// Unboxing cast with the same requirement as propSigningTimeUtc.
        /// </summary>
        private DateTime propSignatureTimeStampTimeUtc()
        {
            return (DateTime)this.typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", BindingFlags.GetProperty, null, this.activatorSig, null);
        }
        private String propTSAIdentification()
        {
            return this.typeXadesSig.InvokeMember("TSAIdentification", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }
        private Byte[] propSignatureTimeStampToken()
        {
            return this.typeXadesSig.InvokeMember("SignatureTimeStampToken", BindingFlags.GetProperty, null, this.activatorSig, null) as Byte[];
        }
        private String propSignatureTimeStampTokenBase64()
        {
            return this.typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", BindingFlags.GetProperty, null, this.activatorSig, null) as String;
        }

        /// <summary>
        /// Requires exactly one argument, which must cast to Origin, and returns its GetValue(). A
        /// null array or any other count throws AppException -200, and a non-Origin argument fails
        /// the cast and is wrapped by InvokeMethod.
        /// </summary>
        private String methodEchoOrigin(object[] args)
        {
            if (args != null && args.Length == 1)
            {
                Origin o = (Origin)args[0];
                return o.GetValue();
            }
            else
            {
                throw new AppException(-200, "args is null");
            }
        }

        private void methodSetRevocationChecking(object[] args)
        {
            // Pass-through with no error check; InvokeMethod returns null.
            this.typeXadesSig.InvokeMember("SetRevocationChecking", BindingFlags.InvokeMethod, null, this.activatorSig, args);
        }

        private byte[] methodGetIndividualDataObjectsTimeStampRequest(object[] args)
        {
            // A null or non-byte-array result throws AppException carrying the signer's
            // ErrorMessage.
            Byte[] timestampRequest = this.typeXadesSig.InvokeMember("GetIndividualDataObjectsTimeStampRequest", BindingFlags.InvokeMethod, null, this.activatorSig, args) as Byte[];
            if (timestampRequest == null)
                throw new AppException(timestampRequest, propErrorMessage());
            return timestampRequest;
        }

        private String methodGetIndividualDataObjectsTimeStampRequestBase64(object[] args)
        {
            // A blank or non-string result is reported as -200 with the signer's message.
            Object individualDataObjectsTimeStampRequestBase64 = this.typeXadesSig.InvokeMember("GetIndividualDataObjectsTimeStampRequestBase64", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (String.IsNullOrWhiteSpace(individualDataObjectsTimeStampRequestBase64 as String))
                throw new AppException(-200, propErrorMessage());
            return individualDataObjectsTimeStampRequestBase64 as String;
        }

        private int methodSubmitIndividualDataObjectsTimeStampResponse(object[] args)
        {
            // A nonzero code from submitting the time stamp response is kept as the AppException
            // code.
            int retVal = (Int32)this.typeXadesSig.InvokeMember("SubmitIndividualDataObjectsTimeStampResponse", BindingFlags.InvokeMethod, null, this.activatorSig, args);
            if (retVal != 0)
                throw new AppException(retVal, propErrorMessage());
            return retVal;
        }
        private void methodDisableMobileSigning()
        {
            // Called with a null argument array, so any arguments given to InvokeMethod are
            // ignored.
            this.typeXadesSig.InvokeMember("DisableMobileSigning", BindingFlags.InvokeMethod, null, this.activatorSig, null);
        }
    }
}
