/*
 * Exposes a PAdES signing component to the bridge by method name. InvokeMethod lowercases the
 * requested name and picks a private wrapper, and each wrapper calls the same-named member on one
 * component instance through reflection. The constructor creates that instance and runs its
 * Initialize, so the wrappers can rely on typePadesSig and activatorSig being set. Several
 * wrappers first turn numeric arguments from the client into the component's enum values.
 * InvokeMethod converts failures into the bridge's AppException or DBridgeException codes.
 */
using System;
using System.Collections.Generic;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DBridge2Net;
using Lorbenia.Beldebex.DBridge2Net.DSigXades;
using Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers;

namespace Lorbenia.Beldebex.DBridge2Net.DSigXades.Invokers {

    /// <summary>
    /// Trieda pre vykonavanie metod produktu DSignerPadesBpSig.
    /// </summary>
    internal class DSignerPadesBpInvoker: IDInvoker {

        /// <summary>
        /// These hold the component type and the single instance every wrapper calls, and both are
        /// reassigned whenever methodInitialize runs.
        /// </summary>
        private System.Type typePadesSig = null;
        private System.Object activatorSig = null;
        /// <summary>
        /// Used only to build the unknown-method message.
        /// </summary>
        private string appId;

        public DSignerPadesBpInvoker(string appId) {
            this.appId = appId;
            // Creates the component at once, so any wrapper, getversion included, can run as the
            // first call.
            methodInitialize();
        }

        /// <summary>
        /// Funkcia vykonavajuca metodu objektu.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args) {
            try {
                // A blank or null name throws from unknownMethod here, so the lowercase call below
                // never sees null.
                if (string.IsNullOrWhiteSpace(methodName)) {
                    unknownMethod(methodName, args, null);
                }

                // Stays null for the void wrappers, so the client receives null for those calls.
                Object retValue = null;
                // Matching is case-insensitive: "Sign", "SIGN" and "sign" all reach methodSign.
                switch (methodName.ToLowerInvariant()) {
                    case "getversion":
                        retValue = methodGetVersion();
                        break;
                    // Calling initialize again creates a new component instance, dropping any
                    // document, settings or signature held by the previous one.
                    case "initialize":
                        methodInitialize();
                        break;
                    case "loadpdf":
                        methodLoadPdf(args);
                        break;
                    // CastArguments turns whole-number doubles into ints before the wrapper reads
                    // args[2] as a conformance level; only the cases that call it get this
                    // conversion.
                    case "checkpdfacompliance":
                        args = Tools.CastArguments(args);
                        methodCheckPDFACompliance(args);
                        break;
                    case "converttopdfa":
                        args = Tools.CastArguments(args);
                        methodConvertToPDFA(args);
                        break;
                    case "getconvertedpdfa":
                        retValue = methodGetConvertedPDFA();
                        break;
                    case "getsignatureframes":
                        retValue = methodGetSignatureFrames();
                        break;
                    case "getsignaturecount":
                        retValue = methodGetSignatureCount();
                        break;
                    case "loadconfiguration":
                        methodLoadConfiguration(args);
                        break;
                    case "setlanguage":
                        // Of the setters, this is the one whose component result is returned to
                        // the client.
                        retValue = methodSetLanguage(args);
                        break;
                    case "setcertificatefilter":
                        methodSetCertificateFilter(args);
                        retValue = null;
                        break;
                    case "setwindowsize":
                        args = Tools.CastArguments(args);
                        methodSetWindowSize(args);
                        retValue = null;
                        break;
                    case "setrevocationchecking":
                        methodSetRevocationChecking(args);
                        retValue = null;
                        break;
                    case "setcontactinfo":
                        methodSetContactInfo(args);
                        retValue = null;
                        break;
                    case "setlocation":
                        methodSetLocation(args);
                        retValue = null;
                        break;
                    case "setreason":
                        methodSetReason(args);
                        retValue = null;
                        break;
                    // There is no CastArguments call here; methodSetSignatureAppearancePosition
                    // converts only args[0] itself.
                    case "setsignatureappearanceposition":
                        methodSetSignatureAppearancePosition(args);
                        break;
                    case "setsignatureappearancetext":
                        args = Tools.CastArguments(args);
                        methodSetSignatureAppearanceText(args);
                        break;
                    case "setsignatureappearancepicture":
                        args = Tools.CastArguments(args);
                        methodSetSignatureAppearancePicture(args);
                        break;
                    // Because of CastArguments, a whole-number double in args[4] is already an int
                    // when methodSign tests its type.
                    case "sign":
                        args = Tools.CastArguments(args);
                        methodSign(args);
                        break;
                    case "getsigneridentification":
                        retValue = methodGetSignerIdentification();
                        break;
                    case "getsigningtime":
                        retValue = methodGetSigningTimeUtc();
                        break;
                    case "getsigningcertificate":
                        retValue = methodGetSigningCertificate();
                        break;
                    case "getpadessignature":
                        retValue = methodGetPAdESSignature();
                        break;
                    case "getsignaturetimestamprequest":
                        retValue = methodGetSignatureTimeStampRequest(args);
                        break;
                    case "createpadessignaturewithtimestamp":
                        methodCreatePAdESSignatureWithTimestamp(args);
                        break;
                    case "getpadessignaturewithtimestamp":
                        retValue = methodGetPAdESSignatureWithTimestamp();
                        break;
                    case "getsignaturetimestampcert":
                        retValue = methodGetSignatureTimeStampCert();
                        break;
                    case "getsignaturetimestamptime":
                        retValue = methodGetSignatureTimeStampTimeUtc();
                        break;
                    case "getsignaturetimestamptoken":
                        retValue = methodGetSignatureTimeStampToken();
                        break;
                    case "gettsaidentification":
                        retValue = methodGetTSAIdentification();
                        break;
                    case "disablemobilesigning":
                        methodDisableMobileSigning();
                        retValue = null;
                        break;
                    // unknownMethod always throws, so this branch never returns.
                    default:
                        unknownMethod(methodName, args, null);
                        retValue = null;
                        break;
                }

                return retValue;
            }
            catch (System.Reflection.TargetInvocationException e) {
                Exception ex = Tools.UnwrapException(e);
                DSignerException de = ex as DSignerException;
                if (de != null) {
                    throw new AppException(de.GetErrorCode(), de.Message);
                }
                else
                    throw new AppException(ex);
            }
            catch (DSignerException ex) {
                throw new AppException(ex.GetErrorCode(), ex.Message);
            }
            catch (GenericException) {
                throw;
            }
            catch (System.MissingMethodException ex) {
                throw new DBridgeException("DB210", ex);
            }
            catch (Exception e) {
                e = Tools.UnwrapException(e);
                throw new DBridgeException("DB200", e);
            }
        }

        /// <summary>
        /// The message lists argument runtime types, not values: arguments ("a", null, 3.0) give
        /// "System.String,null,System.Double". The trailing comma is removed, and a null or empty
        /// array gives empty parentheses. This method always throws.
        /// </summary>
        private void unknownMethod(string methodName, object[] arguments, Exception e) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (object item in arguments == null ? new List<object>(0) : new List<object>(arguments)) {
                if (item == null) {
                    sb.Append("null,");
                }
                else {
                    sb.Append(item.GetType().FullName + ",");
                }
            }
            if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
            string msg = string.Format("Unknown method {0}: {1}({2})", appId, methodName, sb);
            throw new DBridgeException(DBridgeException.DB_UNKNOWN_METHOD, msg, e);
        }

        private string methodGetVersion() {
            // A direct cast, so a non-string result throws InvalidCastException.
            return (string) typePadesSig.InvokeMember("GetVersion", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);
        }

        /// <summary>
        /// An exception raised inside Initialize arrives wrapped in TargetInvocationException and
        /// so takes the general-error branch; only a DSignerException thrown directly keeps its
        /// type.
        /// </summary>
        private void methodInitialize() {
            try {
                typePadesSig = typeof(Lorbenia.Beldebex.DSigner.Pades.PadesBpSig);
                activatorSig = Activator.CreateInstance(typePadesSig);
                typePadesSig.InvokeMember("Initialize", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);
            }
            catch (DSignerException) {
                throw;
            }
            catch (Exception e) {
                throw new DBridgeException(DBridgeException.DB_GENERAL_ERROR, "DSignerPadesBpInvoker.methodInitialize: Required component is not available.", e);
            }

        }

        /// <summary>
        /// Like the other pass-through wrappers, this forwards the client's arguments unchanged, so
        /// a count or type mismatch surfaces as MissingMethodException and is reported as DB210.
        /// </summary>
        private void methodLoadPdf(object[] args) {
            typePadesSig.InvokeMember("LoadPdf", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodCheckPDFACompliance(object[] args) {            
            // The third argument is a conformance-level index and is replaced in place by the
            // component's enum value; with fewer than three arguments this throws an index error.
            args[2] = convertRequiredConformanceLevel(args[2]);
            typePadesSig.InvokeMember("CheckPDFACompliance", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);            
        }

        private void methodConvertToPDFA(object[] args) {            
            args[2] = convertRequiredConformanceLevel(args[2]);
            typePadesSig.InvokeMember("ConvertToPDFA", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);            
        }

        private byte[] methodGetConvertedPDFA() {
            // The as cast yields null instead of throwing if the component returns something other
            // than a byte array.
            return typePadesSig.InvokeMember("GetConvertedPDFA", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as byte[];
        }

        private string[] methodGetSignatureFrames() {
            return typePadesSig.InvokeMember("GetSignatureFrames", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as string[];
        }

        private Int32 methodGetSignatureCount() {
            // This is an unboxing cast, so a null result throws instead of giving zero.
            return (Int32) typePadesSig.InvokeMember("GetSignatureCount", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);
        }

        private void methodLoadConfiguration(object[] args) {
            typePadesSig.InvokeMember("LoadConfiguration", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private string methodSetLanguage(object[] args) {
            return typePadesSig.InvokeMember("SetLanguage", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args) as string;
        }

        private void methodSetCertificateFilter(object[] args) {
            typePadesSig.InvokeMember("SetCertificateFilter", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetWindowSize(object[] args) {
            typePadesSig.InvokeMember("SetWindowSize", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetRevocationChecking(object[] args) {
            typePadesSig.InvokeMember("SetRevocationChecking", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetContactInfo(object[] args) {
            typePadesSig.InvokeMember("SetContactInfo", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetLocation(object[] args) {
            typePadesSig.InvokeMember("SetLocation", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetReason(object[] args) {
            typePadesSig.InvokeMember("SetReason", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetSignatureAppearancePosition(object[] args) {
            // A double here is rounded by Convert.ToInt32 to the nearest even value (2.5 becomes
            // 2) without the exactness check that CastArguments applies. All other arguments pass
            // unchanged.
            if (args[0] is Double) { // For Javascript in v7.
                args[0] = Convert.ToInt32(args[0]);
            } 
            typePadesSig.InvokeMember("SetSignatureAppearancePosition", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetSignatureAppearanceText(object[] args) {
            string valueText;
            // The alignment index maps 0 to Left, 1 to Center and 2 to Right, and any other number
            // falls back to Left.
            switch (Convert.ToInt32(args[1])) {
                    case 0:
                        valueText = "Left";
                        break;
                    case 1:
                        valueText = "Center";
                        break;
                    case 2:
                        valueText = "Right";
                        break;
                    default:
                        valueText = "Left";
                        break;
            };

            // The enum type is read from the component method's second parameter, and GetMethod by
            // name alone throws AmbiguousMatchException if that method has overloads.
            Type type2 = typePadesSig.GetMethod("SetSignatureAppearanceText").GetParameters()[1].ParameterType;
            // Enum.Parse with this overload is case-sensitive, so the names above must match the
            // component's enum members exactly.
            args[1] = Enum.Parse(type2, valueText);

            typePadesSig.InvokeMember("SetSignatureAppearanceText", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private void methodSetSignatureAppearancePicture(object[] args) {
            string valueText;
            // Only two positions exist here: 0 maps to Left, 1 to Right, and anything else,
            // including 2, gives Left.
            switch (Convert.ToInt32(args[1])) {
                    case 0:
                        valueText = "Left";
                        break;
                    case 1:
                        valueText = "Right";
                        break;
                    default:
                        valueText = "Left";
                        break;
            };

            Type type2 = typePadesSig.GetMethod("SetSignatureAppearancePicture").GetParameters()[1].ParameterType;
            args[1] = Enum.Parse(type2, valueText);

            typePadesSig.InvokeMember("SetSignatureAppearancePicture", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
            }

        private void methodSign(object[] args) {
            // Sign reads args[2] as a conformance level and args[4] as a presence mode, so it
            // needs at least five arguments.
            args[2] = convertRequiredConformanceLevel(args[2]);

            string valueText;
            object typeValue = args[4];
            // Only a boxed int is mapped, for example 1 gives Shall_Be_Present. Any other type,
            // including a string, selects By_User_Settings.
            if (typeValue is int) {
                switch ((Int32) typeValue) {
                        case (int) 0:
                            valueText = "By_User_Settings";
                            break;
                        case (int) 1:
                            valueText = "Shall_Be_Present";
                            break;
                        case (int) 2:
                            valueText = "Shall_Not_Be_Present";
                            break;
                        default:
                            valueText = "By_User_Settings";
                            break;
                };
            }
            else {
                valueText = "By_User_Settings";
            };

            // The enum type comes from the fifth parameter of the component's Sign, which must not
            // be overloaded for GetMethod to succeed.
            Type type2 = typePadesSig.GetMethod("Sign").GetParameters()[4].ParameterType;
            args[4] = Enum.Parse(type2, valueText);

            typePadesSig.InvokeMember("Sign", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private string methodGetSignerIdentification() {
            return typePadesSig.InvokeMember("GetSignerIdentification", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as string;
        }

        private DateTime methodGetSigningTimeUtc() {
            // This is an unboxing cast, so a null result throws instead of giving a default
            // DateTime.
            return (DateTime) typePadesSig.InvokeMember("GetSigningTimeUtc", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);
        }

        private byte[] methodGetSigningCertificate() {
            return typePadesSig.InvokeMember("GetSigningCertificate", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as byte[];
        }

        private byte[] methodGetPAdESSignature() {
            return typePadesSig.InvokeMember("GetPAdESSignature", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as byte[];
        }

        private byte[] methodGetSignatureTimeStampRequest(object[] args) {
            // Converts the third argument from double to a 64-bit integer only when the array has
            // more than three elements; otherwise args[2] is passed as received.
            if (args.Length > 3 && args[2] is Double) { // For Javascript in v7.
                args[2] = Convert.ToInt64(args[2]);
            }
            return typePadesSig.InvokeMember("GetSignatureTimeStampRequest", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args) as byte[];
        }

        private void methodCreatePAdESSignatureWithTimestamp(object[] args) {
            // An empty byte array in the second argument is replaced by null, so the component
            // receives the same value for empty and absent.
            if (args[1] != null && args[1] is byte[] && ((byte[]) args[1]).Length == 0) { // For Javascript on Firefox 5.
                args[1] = null;
            }
            typePadesSig.InvokeMember("CreatePAdESSignatureWithTimestamp", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, args);
        }

        private byte[] methodGetPAdESSignatureWithTimestamp() {
            return typePadesSig.InvokeMember("GetPAdESSignatureWithTimestamp", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as byte[];
        }

        private byte[] methodGetSignatureTimeStampCert() {
            return typePadesSig.InvokeMember("GetSignatureTimeStampCert", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as byte[];
        }

        private DateTime methodGetSignatureTimeStampTimeUtc() {
            return (DateTime) typePadesSig.InvokeMember("GetSignatureTimeStampTimeUtc", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);
        }

        private byte[] methodGetSignatureTimeStampToken() {
            return typePadesSig.InvokeMember("GetSignatureTimeStampToken", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as byte[];
        }

        private string methodGetTSAIdentification() {
            return typePadesSig.InvokeMember("GetTSAIdentification", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null) as string;
        }

        private void methodDisableMobileSigning() {
            typePadesSig.InvokeMember("DisableMobileSigning", System.Reflection.BindingFlags.InvokeMethod, null, activatorSig, null);
        }

        /// <summary>
        /// Maps the client's level index to an enum member name: 0 gives e_Level1A, 1 gives
        /// e_Level1B, 2 gives e_None, 3 to 5 give level 2 A, B and U, 6 to 8 give level 3 A, B and
        /// U, and anything else gives e_None. For example, 4 gives e_Level2B. Convert.ToInt32
        /// throws on a non-numeric string.
        /// </summary>
        private Object convertRequiredConformanceLevel(Object arg) {
            string valueText;
            switch (Convert.ToInt32(arg)) {
                    case (int) 0:
                        valueText = "e_Level1A";
                        break;
                    case (int) 1:
                        valueText = "e_Level1B";
                        break;
                    case (int) 2:
                        valueText = "e_None";
                        break;
                    case (int) 3:
                        valueText = "e_Level2A";
                        break;
                    case (int) 4:
                        valueText = "e_Level2B";
                        break;
                    case (int) 5:
                        valueText = "e_Level2U";
                        break;
                    case (int) 6:
                        valueText = "e_Level3A";
                        break;
                    case (int) 7:
                        valueText = "e_Level3B";
                        break;
                    case (int) 8:
                        valueText = "e_Level3U";
                        break;
                    default:
                        valueText = "e_None";
                        break;
            };

            // The enum type always comes from CheckPDFACompliance's third parameter, even when the
            // value is for ConvertToPDFA or Sign, so those methods must take the same type in that
            // position for the invocation to match.
            Type type2 = typePadesSig.GetMethod("CheckPDFACompliance").GetParameters()[2].ParameterType;
            return Enum.Parse(type2, valueText);
        }
    }
}
