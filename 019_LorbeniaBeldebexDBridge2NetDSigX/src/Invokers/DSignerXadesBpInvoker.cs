/*
 * Drives a set of COM signing components purely by late-bound reflection, turning a method name
 * and an argument array into calls on them. The constructor and the initialize call resolve the
 * XadesBpSig, PDF, XML, TXT and PNG ProgIDs and create one signer instance, kept in activatorSig.
 * InvokeMethod lower-cases the name, turns whole-number doubles into Int32 through
 * Tools.CastArguments, and dispatches to a private wrapper. Each add, check or convert wrapper
 * creates a fresh content plugin, kept in typePlugin/activatorPlug, and an add wrapper hands the
 * plugin's object to the signer's AddObject. The getconvertedpdfa reader then reads whichever
 * plugin the latest such call left. Non-zero COM status codes and empty results become
 * AppException carrying the component's ErrorMessage, and names it does not recognise become
 * DBridgeException.
 */
using System;
using System.Collections.Generic;


using System.Reflection;
using System.Text;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers
{
    class DSignerXadesBpInvoker : IDInvoker
    {
        /// <summary>
        /// COM type of the signer ProgID. Every signing, configuration and result call is
        /// late-bound against it together with activatorSig.
        /// </summary>
        private Type typeXadesSig;
        /// <summary>
        /// Type of the most recently created content plugin. It is set to null on initialize and
        /// replaced by every add, check or convert call.
        /// </summary>
        private Type typePlugin;

        /// <summary>
        /// The one signer instance used by all calls until initialize replaces it, so add, sign and
        /// the get calls all address the same COM object.
        /// </summary>
        private object activatorSig;
        /// <summary>
        /// Plugin instance paired with typePlugin. propConvertedPDFA and the -200 error paths read
        /// ErrorMessage or ConvertedPDFA from it, so those values belong to the last plugin call.
        /// </summary>
        private object activatorPlug;

        /// <summary>
        /// Read only when building the unknown-method message.
        /// </summary>
        private string appId;

        /// <summary>
        /// The constructor initializes straight away, so a missing ProgID registration fails the
        /// first invocation of the session with DB_GENERAL_ERROR instead of surfacing later at sign
        /// time.
        /// </summary>
        public DSignerXadesBpInvoker(string appId)
        {
            
            this.appId = appId;

            methodInitializeBP();
        }


        /// <summary>
        /// Name matching is case-insensitive through ToLowerInvariant; for example "AddPdfObject"
        /// and "addpdfobject" both reach methodAddPdfBpObject. Wrappers returning void answer null,
        /// and the getter cases ignore args entirely.
        /// </summary>
        public object InvokeMethod(string methodName, Object[] args)
        {


            if (string.IsNullOrWhiteSpace(methodName))
            {
                // unknownMethod always throws, so the return below it is never reached.
                unknownMethod(methodName, args);
                return null;
            }
            else
            {
                // The (int) unboxing of args[2] and args[5] further down needs Int32 values,
                // because unboxing a boxed double as int throws InvalidCastException.
                // CastArguments converts only whole-number doubles in place and throws on any
                // fractional one.
                args = Tools.CastArguments(args);

                switch (methodName.ToLowerInvariant())
                {
                    case "initialize":
                        // This creates a new signer instance and clears the plugin fields, so
                        // objects added earlier in the session are no longer reachable from this
                        // invoker.
                        methodInitializeBP();
                        return null;
                    case "sign":                          //objekt
                        return methodSign(args);
                    case "addxmlobject":
                        return methodAddXmlBpObject(args);
                    case "addxmlobject2":
                        return methodAddXmlBpObject2(args);
                    case "addpdfobject":
                        return methodAddPdfBpObject(args);
                    case "addtxtobject":
                        return methodAddTxtBpObject(args);
                    case "addpngobject":
                        return methodAddPngBpObject(args);
                    case "setwindowsize":
                        methodSetWindowSize(args);
                        return null;
                    case "checkpdfacompliance":
                        return methodCheckPDFACompliance(args);
                    case "converttopdfa":
                        return methodConvertToPDFA(args);
                    case "setcertificatefilter":
                        methodSetCertificateFilter(args);
                        return null;
                    case "setlanguage":
                        return methodSetLanguage(args);

                    //2. Metody, ktore ziskavaju hodnotu
                    case "getsignaturewithasicenvelope":                  //Byte[]
                        // None of the prop* readers below check ErrorMessage. A property of an
                        // unexpected type comes back as null through the as-casts.
                        return propSignatureWithASiCEnvelope();
                    case "getsignaturewithasicenvelopebase64":
                        return propSignatureWithASiCEnvelopeBase64();
                    case "getsignaturewithasicenvelopegzipbase64":
                        return propSignatureWithASiCEnvelopeGZipBase64();
                    case "getsigneridentification":                       //string
                        return propSignerIdentification();
                    case "getsigningtime":                                //DateTime
                        return propSigningTimeUtc();
                    case "getconvertedpdfa":                                //string
                        return propConvertedPDFA();
                    case "getsigningcertificate":                                //string
                        return propSigningCertificate();
                    case "loadconfiguration":
                        return methodLoadConfiguration(args);

                    case "getversion":
                        return methodGetVersion(args);

                    case "getsignaturetimestamprequest":                                //Byte[]
                        return methodGetSignatureTimeStampRequest(args);
                    case "getsignaturetimestamprequestbase64":                                //string
                        return methodGetSignatureTimeStampRequestBase64(args);
                    case "createxadeszepbpt":                                //Integer
                        return methodCreateXAdESBeldebexBpT(args);
                    case "getsignatureandtimestampwithasicenvelope":                                //Byte[]
                       return propSignatureAndTimeStampWithASiCEnvelope();
                    case "getsignatureandtimestampwithasicenvelopebase64":                                //string
                        return propSignatureAndTimeStampWithASiCEnvelopeBase64();
                    case "getsignatureandtimestampwithasicenvelopegzipbase64":                                //string
                        return propSignatureAndTimeStampWithASiCEnvelopeGZipBase64();      
                    case "getsignaturetimestampcert":                                //string
                        return propSignatureTimeStampCert();      
                    case "getsignaturetimestamptime":
                    // Both names return the same DateTime value from
                    // propSignatureTimeStampTimeUtc.
                    case "getsignaturetimestamptimeutcstring":     //DateTime
                        return propSignatureTimeStampTimeUtc();
                    case "gettsaidentification":                                //string
                        return propTSAIdentification();
                    case "getsignaturetimestamptoken":                                //Byte[]
                        return propSignatureTimeStampToken();
                    case "getsignaturetimestamptokenbase64":                                //string
                        return propSignatureTimeStampTokenBase64();
                    case "echoorigin":
                        return methodEchoOrigin(args);
                    case "setrevocationchecking":
                        methodSetRevocationChecking(args);
                        return null;
                    default:
                        // Any name not listed above, including a known name with different casing
                        // only after lowering, ends here and throws DB_UNKNOWN_METHOD.
                        unknownMethod(methodName, args);
                        return null;
                }
            }
        }

        /// <summary>
        /// Builds the argument signature from runtime type names and always throws. For example,
        /// methodName "foo" with args {"a", 3, null} gives "Unknown method &lt;appId&gt;:
        /// foo(System.String,System.Int32,null)". Any e passed in becomes the inner exception.
        /// </summary>
        private void unknownMethod(string methodName, object[] arguments, Exception e = null)
        {
            

            StringBuilder sb = new StringBuilder();
            // A null array is treated as empty, which gives an empty parameter list "foo()".
            List<object> lArgs = arguments == null ? new List<object>(0) : new List<object>(arguments);
            foreach (var el in lArgs)
            {
                if (el == null)
                {
                    sb.Append("null,");
                    continue;
                }
                sb.Append(el.GetType().FullName + ",");
            }
            // This strips the trailing comma that the loop leaves after the last type name. With
            // no arguments the buffer is empty and nothing is removed.
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }


            string message = string.Format("Unknown method {0}: {1}({2})", appId , methodName, sb);
            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, message, e);

        }


        /// <summary>
        ///  Function initializes xades sig class.
        /// </summary>
        private void methodInitializeBP()
        {
            try
            {
                // throwOnError true makes an unregistered ProgID throw here. Resolving every
                // plugin ProgID at initialization surfaces a missing registration now rather than
                // at the first add call.
                Type typePdf = Type.GetTypeFromProgID("DSig.PdfBpPlugin", true);

			    // This also fails, and the catch below converts the failure, if the PDF plugin
			    // type exposes no CheckPDFACompliance with at least three parameters.
			    Type paramBeldebexConform = typePdf.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

			    Type typeXml = 	Type.GetTypeFromProgID("DSig.XmlBpPlugin", true);
			    Type typeTxt =	Type.GetTypeFromProgID("DSig.TxtBpPlugin", true);
			    Type typePng = Type.GetTypeFromProgID("DSig.PngBpPlugin", true);

                System.Type type = Type.GetTypeFromProgID("DSig.XadesBpSig", true);
                typeXadesSig = type;

                // For a ProgID type, Activator.CreateInstance creates the COM object. The new
                // instance replaces any signer held before.
                object activator = System.Activator.CreateInstance(type);
                activatorSig = activator;

                // Clearing the plugin keeps a later getconvertedpdfa from reading a plugin created
                // before this initialize.
                typePlugin = null;
                activatorPlug = null;
            }
            catch (Exception e)
            {
                // Every failure in the block reports the same code and message, and the original
                // exception is kept as the inner exception for diagnosis.
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "DSignerXadesBpInvoker.methodInitializeBP: Required component is not available.", e);
            }

        }


        /// <summary>
        /// Forwards args unchanged to the signer's Sign. The COM call returns an int status where 0
        /// is success, and any other value is thrown with that code and the signer's ErrorMessage,
        /// so a normal return is always 0.
        /// </summary>
        private int methodSign(object[] args)
        {
            object returnValue = typeXadesSig.InvokeMember("Sign", BindingFlags.InvokeMethod, null, activatorSig, args);
            int result = (int)returnValue;
            if (result != 0)
            {
                throw new AppException(result, propErrorMessage());
            }
            return result;
        }

        /// <summary>
        /// Two steps: a new XML plugin builds an object from args with CreateObject, then the
        /// signer's AddObject takes it. A null object throws -200 with the plugin's message, and a
        /// non-zero AddObject status throws that status with the signer's message.
        /// </summary>
        private int methodAddXmlBpObject(object[] args)
        {
            typePlugin =   Type.GetTypeFromProgID("DSig.XmlBpPlugin", true);
            activatorPlug = System.Activator.CreateInstance(typePlugin);

            Object objRef = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (objRef == null)
            {
                throw new AppException(-200,
                                        (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }
            object[] objRefArgs = new object[] { objRef };

            object returnValue1 = typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, objRefArgs);

	        int result1 = (int)returnValue1;

            if (result1 != 0)
            {
                throw new AppException(result1, propErrorMessage());
            }
            return result1;
        }

        /// <summary>
        /// Same two-step flow as methodAddXmlBpObject, but the plugin's CreateObject2 builds the
        /// object.
        /// </summary>
        private int methodAddXmlBpObject2(object[] args)
        {
            typePlugin = Type.GetTypeFromProgID("DSig.XmlBpPlugin", true);
            activatorPlug = System.Activator.CreateInstance(typePlugin);

            Object objRef = typePlugin.InvokeMember("CreateObject2", BindingFlags.InvokeMethod, null, activatorPlug, args);

            if (objRef == null)
            {
                throw new AppException(-200,
                                        (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null));
            }
            object[] objRefArgs = new object[] { objRef };
            object returnValue1 = typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, objRefArgs);

            int result1 = (int)returnValue1;

            if (result1 != 0)
            {
                throw new AppException(result1, propErrorMessage());
            }
            return result1;
        }

        /// <summary>
        /// Same flow for PDF, except the sixth argument (index 5) is rewritten from an integer into
        /// the plugin's conformance enum before CreateObject, so args needs at least six elements.
        /// The rewrite changes the array in place; that array comes from the session's
        /// args.ToArray(), so the caller's list is not touched.
        /// </summary>
        private int methodAddPdfBpObject(object[] args)
        {
  			typePlugin = 	Type.GetTypeFromProgID("DSig.PdfBpPlugin", true);
			activatorPlug = System.Activator.CreateInstance(typePlugin);

            String enumOptionStr;
            // Example: args[5] arrives as 1.0, CastArguments turns it into 1, this switch picks
            // "e_Level1B", and Enum.Parse turns that into the enum value. Any integer other than 0
            // or 1 maps to "e_None".
            switch ((int)args[5])
            {
                case 0:
                    enumOptionStr = "e_Level1A"; break;
                case 1:
                    enumOptionStr = "e_Level1B"; break;
                default:
                    enumOptionStr = "e_None"; break;  // keby tak ukrutne do toho vopchavali nieco nespravne...
            }

            // Pretypovat na typ Enumerac
            Type paramBeldebexConform = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

            // Enum.Parse needs the enum Type, and here it is read reflectively from the third
            // parameter of CheckPDFACompliance.
            args[5] = Enum.Parse(paramBeldebexConform, enumOptionStr);
		    

            Object objRef = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args); 
			if (objRef == null) 
            {
					throw new AppException(-200,
                                           (string) typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null ) 
                                            ); 
			}   
			object[] objRefArgs = new object[] { objRef }; 

            object returnValue1 = typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, objRefArgs);
            int result1 = (int)returnValue1;
			
		    if (result1 != 0) 
						throw new AppException(result1, propErrorMessage()); 
			
			return result1;
       }
		
        /// <summary>
        /// Same two-step flow for text content, with args passed to CreateObject unchanged.
        /// </summary>
        private int methodAddTxtBpObject(object[] args)
        { 
			typePlugin = 	Type.GetTypeFromProgID("DSig.TxtBpPlugin", true);
			activatorPlug = System.Activator.CreateInstance(typePlugin);
			  
			Object objRef = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args); 
			if (objRef == null) 
            {
					throw new AppException(-200,
												(string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null)
                                            ); 
			}   
			object[] objRefArgs = new object[] { objRef }; 

            object returnValue1 = typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, objRefArgs);
            int result1 = (int)returnValue1;
			
		    if (result1 != 0) 
						throw new AppException(result1, propErrorMessage()); 
			
			return result1;
		}

        /// <summary>
        /// Same two-step flow for PNG content, with args passed to CreateObject unchanged.
        /// </summary>
        private int methodAddPngBpObject(object[] args)
        { 
			typePlugin = 	Type.GetTypeFromProgID("DSig.PngBpPlugin", true);
			activatorPlug = System.Activator.CreateInstance(typePlugin);
			
			Object objRef = typePlugin.InvokeMember("CreateObject", BindingFlags.InvokeMethod, null, activatorPlug, args); 
			if (objRef == null) 
            {
					throw new AppException(-200,
												(string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null)
                                            ); 
			}   
			object[] objRefArgs = new object[] { objRef }; 

            object returnValue1 = typeXadesSig.InvokeMember("AddObject", BindingFlags.InvokeMethod, null, activatorSig, objRefArgs);
            int result1 = (int)returnValue1;
			
		    if (result1 != 0) 
						throw new AppException(result1, propErrorMessage()); 
			
			return result1;
		}

        /// <summary>
        /// Forwards args as given. Whatever the COM method returns is discarded and not checked.
        /// </summary>
        private void methodSetWindowSize(object[] args)
        {
            typeXadesSig.InvokeMember("SetWindowSize", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// The third argument (index 2) goes through the same 0/1/other-to-enum mapping as in the
        /// PDF add. A non-zero result is always reported as -200 with the plugin's ErrorMessage,
        /// not with the returned code.
        /// </summary>
        private int methodCheckPDFACompliance(object[] args)
        {
			typePlugin = 	Type.GetTypeFromProgID("DSig.PdfBpPlugin", true);
			activatorPlug = System.Activator.CreateInstance(typePlugin);


            //Hack na 3. tvrdohlavy parameter ktory je enumeracnej triedy..
            String enumOptionStr;
            switch ((int)args[2])
            {
                case 0:
                    enumOptionStr = "e_Level1A"; break;
                case 1:
                    enumOptionStr = "e_Level1B"; break;
                default:
                    enumOptionStr = "e_None"; break;  // keby tak ukrutne do toho vopchavali nieco nespravne...
            }

            // Pretypovat na typ Enumerac
            Type paramBeldebexConform = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

            args[2] = Enum.Parse(paramBeldebexConform, enumOptionStr);

            object returnValue = typePlugin.InvokeMember("CheckPDFACompliance", BindingFlags.InvokeMethod, null, activatorPlug, args);
            int result = (int)returnValue;

            if (result != 0)
            {
                throw new AppException(-200,
                                       (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null)
                                        );
            }
            return result;
        }

        /// <summary>
        /// Uses the same enum mapping and -200 reporting as methodCheckPDFACompliance.
        /// getconvertedpdfa reads ConvertedPDFA from this same plugin instance, so it must run
        /// before any other add, check or convert call replaces activatorPlug.
        /// </summary>
        private int methodConvertToPDFA(object[] args)
        {
			typePlugin = 	Type.GetTypeFromProgID("DSig.PdfBpPlugin", true);
			activatorPlug = System.Activator.CreateInstance(typePlugin);

            //Hack na 3. tvrdohlavy parameter ktory je enumeracnej triedy..
            String enumOptionStr;
            switch ((int)args[2])
            {
                case 0:
                    enumOptionStr = "e_Level1A"; break;
                case 1:
                    enumOptionStr = "e_Level1B"; break;
                default:
                    enumOptionStr = "e_None"; break;  // keby tak ukrutne do toho vopchavali nieco nespravne...
            }

            // Pretypovat na typ Enumerac
            Type paramBeldebexConform = typePlugin.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;

            args[2] = Enum.Parse(paramBeldebexConform, enumOptionStr);

            object returnValue = typePlugin.InvokeMember("ConvertToPDFA", BindingFlags.InvokeMethod, null, activatorPlug, args);
            int result = (int)returnValue;

            if (result != 0)
            {
                throw new AppException(-200,
                                       (string)typePlugin.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorPlug, null)
                                        );
            }
            return result;
        }

        /// <summary>
        /// Forwards args as given, with no status check.
        /// </summary>
        private void methodSetCertificateFilter(object[] args)
        {
            typeXadesSig.InvokeMember("SetCertificateFilter", BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        /// <summary>
        /// Returns the COM result only if it is a string, otherwise null.
        /// </summary>
        private String methodSetLanguage(object[] args)
        {
            object returnValue = typeXadesSig.InvokeMember("SetLanguage", BindingFlags.InvokeMethod, null, activatorSig, args);
            return returnValue as String;
        }

        /// <summary>
        /// The status is handled as in methodSign: 0 is returned and any other value is thrown with
        /// the signer's ErrorMessage.
        /// </summary>
        private int methodLoadConfiguration(object[] args)
        {
            object returnValue = typeXadesSig.InvokeMember("LoadConfiguration", BindingFlags.InvokeMethod, null, activatorSig, args);
            int result = (int)returnValue;
            if (result != 0)
            {
                throw new AppException(result, propErrorMessage());
            }
            return result;
        }

        private String methodGetVersion(object[] args)
        {
            object returnValue = typeXadesSig.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activatorSig, args);
            // A null, non-string, empty or whitespace-only result is all treated as failure and
            // thrown as -200.
            if (string.IsNullOrWhiteSpace(returnValue as string))
            {
                throw new AppException(-200, propErrorMessage());
            }
            return returnValue as String;
        }


        #region Properties
        /// <summary>
        /// Most failure paths use this reader to describe errors of the signer object. It yields
        /// null if the property is not a string.
        /// </summary>
        private String propErrorMessage()
        {
            return typeXadesSig.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }

        private Byte[] propSignatureWithASiCEnvelope()
        {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelope", BindingFlags.GetProperty, null, activatorSig, null) as Byte[];
        }       
       
        private String propSignatureWithASiCEnvelopeBase64()
        {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeBase64", BindingFlags.GetProperty, null, activatorSig, null) as String;
        }
        private String propSignatureWithASiCEnvelopeGZipBase64()
        {
            return typeXadesSig.InvokeMember("SignatureWithASiCEnvelopeGZipBase64", BindingFlags.GetProperty, null, activatorSig, null) as String;
        }
        
   
       
        private String propSignerIdentification()
        {
            return typeXadesSig.InvokeMember("SignerIdentification", BindingFlags.GetProperty, null, activatorSig, null) as String;
        }
        private DateTime propSigningTimeUtc()
        {
            // The result is unboxed directly, so a null property throws NullReferenceException and
            // a non-DateTime value throws InvalidCastException.
            return (DateTime)typeXadesSig.InvokeMember("SigningTimeUtc", BindingFlags.GetProperty, null, activatorSig, null);
        }
       
        /// <summary>
        /// Needs an add, check or convert call since the last initialize. Otherwise typePlugin is
        /// null and this throws NullReferenceException.
        /// </summary>
        private String propConvertedPDFA()
        {
            return typePlugin.InvokeMember("ConvertedPDFA", BindingFlags.GetProperty, null, activatorPlug, null) as string;
        }
        private String propSigningCertificate()
        {
            return typeXadesSig.InvokeMember("SigningCertificate", BindingFlags.GetProperty, null, activatorSig, null) as String;
        }

        private Byte[] methodGetSignatureTimeStampRequest(object[] args)
        {
            Byte[] returnValue = typeXadesSig.InvokeMember("GetSignatureTimeStampRequest", BindingFlags.InvokeMethod, null, activatorSig, args) as Byte[];
            // A null or non-byte-array result counts as failure and is thrown as -200 with the
            // signer's message.
            if (returnValue == null)
            {
                throw new AppException(-200, propErrorMessage());
            }
            return returnValue;
        }
        private String methodGetSignatureTimeStampRequestBase64(object[] args)
        {
            object returnValue = typeXadesSig.InvokeMember("GetSignatureTimeStampRequestBase64", BindingFlags.InvokeMethod, null, activatorSig, args);
            // Same blank-string rule as methodGetVersion.
            if (string.IsNullOrWhiteSpace(returnValue as string))
            {
                throw new AppException(-200, propErrorMessage());
            }
            return returnValue as String;
        }

        private int methodCreateXAdESBeldebexBpT(object[] args)
        {
            // The status is unboxed and handled as in methodSign: any non-zero value is thrown
            // with that code and the signer's ErrorMessage.
            int returnValue = (int)typeXadesSig.InvokeMember("CreateXAdESBeldebexBpT", BindingFlags.InvokeMethod, null, activatorSig, args);
                        
            if (returnValue != 0)
            {
                throw new AppException(returnValue, propErrorMessage());
            }

            return returnValue;
        }

        private Byte[] propSignatureAndTimeStampWithASiCEnvelope()
        {
            // These timestamp readers return null when the property is missing a value of the
            // expected type. No error is raised.
            Byte[] returnValue = typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelope", BindingFlags.GetProperty, null, activatorSig, null) as Byte[];
            return returnValue;
        }
        private String propSignatureAndTimeStampWithASiCEnvelopeBase64()
        {
            object returnValue = typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return returnValue as string;
        }

        private String propSignatureAndTimeStampWithASiCEnvelopeGZipBase64()
        {
            object returnValue = typeXadesSig.InvokeMember("SignatureAndTimeStampWithASiCEnvelopeGZipBase64", BindingFlags.GetProperty, null, activatorSig, null);
            return returnValue as string;
        }
        private String propSignatureTimeStampCert()
        {
            object returnValue = typeXadesSig.InvokeMember("SignatureTimeStampCert", BindingFlags.GetProperty, null, activatorSig, null);
            return returnValue as string;
        }
        private DateTime propSignatureTimeStampTimeUtc()
        {
            // The same direct unboxing as propSigningTimeUtc, with the same exceptions for null or
            // other types.
            return (DateTime)typeXadesSig.InvokeMember("SignatureTimeStampTimeUtc", BindingFlags.GetProperty, null, activatorSig, null);
        }
        private String propTSAIdentification()
        {
            object returnValue = typeXadesSig.InvokeMember("TSAIdentification", BindingFlags.GetProperty, null, activatorSig, null);
            return returnValue as string;
        }
        private Byte[] propSignatureTimeStampToken()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampToken", BindingFlags.GetProperty, null, activatorSig, null) as Byte[];
        }

        private String propSignatureTimeStampTokenBase64()
        {
            return typeXadesSig.InvokeMember("SignatureTimeStampTokenBase64", BindingFlags.GetProperty, null, activatorSig, null) as string;
        }
    
        private string methodEchoOrigin(object[] args)
        {
            // Accepts exactly one argument, which must be an Origin, otherwise the cast throws
            // InvalidCastException. Any other count, including null args, throws -200.
            if (args != null && args.Length == 1)
            {
                return ((Origin)args[0]).GetValue();
            }
            else
            {
                throw new AppException(-200, "args is null");
            }
        }

        private void methodSetRevocationChecking(object[] args)
        {
            // Forwards args as given, with no status check.
            typeXadesSig.InvokeMember("SetRevocationChecking", BindingFlags.InvokeMethod, null, activatorSig, args);
        }
        #endregion



        public static string Prefix = "dsignerBp.";
    }
}
