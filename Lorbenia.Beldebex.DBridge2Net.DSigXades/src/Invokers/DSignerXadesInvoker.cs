/*
 * Routes calls that arrive as a method name plus an argument array to a XadesSig signer object and
 * to PDF, XML, text and PNG plugin objects, all through reflection. InvokeMethod lower-cases the
 * name, passes the arguments through Tools.CastArguments and picks a private helper; a name with
 * no case goes to unknownMethod, which throws. The signer instance lives from initialization until
 * the next "initialize". The plugin fields are replaced by each add-object, PDF/A check or PDF/A
 * conversion call, so "getconvertedpdfa" reads from whichever plugin was created last. A nonzero
 * code from the signer or a plugin becomes an AppException carrying that component's ErrorMessage
 * text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    /// <summary>
    /// Keeps state between calls, so the order of calls on one instance matters: objects added
    /// through the Add* helpers and any loaded configuration live on activatorSig until Sign runs
    /// or "initialize" replaces it.
    /// </summary>
    class DSignerXadesInvoker : IDInvoker
    {
        /// <summary>
        /// Set once by methodInitialize; every signer call uses it together with activatorSig as
        /// the InvokeMember target.
        /// </summary>
        private Type typeXadesSig;
        /// <summary>
        /// Null after methodInitialize and overwritten by each plugin-using helper;
        /// propConvertedPDFA uses this pair, so it depends on an earlier ConvertToPDFA call.
        /// </summary>
        private Type typePlugin;
        private object activatorSig;
        private object activatorPlug;
        /// <summary>
        /// Appears only in the unknownMethod error text.
        /// </summary>
        private string appId;

		/// <summary>
		/// methodInitialize runs here outside InvokeMethod's handlers, so a missing component
		/// reaches the caller of the constructor directly as the DBridgeException thrown there.
		/// </summary>
		public DSignerXadesInvoker(string appId)
        {
            this.appId = appId;
            methodInitialize();
        }

        #region IDInvoker Members
		/// <summary>
		/// Every branch either returns or throws; the helpers that return void are mapped to a null
		/// result.
		/// </summary>
		public object InvokeMethod(string methodName, object[] args)
        {
            try
            {
                // unknownMethod always throws, so a null or blank name never reaches ToLowerInvariant
                // below.
                if (string.IsNullOrWhiteSpace(methodName))
                {
                    unknownMethod(methodName, args, null);
                }

                // The array returned here is what the helpers hand to InvokeMember, so after
                // casting its element types must match a parameter list of the target member or
                // binding fails; some helpers also overwrite elements of it in place.
                args = Tools.CastArguments(args);

                // ToLowerInvariant ignores the current culture; the case labels must stay in
                // lower-case ASCII for the match to work.
                switch (methodName.ToLowerInvariant())
                {
                    // Creates a fresh signer and drops the plugin, discarding objects added and
                    // results produced before this call.
                    case "initialize": methodInitialize(); return null;
                    // The version string picks the member name in methodSign: "" gives "Sign",
                    // "1.1" gives "Sign11", "2.0" gives "Sign20".
                    case "sign": return methodSign(args, "");
                    case "sign11": return methodSign(args, "1.1");
                    case "sign20": return methodSign(args, "2.0");
                    // The flag only switches the plugin member from CreateObject to CreateObject2;
                    // the rest of the path is shared.
                    case "addxmlobject": return methodAddXmlObject(args, false);
                    case "addxmlobject2": return methodAddXmlObject(args, true);
                    case "addpdfobject": return methodAddPdfObject(args);
                    case "addtxtobject": return methodAddTxtObject(args);
                    case "addpngobject": return methodAddPngObject(args);
                    case "setsigningtimeprocessing": methodSetSetSigningTimeProcessing(args); return null;
                    case "setwindowsize": methodSetWindowSize(args); return null;
                    case "checkpdfacompliance": return methodCheckPDFACompliance(args);
                    case "converttopdfa": return methodConvertToPDFA(args);
                    case "setcertificatefilter": methodSetCertificateFilter(args); return null;
                    case "setlanguage": return methodSetLanguage(args);
                    case "getsignedxmlwithenvelope": return propSignedXmlWithEnvelope();
                    case "getsignedxmlwithenvelopebase64": return propSignedXmlWithEnvelopeBase64();
                    case "getsignedxmlwithenvelopegzipbase64": return propSignedXmlWithEnvelopeGZipBase64();
                    case "getsigneridentification": return propSignerIdentification();
                    case "getsigningtime": return propSigningTimeUtc();
                    case "getconvertedpdfa": return propConvertedPDFA();
                    case "getsigningcertificate": return propSigningCertificate();
                    case "loadconfiguration": return methodLoadConfiguration(args);
                    case "getversion": return methodGetVersion(args);
                    case "getsignaturetimestamprequest": return methodGetSignatureTimeStampRequest(args);
                    case "getsignaturetimestamprequestbase64": return methodGetSignatureTimeStampRequestBase64(args);
                    case "createxadeszept": return methodCreateXAdESBeldebexT(args);
                    case "getsignedxmlwithenvelopeandtimestamp": return propSignedXmlWithEnvelopeAndTimeStamp();
                    case "getsignedxmlwithenvelopeandtimestampbase64": return propSignedXmlWithEnvelopeAndTimeStampBase64();
                    case "getsignedxmlwithenvelopeandtimestampgzipbase64": return propSignedXmlWithEnvelopeAndTimeStampGZipBase64();
                    case "getsignaturetimestampcert": return propSignatureTimeStampCert();
                    // Both names share one branch. SpecifyKind only relabels the value as UTC
                    // without shifting it, so the "o" round-trip format ends in "Z" instead of an
                    // offset.
                    case "getsignaturetimestamptimeutcstring":
                    case "getsignaturetimestamptime":
                        {
                            var time = propSignatureTimeStampTimeUtc();
                            return DateTime.SpecifyKind(time, DateTimeKind.Utc).ToString("o");
                        }
                    case "gettsaidentification": return propTSAIdentification();
                    case "getsignaturetimestamptoken": return propSignatureTimeStampToken();
                    case "getsignaturetimestamptokenbase64": return propSignatureTimeStampTokenBase64();
                    case "echoorigin": return methodEchoOrigin(args);
                    case "setrevocationchecking": methodSetRevocationChecking(args); return null;
                    case "disablemobilesigning": methodDisableMobileSigning(); return null;
                    // unknownMethod throws, so the null return is never reached.
                    default: unknownMethod(methodName, args, null); return null;
                }
            }
            catch (GenericException)
            {
                // Passed on unchanged, keeping the exception's own type and details.
                throw;
            }
            catch (Exception e)
            {
                // Every other exception, such as one from InvokeMember, a failed cast or a bad
                // index, is passed through Tools.UnwrapException and wrapped in an AppException.
                throw new AppException(Tools.UnwrapException(e));
            }
        } 
		#endregion

        /// <summary>
        /// Builds an error text that lists the runtime type of each argument. For example, with
        /// arguments {"a", null, 5} and name "foo" the list is "System.String,null,System.Int32"
        /// and the message reads "Unknown method &lt;appId&gt;:
        /// foo(System.String,null,System.Int32)". It always ends by throwing DB_UNKNOWN_METHOD with
        /// e as the inner exception.
        /// </summary>
        private void unknownMethod(string methodName, object[] arguments, Exception e)
        {
            System.Text.StringBuilder parameterTypes = new System.Text.StringBuilder();
            // A null array is treated as empty, which gives "()" in the message.
            foreach (object par in (arguments == null ? new List<object>(0) : new List<object>(arguments)))
            {
                if (par == null)
                {
                    parameterTypes.Append("null,");
                }
                else
                {
                    parameterTypes.Append(par.GetType().FullName + ",");
                }
            }
            if (parameterTypes.Length > 0)
            {
                // Drops the trailing comma; skipped when no arguments were listed.
                parameterTypes.Remove(parameterTypes.Length - 1, 1);
            }

            string message = string.Format("Unknown method {0}: {1}({2})", appId, methodName, parameterTypes);

            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, message, e);
        }



        private void methodInitialize()
        {
            // The PdfPlugin lookup throws when the method is missing or has fewer than three
            // parameters, so that problem surfaces during initialization rather than at the first
            // PDF call.
            try
            {
                // pokud selze najed typu, tak se zpusobi exception
                Type typeEnumCheckPDFACompliance = typeof(Lorbenia.Beldebex.DSigXades.Plugins.PdfPlugin).GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType; 

                // pokud selze, je signalizovano ze DSigXades/DSigXades2 neni instalovan
                typeXadesSig = typeof(Lorbenia.Beldebex.DSigner.Xades.XadesSig);
                // A new signer instance is created on each call, so re-initializing starts from
                // empty signer state.
                activatorSig = Activator.CreateInstance(typeXadesSig);

                // invalidate plugins
                typePlugin = null;
                // Clearing the plugin keeps getconvertedpdfa from reading a plugin created before
                // the signer was replaced.
                activatorPlug = null;

            }
            catch (Exception e)
            {
                // Any failure in the lookups or in activation is reported as DB_GENERAL_ERROR,
                // with the cause kept as the inner exception.
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "DSignerXadesInvoker.methodInitialize: Required component is not available.", e);
            }
        }


        /// <summary>
        /// Returns only 0; any other code is thrown.
        /// </summary>
        private int methodSign(object[] args, string version)
        {
            string signFunctionName = "Sign" + version.Replace(".", "");
            // The unboxing cast needs the Sign member to return exactly an int; another return
            // type throws InvalidCastException, which InvokeMethod wraps.
            int retcode = (int)typeXadesSig.InvokeMember(signFunctionName, BindingFlags.InvokeMethod, null, activatorSig, args);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                // The error text is read from the signer right after the failed call, so it
                // describes that failure.
                throw new AppException(retcode, propErrorMessage());
            }

            return retcode;
        }


        /// <summary>
        /// Works in two steps: a new XmlPlugin builds an object from the caller's arguments, and
        /// then that object is handed to the signer's AddObject. A null from the plugin counts as
        /// failure, with the fixed code -200 and the plugin's own ErrorMessage.
        /// </summary>
        private int methodAddXmlObject(object[] args, bool second)
        {
            typePlugin = typeof(Lorbenia.Beldebex.DSigXades.Plugins.XmlPlugin);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object plugin = typePlugin.InvokeMember("CreateObject" + (second ? "2" : ""), BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (plugin == null)
            {
                throw new AppException(-200, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }

            object[] argsXades = { plugin };
            int retcode = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, argsXades);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, propErrorMessage());
            }

            return retcode;
        }

        /// <summary>
        /// Same two-step path as the XML variant, except that the sixth argument is first turned
        /// from an integer into the plugin's compliance enum.
        /// </summary>
        private int methodAddPdfObject(object[] args)
        {
            typePlugin = typeof(Lorbenia.Beldebex.DSigXades.Plugins.PdfPlugin);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // konverze enumu
            string enumStr = "";
            // Mapping: 0 gives e_Level1A, 1 gives e_Level1B, and any other value falls to e_None;
            // for example 7 becomes e_None. A non-numeric value makes Convert throw, and fewer
            // than six arguments makes the index throw.
            int iEnum = Convert.ToInt32(args[5]);
            switch (iEnum)
            {
                case 0: enumStr = "e_Level1A"; break;
                case 1: enumStr = "e_Level1B"; break;
                default: enumStr = "e_None"; break;
            }
            // The enum type is taken from the third parameter of CheckPDFACompliance. The parsed
            // value is then passed to CreateObject, so that method's sixth parameter has to accept
            // the same enum type for binding to succeed.
            Type typeEnumCheckPDFACompliance = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            // Overwrites the element in the caller's array.
            args[5] = Enum.Parse(typeEnumCheckPDFACompliance, enumStr);

            // create object
            object plugin = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (plugin == null)
            {
                throw new AppException(-200, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }

            object[] argsXades = { plugin };
            int retcode = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, argsXades);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, propErrorMessage());
            }

            return retcode;
        }

        /// <summary>
        /// Same two-step create-then-AddObject path as the XML variant, using TxtPlugin and passing
        /// the arguments through unchanged.
        /// </summary>
        private int methodAddTxtObject(object[] args)
        {
            typePlugin = typeof(Lorbenia.Beldebex.DSigXades.Plugins.TxtPlugin);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object plugin = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (plugin == null)
            {
                throw new AppException(-200, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }

            object[] argsXades = { plugin };
            int retcode = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, argsXades);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, propErrorMessage(), null);
            }

            return retcode;
        }

        /// <summary>
        /// Same path with PngPlugin; no argument conversion.
        /// </summary>
        private int methodAddPngObject(object[] args)
        {
            typePlugin = typeof(Lorbenia.Beldebex.DSigXades.Plugins.PngPlugin);
            activatorPlug = Activator.CreateInstance(typePlugin);

            object plugin = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (plugin == null)
            {
                throw new AppException(-200, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }

            object[] argsXades = { plugin };
            int retcode = (int)typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, argsXades);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, propErrorMessage());
            }

            return retcode;
        }

        /// <summary>
        /// Forwarded without a return-code check; a failure only shows up as an exception from the
        /// invoked member.
        /// </summary>
        private void methodSetSetSigningTimeProcessing(object[] args)
        {
            typeXadesSig.InvokeMember("SetSigningTimeProcessing", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// Forwarded as is; nothing is returned or checked.
        /// </summary>
        private void methodSetWindowSize(object[] args)
        {
            typeXadesSig.InvokeMember("SetWindowSize", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// Runs the check on a new PdfPlugin. The third argument goes through the same 0/1/other
        /// enum mapping, and on a nonzero code the error text comes from the plugin, not from the
        /// signer.
        /// </summary>
        private int methodCheckPDFACompliance(object[] args)
        {
            typePlugin = typeof(Lorbenia.Beldebex.DSigXades.Plugins.PdfPlugin);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // konverze enumu
            string enumStr = "";
            int iEnum = Convert.ToInt32(args[2]);
            switch (iEnum)
            {
                case 0: enumStr = "e_Level1A"; break;
                case 1: enumStr = "e_Level1B"; break;
                default: enumStr = "e_None"; break;
            }
            Type typeEnumCheckPDFACompliance = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[2] = Enum.Parse(typeEnumCheckPDFACompliance, enumStr);

            // spusteni verifikatoru
            int retcode = (int)typePlugin.InvokeMember("CheckPDFACompliance", BindingFlags.InvokeMethod, null, activatorPlug, args);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }

            return retcode;
        }

        /// <summary>
        /// Conversion uses a new PdfPlugin that stays in the plugin fields, so getconvertedpdfa
        /// returns its result until another plugin call replaces it.
        /// </summary>
        private int methodConvertToPDFA(object[] args)
        {
            typePlugin = typeof(Lorbenia.Beldebex.DSigXades.Plugins.PdfPlugin);
            activatorPlug = Activator.CreateInstance(typePlugin);

            // konverze enumu
            string enumStr = "";
            int iEnum = Convert.ToInt32(args[2]);
            switch (iEnum)
            {
                case 0: enumStr = "e_Level1A"; break;
                case 1: enumStr = "e_Level1B"; break;
                default: enumStr = "e_None"; break;
            }
            Type typeEnumCheckPDFACompliance = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            args[2] = Enum.Parse(typeEnumCheckPDFACompliance, enumStr);

            // spusteni konvertoru
            int retcode = (int)typePlugin.InvokeMember("ConvertToPDFA", BindingFlags.InvokeMethod, null, activatorPlug, args);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }

            return retcode;
        }

        /// <summary>
        /// Forwarded without checking a result.
        /// </summary>
        private void methodSetCertificateFilter(object[] args)
        {
            typeXadesSig.InvokeMember("SetCertificateFilter", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// The "as" cast yields null when SetLanguage returns null or a non-string value.
        /// </summary>
        private string methodSetLanguage(object[] args)
        {
            object retcode = typeXadesSig.InvokeMember("SetLanguage", BindingFlags.InvokeMethod, null, activatorSig, args);

            return retcode as string;
        }

        /// <summary>
        /// Nonzero codes are thrown with the signer's error text, so a returned value is always 0.
        /// </summary>
        private int methodLoadConfiguration(object[] args)
        {
            int retcode = (int)typeXadesSig.InvokeMember("LoadConfiguration", BindingFlags.InvokeMethod, null, activatorSig, args);

            // pokud je navratova hodnota jina nez 0, tak se vytvori exception
            if (retcode != 0)
            {
                throw new AppException(retcode, propErrorMessage());
            }

            return retcode;
        }

        /// <summary>
        /// Null is returned instead of throwing when the member does not give back a string.
        /// </summary>
        private string methodGetVersion(object[] args)
        {
            object retcode = typeXadesSig.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activatorSig, args);

            return retcode as string;
        }



        #region props

        /// <summary>
        /// Read after a failed signer call to fill the AppException message; null if the property
        /// is not a string.
        /// </summary>
        private string propErrorMessage()
        {
            return typeXadesSig.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }


        /// <summary>
        /// The signer's output state is read as is; nothing here checks that a Sign call has
        /// succeeded.
        /// </summary>
        private string propSignedXmlWithEnvelope()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelope", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private string propSignedXmlWithEnvelopeBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeBase64", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private string propSignedXmlWithEnvelopeGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeGZipBase64", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private string propSignerIdentification()
        {
            return typeXadesSig.InvokeMember("SignerIdentification", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        /// <summary>
        /// Casting a null or non-DateTime value throws, so an unset property fails here instead of
        /// returning a default.
        /// </summary>
        private DateTime propSigningTimeUtc()
        {
            return (DateTime)typeXadesSig.InvokeMember("SigningTimeUtc", BindingFlags.GetProperty, null, activatorSig, null);
        }

        /// <summary>
        /// Reads from the current plugin, not from the signer; see methodConvertToPDFA.
        /// </summary>
        private string propConvertedPDFA()
        {
            return typePlugin.InvokeMember("ConvertedPDFA", BindingFlags.GetProperty, null, activatorPlug, null) as string;
        }



        private string propSigningCertificate()
        {
            return typeXadesSig.InvokeMember("SigningCertificate", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }


        /// <summary>
        /// A null or zero-length array counts as failure and is thrown with code -200 and the
        /// signer's error text.
        /// </summary>
        private byte[] methodGetSignatureTimeStampRequest(object[] args)
        {
            byte[] retcode = typeXadesSig.InvokeMember("GetSignatureTimeStampRequest", BindingFlags.InvokeMethod, null, activatorSig, args) as byte[];

            if (retcode == null || retcode.Length == 0)
            {
                throw new AppException(-200, propErrorMessage(), null);
            }

            return retcode;
        }

        /// <summary>
        /// Null, empty or whitespace-only text counts as failure, with code -200.
        /// </summary>
        private string methodGetSignatureTimeStampRequestBase64(object[] args)
        {
            string retcode = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", BindingFlags.InvokeMethod, null, activatorSig, args) as string;

            if (String.IsNullOrWhiteSpace(retcode))
            {
                throw new AppException(-200, propErrorMessage(), null);
            }

            return retcode;
        }

        /// <summary>
        /// Nonzero codes are thrown with the signer's error text; a returned value is always 0.
        /// </summary>
        private int methodCreateXAdESBeldebexT(object[] args)
        {
            int retcode = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexT", BindingFlags.InvokeMethod, null, activatorSig, args);

            if (retcode != 0)
            {
                throw new AppException(retcode, propErrorMessage(), null);

            }

            return retcode;
        }




        /// <summary>
        /// Timestamped counterpart of propSignedXmlWithEnvelope, read without any check.
        /// </summary>
        private string propSignedXmlWithEnvelopeAndTimeStamp()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStamp", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private string propSignedXmlWithEnvelopeAndTimeStampBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampBase64", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private string propSignedXmlWithEnvelopeAndTimeStampGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignedXmlWithEnvelopeAndTimeStampGZipBase64", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private string propSignatureTimeStampCert()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampCert", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        /// <summary>
        /// InvokeMethod marks this value as UTC and formats it as text.
        /// </summary>
        private DateTime propSignatureTimeStampTimeUtc()
        {
            return (DateTime)typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", BindingFlags.GetProperty, null, activatorSig, null);
        }

        private string propTSAIdentification()
        {
            return typeXadesSig.InvokeMember("TSAIdentification", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        /// <summary>
        /// The "as" cast gives null when the property holds something other than a byte array.
        /// </summary>
        private byte[] propSignatureTimeStampToken()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampToken", BindingFlags.GetProperty, null, activatorSig, null) as byte[];
        }

        private string propSignatureTimeStampTokenBase64()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }


        /// <summary>
        /// Needs exactly one argument of type Origin; another type makes the cast throw, and a
        /// count other than one gets the same "args is null" text.
        /// </summary>
        private string methodEchoOrigin(object[] args)
        {
            if (args != null && args.Length == 1)
            {
                return ((Origin)args[0]).GetValue();
            }
            throw new AppException(-200, "args is null");
        }

        private void methodSetRevocationChecking(object[] args)
        {
            typeXadesSig.InvokeMember("SetRevocationChecking", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// Passes null as the argument list, so it binds to a parameterless member and the caller's
        /// arguments are ignored.
        /// </summary>
        private void methodDisableMobileSigning()
        {
            typeXadesSig.InvokeMember("DisableMobileSigning", BindingFlags.InvokeMethod, null, activatorSig, null);
        }

        #endregion
    }

}
