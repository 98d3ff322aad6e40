/*
 * Exposes the DSig.XadesSig signing component and its DSig plugin helpers to callers that name
 * operations by string, using late-bound reflection on COM types looked up by ProgID. InvokeMethod
 * lower-cases the name, passes the arguments through Tools.CastArguments and dispatches to a
 * private wrapper. Each wrapper calls one member either on the single signer instance or on the
 * plugin instance created most recently. The constructor creates the signer and "initialize"
 * replaces it. Add, check and convert calls each create a fresh plugin and keep it in shared
 * fields, which getconvertedpdfa reads later. Wrappers that return an int status turn a nonzero
 * status into an AppException, so any status they do return is 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    class DSignerXadesInvoker : IDInvoker
    {
        /// <summary>Definičný prefix metód tejto triedy.</summary>
        public static string Prefix = "dsigner.";
        /// <summary>
        /// Type and instance of the signer. methodInitialize sets them and the constructor runs it;
        /// every signer wrapper below calls through them.
        /// </summary>
        private Type typeXadesSig;
        /// <summary>
        /// Type and instance of the plugin created by the latest add, check or convert call.
        /// methodInitialize clears both to null, so getconvertedpdfa works only after such a call,
        /// and it reads whichever plugin was created last.
        /// </summary>
        private Type typePlugin;
        private object activatorSig;
        private object activatorPlug;
        /// <summary>
        /// Used only to label the message of the exception raised for an unknown method name.
        /// </summary>
        private string appId;

        public DSignerXadesInvoker(string appId)
        {
            this.appId = appId;
            // The signer is created right away, so a missing component shows up as a
            // DBridgeException from the constructor rather than on the first call.
            methodInitialize();
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            // unknownMethod always throws, so a null or blank name never reaches ToLowerInvariant
            // below. Its message lists the argument types as they were passed in, before they are
            // cast.
            if (string.IsNullOrWhiteSpace(methodName))
            {
                unknownMethod(methodName, args);
            }

            args = Tools.CastArguments(args);
            Object result;

            // Names match case-insensitively because they are lower-cased with the invariant
            // culture; "Sign11", "SIGN11" and "sign11" all reach the same case.
            switch (methodName.ToLowerInvariant())
            {
                case "initialize"                           : methodInitialize(); result = null; break;
                case "sign"                                 : result = methodSign(args, ""); break;
                case "sign11"                               : result = methodSign(args, "1.1"); break;
                case "sign20"                               : result = methodSign(args, "2.0"); break;
                // Both cases use DSig.XmlPlugin. The flag only switches the plugin member from
                // CreateObject to CreateObject2.
                case "addxmlobject"                         : result = methodAddXmlObject(args, false); break;
                case "addxmlobject2"                        : result = methodAddXmlObject(args, true); break;
                case "addpdfobject"                         : result = methodAddPdfObject(args); break;
                case "addtxtobject"                         : result = methodAddTxtObject(args); break;
                case "addpngobject"                         : result = methodAddPngObject(args); break;
                case "setsigningtimeprocessing"             : methodSetSetSigningTimeProcessing(args); result = null; break;
                case "setwindowsize"                        : methodSetWindowSize(args); result = null; break;
                case "checkpdfacompliance"                  : result = methodCheckPDFACompliance(args); break;
                case "converttopdfa"                        : result = methodConvertToPDFA(args); break;
                case "setcertificatefilter"                 : methodSetCertificateFilter(args); result = null; break;
                case "setlanguage"                          : result = methodSetLanguage(args); break;
                case "getsignedxmlwithenvelope"             : result = propSignedXmlWithEnvelope(); break;
                case "getsignedxmlwithenvelopebase64"       : result = propSignedXmlWithEnvelopeBase64(); break;
                case "getsignedxmlwithenvelopegzipbase64"   : result = propSignedXmlWithEnvelopeGZipBase64(); break;
                case "getsigneridentification"              : result = propSignerIdentification(); break;
                // The signing time is returned as a DateTime value, unlike the timestamp time
                // further down, which is returned as formatted text.
                case "getsigningtime"                       : result = propSigningTimeUtc(); break;
                case "getconvertedpdfa"                     : result = propConvertedPDFA(); break;
                case "getsigningcertificate"                : result = propSigningCertificate(); break;

                case "loadconfiguration"                    : result = methodLoadConfiguration(args); break;
                case "getversion"           : result = methodGetVersion(args); break;
                case "getsignaturetimestamprequest"         : result = methodGetSignatureTimeStampRequest(args); break;
                case "getsignaturetimestamprequestbase64"   : result = methodGetSignatureTimeStampRequestBase64(args); break;
                case "createxadeszept"                      : result = methodCreateXAdESBeldebexT(args); break;
                case "getsignedxmlwithenvelopeandtimestamp" : result = propSignedXmlWithEnvelopeAndTimeStamp(); break;
                case "getsignedxmlwithenvelopeandtimestampbase64"       : result = propSignedXmlWithEnvelopeAndTimeStampBase64(); break;
                case "getsignedxmlwithenvelopeandtimestampgzipbase64"   : result = propSignedXmlWithEnvelopeAndTimeStampGZipBase64(); break;
                case "getsignaturetimestampcert"            : result = propSignatureTimeStampCert(); break;
                // Both names share one branch. SpecifyKind marks the value as UTC without shifting
                // it, and the round-trip "o" pattern then gives text of the form
                // yyyy-MM-ddTHH:mm:ss.fffffffZ.
                case "getsignaturetimestamptime":
                case "getsignaturetimestamptimeutcstring"   : DateTime timeUtc = propSignatureTimeStampTimeUtc();
                                                              result = DateTime.SpecifyKind(timeUtc, DateTimeKind.Utc).ToString("o");
                                                              break;
                case "gettsaidentification"                 : result = propTSAIdentification(); break;
                case "getsignaturetimestamptoken"           : result = propSignatureTimeStampToken(); break;
                case "getsignaturetimestamptokenbase64"     : result = propSignatureTimeStampTokenBase64(); break;


                case "echoorigin"                           : result = methodEchoOrigin(args); break;
                case "setrevocationchecking"                : methodSetRevocationChecking(args); result = null; break;
                // unknownMethod always throws. The assignment only satisfies definite assignment
                // of result, because the compiler cannot see that the call never returns.
                default                                     : unknownMethod(methodName, args); result = null; break;
            }


            return result;
        }


        /// <summary>
        /// Always throws a DBridgeException with code DB_UNKNOWN_METHOD. The message names the
        /// application id, the method and the runtime types of the arguments; e, when given,
        /// becomes the inner exception.
        /// </summary>
        private void unknownMethod(String methodName, object[] arguments, Exception e = null)
        {
            // Vytvorenie stringu so zoznamom typov vstupov.
            StringBuilder types = new StringBuilder();
            // A null argument array is treated as empty, so the message shows the method with
            // empty parentheses.
            List<object> args = arguments == null ? new List<object>(0) : new List<object>(arguments);
            foreach (object arg in args)
            {
                // A null argument has no runtime type to name, so the word null stands in its
                // place in the list.
                if (arg == null) { types.Append("null" + ","); }
                else             { types.Append(arg.GetType().FullName + ","); }
            }
            if (types.Length > 0) { types.Remove(types.Length - 1, 1); }   // Vymaže poslednú čiarku.

            // For method foo with arguments {"a", 5, null} the text reads "Unknown method <appId>:
            // foo(System.String,System.Int32,null)".
            String details = string.Format("Unknown method {0}: {1}({2})", appId, methodName, types);
            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, details, e);
        }


        /// <summary>
        /// Načíta potrebné triedy pre procesovanie XML dokumentov, ale ešte neprebehnú metódy PluginInit().
        /// </summary>
        private void methodInitialize()
        {
            // Each ProgID is looked up with throwOnError set, so any unregistered component among
            // the four plugins and the signer throws here. A PdfPlugin type with no
            // CheckPDFACompliance method, or one with fewer than three parameters, also ends in
            // the catch below.
            try
            {
                Type pdfType = Type.GetTypeFromProgID("DSig.PdfPlugin", true);
                Type checkArg = pdfType.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

                Type xmlType = Type.GetTypeFromProgID("DSig.XmlPlugin", true);
                Type txtType = Type.GetTypeFromProgID("DSig.TxtPlugin", true);
                Type pngType = Type.GetTypeFromProgID("DSig.PngPlugin", true);

                typeXadesSig = Type.GetTypeFromProgID("DSig.XadesSig", true);
                // The new signer instance replaces any earlier one, so objects added to the old
                // instance can no longer be reached through this invoker.
                activatorSig = Activator.CreateInstance(typeXadesSig);

                typePlugin   = null;
                activatorPlug = null;
            }
            catch (Exception e)
            {
                // Every failure in the block is reported with code DB_GENERAL_ERROR, whatever its
                // original type, with the original exception kept as the inner exception.
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "DSignerXadesInvoker.methodInitialize: Required component is not available.", e);
            }
        }

        /// <summary>
        /// Passes args to the signer unchanged. The cast to int requires the member to return a
        /// boxed Int32.
        /// </summary>
        private int methodSign(object[] args, string version)
        {
            // The version string is folded into the member name: "" calls Sign, "1.1" calls Sign11
            // and "2.0" calls Sign20.
            string method = "Sign" + version.Replace(".", "");
            int result = (int)typeXadesSig.InvokeMember(method, BindingFlags.InvokeMethod, null, activatorSig, args);

            // A nonzero status becomes an AppException carrying that status as its code and the
            // signer's ErrorMessage as its text, so the method can only return 0.
            if (result != 0) { throw new AppException(result, propErrorMessage()); }

            return result;
        }

        /// <summary>
        /// Creates a new XML plugin instance, has it build an object from args, then adds that
        /// object to the signer. The plugin stays in typePlugin and activatorPlug afterwards.
        /// </summary>
        private int methodAddXmlObject(object[] args, bool second)
        {
            typePlugin    = Type.GetTypeFromProgID("DSig.XmlPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            Object result = typePlugin.InvokeMember("CreateObject" + (second ? "2" : ""), BindingFlags.InvokeMethod, null, activatorPlug, args);

            // Skontrolovanie úspešnosti inicializácie XmlPluginu.
            if (result == null)
            {
                // A null object means the plugin failed. The code is fixed at -200 and the text
                // comes from the plugin's own ErrorMessage, not from the signer's.
                string typePluginErrorMessage = (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null);
                throw new AppException(-200, typePluginErrorMessage);
            }

            object[] as_args = new object[] { result };
            // The plugin's object is the single argument of the signer's AddObject, whose status
            // is checked just like a Sign status.
            int vysl1 = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, as_args);

            // Skontrolovanie úspešnosti AddObject volania XadesSigu.
            if (vysl1 != 0)
            {
                throw new AppException(vysl1, propErrorMessage());
            }

            return vysl1;
        }

        /// <summary>
        /// Follows the same create-then-AddObject flow as the XML case, except that index 5 of args
        /// is first replaced by the plugin's PDF/A level enum value before CreateObject sees it.
        /// </summary>
        private int methodAddPdfObject(object[] args)
        {
            typePlugin    = Type.GetTypeFromProgID("DSig.PdfPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // Index 5 must hold a boxed int or the cast throws InvalidCastException. 0 selects
            // e_Level1A, 1 selects e_Level1B, and any other value, such as 7 or -1, selects
            // e_None.
            int pdfa = (int)args[5];
            string checkArgStr;
            switch (pdfa)
            {
                case 0  : checkArgStr = "e_Level1A"; break;
                case 1  : checkArgStr = "e_Level1B"; break;
                default : checkArgStr = "e_None";    break;
            }

            // The enum type is read from the third parameter of CheckPDFACompliance. Enum.Parse
            // then turns the chosen name into that enum's value and throws ArgumentException if
            // the enum has no member of that name.
            Type checkArgType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[5] = Enum.Parse(checkArgType, checkArgStr);

            Object result = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            // Skontrolovanie úspešnosti inicializácie PdfPluginu.
            if (result == null)
            {
                string typePluginErrorMessage = (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null);
                throw new AppException(-200, typePluginErrorMessage);
            }

            object[] as_args = new object[] { result };
            int vysl1 = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, as_args);

            // Skontrolovanie úspešnosti AddObject volania XadesSigu.
            if (vysl1 != 0)
            {
                throw new AppException(vysl1, propErrorMessage());
            }

            return vysl1;
        }

        /// <summary>
        /// Follows the same create-then-AddObject flow as the XML case, using DSig.TxtPlugin and
        /// its CreateObject.
        /// </summary>
        private int methodAddTxtObject(object[] args)
        {
            typePlugin    = Type.GetTypeFromProgID("DSig.TxtPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            Object result = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            // Skontrolovanie úspešnosti inicializácie TxtPluginu.
            if (result == null)
            {
                string typePluginErrorMessage = (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null);
                throw new AppException(-200, typePluginErrorMessage);
            }

            object[] as_args = new object[] { result };
            int vysl1 = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, as_args);

            // Skontrolovanie úspešnosti AddObject volania XadesSigu.
            if (vysl1 != 0) { throw new AppException(vysl1, propErrorMessage(), null); }

            return vysl1;
        }

        private int methodAddPngObject(object[] args)
        {
            // Follows the same create-then-AddObject flow with DSig.PngPlugin. This plugin then
            // becomes the stored one that getconvertedpdfa would read.
            typePlugin    = Type.GetTypeFromProgID("DSig.PngPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            Object result = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            // Skontrolovanie úspešnosti inicializácie PngPluginu.
            if (result == null)
            {
                string typePluginErrorMessage = (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null);
                throw new AppException(-200, typePluginErrorMessage);
            }

            object[] as_args = new object[] { result };
            int vysl1 = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, as_args);

            // Skontrolovanie úspešnosti AddObject volania XadesSigu.
            if (vysl1 != 0) { throw new AppException(vysl1, propErrorMessage()); }

            return vysl1;
        }


        private void methodSetSetSigningTimeProcessing(object[] args)
        {
            // Passes args to the signer unchanged and ignores whatever the member returns, so a
            // failure can show only as an exception thrown by the call itself.
            typeXadesSig.InvokeMember("SetSigningTimeProcessing", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetWindowSize(object[] args)
        {
            // The result is ignored here too, as in methodSetSetSigningTimeProcessing.
            typeXadesSig.InvokeMember("SetWindowSize", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// Here the level sits at index 2 of args and is mapped as in methodAddPdfObject: 0, 1,
        /// otherwise e_None. A nonzero result is reported with the PDF plugin's ErrorMessage rather
        /// than the signer's.
        /// </summary>
        private int methodCheckPDFACompliance(object[] args)
        {
            typePlugin    = Type.GetTypeFromProgID("DSig.PdfPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            int pdfa = (int)args[2];
            string checkArgStr;
            switch (pdfa)
            {
                case 0: checkArgStr = "e_Level1A"; break;
                case 1: checkArgStr = "e_Level1B"; break;
                default: checkArgStr = "e_None"; break;
            }

            Type checkArgType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[2] = Enum.Parse(checkArgType, checkArgStr);

            int result = (int)typePlugin.InvokeMember("CheckPDFACompliance", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (result != 0) { throw new AppException(result, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null)); }

            return result;
        }

        /// <summary>
        /// Uses the same level mapping at index 2. The plugin instance stays stored, so
        /// getconvertedpdfa can read ConvertedPDFA from it afterwards, provided no other plugin
        /// call runs in between.
        /// </summary>
        private int methodConvertToPDFA(object[] args)
        {
            typePlugin    = Type.GetTypeFromProgID("DSig.PdfPlugin", true);
            activatorPlug = Activator.CreateInstance(typePlugin);

            int pdfa = (int)args[2];
            string checkArgStr;
            switch (pdfa)
            {
                case 0: checkArgStr = "e_Level1A"; break;
                case 1: checkArgStr = "e_Level1B"; break;
                default: checkArgStr = "e_None"; break;
            }

            Type checkArgType = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[2] = Enum.Parse(checkArgType, checkArgStr);

            int result = (int)typePlugin.InvokeMember("ConvertToPDFA", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (result != 0) { throw new AppException(result, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null)); }

            return result;
        }

        private void methodSetCertificateFilter(object[] args)
        {
            // The result is ignored, as in the other setters.
            typeXadesSig.InvokeMember("SetCertificateFilter", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private string methodSetLanguage(object[] args)
        {
            Object result = typeXadesSig.InvokeMember("SetLanguage", BindingFlags.InvokeMethod, null, activatorSig, args);
            // The as cast yields the member's result when it is a string and null for any other
            // value.
            return result as string;
        }



        private int methodLoadConfiguration(object[] args)
        {
            int result = (int)typeXadesSig.InvokeMember("LoadConfiguration", BindingFlags.InvokeMethod, null, activatorSig, args);
            // A nonzero status becomes an AppException with the signer's message, as in
            // methodSign.
            if (result != 0) { throw new AppException(result, propErrorMessage()); }
            return result;
        }

        private string methodGetVersion(object[] args)
        {
            Object result = typeXadesSig.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activatorSig, args);
            return result as string;
        }


        // Vlastnosti (properties)

        private string propErrorMessage()
        {
            // Reads the signer's ErrorMessage property. Every signer-side AppException in this
            // class takes its text from here; a non-string value comes back as null.
            Object result = typeXadesSig.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignedXmlWithEnvelope()
        {
            Object result = typeXadesSig.InvokeMember("SignedXmlWithEnvelope", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignedXmlWithEnvelopeBase64()
        {
            Object result = typeXadesSig.InvokeMember("SignedXmlWithEnvelopeBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignedXmlWithEnvelopeGZipBase64()
        {
            Object result = typeXadesSig.InvokeMember("SignedXmlWithEnvelopeGZipBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignerIdentification()
        {
            Object result = typeXadesSig.InvokeMember("SignerIdentification", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        /// <summary>
        /// The unboxing cast requires the property to hold a DateTime; a null or any other type
        /// throws.
        /// </summary>
        private DateTime propSigningTimeUtc()
        {
            Object result = typeXadesSig.InvokeMember("SigningTimeUtc", BindingFlags.GetProperty, null, activatorSig, null);
            return (DateTime)result;
        }

        private string propConvertedPDFA()
        {
            // Reads from the stored plugin rather than the signer, so the result depends on which
            // plugin call ran last. Right after methodConvertToPDFA it reads that PDF plugin.
            Object result = typePlugin.InvokeMember("ConvertedPDFA", BindingFlags.GetProperty, null, activatorPlug, null);
            return result as string;
        }

        private string propSigningCertificate()
        {
            Object result = typeXadesSig.InvokeMember("SigningCertificate", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private byte[] methodGetSignatureTimeStampRequest(object[] args)
        {
            Object result = typeXadesSig.InvokeMember("GetSignatureTimeStampRequest", BindingFlags.InvokeMethod, null, activatorSig, args);
            byte[] data = result as byte[];

            // A missing or zero-length byte array counts as failure and is reported with code -200
            // and the signer's ErrorMessage.
            if (data == null || data.Length == 0)
            {
                throw new AppException(-200, propErrorMessage());
            }

            return data;
        }

        private string methodGetSignatureTimeStampRequestBase64(object[] args)
        {
            Object result = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", BindingFlags.InvokeMethod, null, activatorSig, args);
            string data = result as string;

            // Text that is null, empty or only whitespace counts as failure and is reported the
            // same way as the byte form.
            if (string.IsNullOrWhiteSpace(data))
            {
                throw new AppException(-200, propErrorMessage());
            }

            return data;
        }

        private int methodCreateXAdESBeldebexT(object[] args)
        {
            int result = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexT", BindingFlags.InvokeMethod, null, activatorSig, args);

            // A nonzero status becomes an AppException with that status and the signer's message.
            if (result != 0)
            {
                throw new AppException(result, propErrorMessage());
            }

            return result;
        }

        private string propSignedXmlWithEnvelopeAndTimeStamp()
        {
            Object result = typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStamp", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignedXmlWithEnvelopeAndTimeStampBase64()
        {
            Object result = typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignedXmlWithEnvelopeAndTimeStampGZipBase64()
        {
            Object result = typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampGZipBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private string propSignatureTimeStampCert()
        {
            Object result = typeXadesSig.InvokeMember("SignatureTimeStampCert", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private DateTime propSignatureTimeStampTimeUtc()
        {
            Object result = typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", BindingFlags.GetProperty, null, activatorSig, null);
            // Unboxed the same way as the signing time; InvokeMethod then formats this value as
            // UTC text.
            return (DateTime)result;
        }

        private string propTSAIdentification()
        {
            Object result = typeXadesSig.InvokeMember("TSAIdentification", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }

        private byte[] propSignatureTimeStampToken()
        {
            Object result = typeXadesSig.InvokeMember("SignatureTimeStampToken", BindingFlags.GetProperty, null, activatorSig, null);
            // Returns null when the property value is not a byte array.
            return result as byte[];
        }

        private string propSignatureTimeStampTokenBase64()
        {
            Object result = typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return result as string;
        }



        private string methodEchoOrigin(object[] args)
        {
            // Does not touch any component. It needs exactly one argument, casts it to Origin and
            // returns its GetValue result. Null args or any other count throws AppException -200,
            // and an argument that is not an Origin throws InvalidCastException.
            if (args != null && args.Length == 1)
            {
                String result = ((Origin)args[0]).GetValue();
                return result;
            }
            throw new AppException(-200, "args is null");
        }

        private void methodSetRevocationChecking(object[] args)
        {
            // Passes args unchanged and ignores the result, like the other setters.
            typeXadesSig.InvokeMember("SetRevocationChecking", BindingFlags.InvokeMethod, null, activatorSig, args);
        }
    }
}
