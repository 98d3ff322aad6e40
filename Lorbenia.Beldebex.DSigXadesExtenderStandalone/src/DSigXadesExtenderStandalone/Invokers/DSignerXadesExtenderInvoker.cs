/*
 * Routes RPC request objects to a component created by reflection from the "DSig.Extender" ProgID,
 * and returns each outcome as a reply that carries the request's Id. The constructor and the
 * "initialize" call create the component instance and store it in shared fields. InvokeMethod then
 * maps a method name taken from the request onto private wrappers. Each wrapper calls the
 * component's member of the same name with the request's Params and turns its return value into
 * either a Result or an RpcError. Every exception raised while dispatching is caught in
 * InvokeMethod and becomes one generic error reply, so callers always get a reply object back.
 */
using System;
using Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Invokers
{
    class DSignerXadesExtenderInvoker : IDInvoker
    {
        /// <summary>
        /// Is removed from the trimmed method name wherever it occurs, not only at the start, so a
        /// name with "ext." in the middle loses those characters too. The field is public, static
        /// and writable, so changing it affects every instance.
        /// </summary>
        public static string Prefix = "ext.";
        /// <summary>
        /// The component type resolved in methodInitialize. It stays null if resolution failed, and
        /// calls that use it then throw NullReferenceException, which InvokeMethod reports as error
        /// -111.
        /// </summary>
        private Type typeExt;
        /// <summary>
        /// The one component instance shared by all wrapper methods except methodGetVersion, so
        /// state the component keeps (such as the current document) persists between requests until
        /// "initialize" replaces it.
        /// </summary>
        private object activator;

        /// <summary>
        /// Initializes a new instance of the <see cref="DSignerXadesExtenderInvoker"/> class.
        /// </summary>
        public DSignerXadesExtenderInvoker()
        {
            // The returned reply is discarded, so a failed initialization is not reported here; it
            // only shows later as errors from InvokeMethod.
            this.methodInitialize(null);
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="rpcObj">The RPC obj.</param>
        /// <returns></returns>
        public RpcObject InvokeMethod(RpcObject rpcObj)
        {
            // Covers only the normal path; every branch of the switch replaces it with the reply
            // built for that case.
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            try
            {
                // A request that already carries Error or Result is treated as a reply, not a
                // call, and is rejected; the throw lands in the catch below.
                if (rpcObj.Error != null)
                {
                    throw new Exception("wrong input: error message");
                }
                if (rpcObj.Result != null)
                {
                    throw new Exception("wrong input: result message");
                }

                // Drops the first nine characters and then every "ext." substring. For example, if
                // the text after the first nine characters were "ext.OpenFile", the switch would
                // see "openfile". A name shorter than nine characters makes Substring throw, and a
                // null Method throws too; both end as error -111.
                string method = rpcObj.Method.Substring(9).Replace(Prefix, "");
                // Matching is case-insensitive because the trimmed name is lowercased before the
                // comparison.
                switch (method.ToLowerInvariant())
                {
                    case "initialize":
                        rpcResult = this.methodInitialize(rpcObj.Id);
                        break;


                    // The five "get..." property cases call ToString on the component's property
                    // value, so a null property value throws and becomes error -111 rather than a
                    // null Result.
                    case "geterrormessage":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = this.propErrorMessage();
                        break;
                    case "getdatasignatures":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = this.propDataSignatures();
                        break;
                    case "getdocumentunauthorized":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = this.propDocumentUnauthorized();
                        break;
                    case "getregistration":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = this.propRegistration();
                        break;
                    case "getregistrationbase64":
                        rpcResult = new RpcObject(rpcObj.Id);
                        rpcResult.Result = this.propRegistrationBase64();
                        break;


                    // Both names run the same wrapper and the same component member, so they
                    // cannot differ in behaviour.
                    case "createnewdatasignatures":
                    case "createnewdatasignatures2":
                        rpcResult = this.methodCreateNewDataSignatures(rpcObj);
                        break;
                    case "adddataenvelopetoexistingdatasignatures":
                        rpcResult = this.methodAddDataEnvelopeToExistingDataSignatures(rpcObj);
                        break;
                    case "getdatasignaturesinfo":
                        rpcResult = this.methodGetDataSignaturesInfo_2(rpcObj);
                        break;
                    case "verifydatasignatures":
                        rpcResult = this.methodVerifyDataSignatures(rpcObj);
                        break;
                    case "getdocumentcount":
                        rpcResult = this.methodGetDocumentCount(rpcObj);
                        break;
                    case "movetodocument":
                        rpcResult = this.methodMoveToDocument(rpcObj);
                        break;
                    case "getdocumenttype":
                        rpcResult = this.methodGetDocumentType(rpcObj);
                        break;
                    case "createnewdocumentunauthorized":
                        rpcResult = this.methodCreateNewDocumentUnauthorized(rpcObj);
                        break;
                    case "getdocumentunauthorizedinfo":
                        rpcResult = this.methodGetDocumentUnauthorizedInfo_2(rpcObj);
                        break;
                    case "createnewregistration":
                        rpcResult = this.methodCreateNewRegistration(rpcObj);
                        break;
                    case "getregistrationinfo":
                        rpcResult = this.methodGetRegistrationInfo_2(rpcObj);
                        break;
                    case "openfile":
                        rpcResult = this.methodOpenFile(rpcObj);
                        break;
                    case "insertdatasignatures":
                        rpcResult = this.methodInsertDataSignatures(rpcObj);
                        break;
                    case "getversion":
                        rpcResult = this.methodGetVersion(rpcObj);
                        break;
                    case "getdataenvelopeinfo":
                        rpcResult = this.methodGetDataEnvelopeInfo_2(rpcObj);
                        break;
                    // An unrecognised name throws, and the catch below turns it into error -111
                    // whose message includes the trimmed name.
                    default:
                        throw new Exception("Neznama metoda: " + method);
                }
                return rpcResult;
            }
            catch (Exception e)
            {
                // Builds a fresh reply so that no partial Result from the failed branch leaks out.
                // The code is always -111, and the message carries the full exception text,
                // including inner exceptions raised by the component call.
                rpcResult = new RpcObject(rpcObj.Id);
                rpcResult.Error = new RpcError(-111,
                                                       "DSignerXadesExtenderInvoker.InvokeMethod: exception: " + e.ToString(),
                                                       "");
                return rpcResult;
            }

        }

        /// <summary>
        /// Creates and initializes the extender component.
        /// </summary>
        /// <param name="rpcId">The RPC id.</param>
        /// <returns></returns>
        private RpcObject methodInitialize(int? rpcId)
        {
            // Replies to "initialize" with Result 0 on success or error -100 on any failure. When
            // the constructor calls this, rpcId is null.
            RpcObject rpcObj = new RpcObject(rpcId);
            try
            {
                // Replaces any earlier type and instance. After a repeated "initialize", work done
                // on the old instance is no longer reachable through the fields.
                this.typeExt = ProgIdTypes.GetTypeFromProgID("DSig.Extender", true);
                this.activator = Activator.CreateInstance(this.typeExt);
                // Must run before the wrapper methods are used, since they act on this instance.
                // If it throws, the fields already hold the new type and instance even though the
                // error below is reported.
                this.typeExt.InvokeMember("Initialize", BindingFlags.InvokeMethod, null, this.activator, null);
                rpcObj.Result = ((int)0);
                return rpcObj;
            }
            catch (Exception)
            {
                rpcObj.Result = null;
                // The exception detail is dropped here, so the reply only says the extender is not
                // available.
                rpcObj.Error = new RpcError(-100, "DSignerXadesExtenderInvoker.methodInitialize: Extender is not available.", null);
            }
            return rpcObj;
        }

        /// <summary>
        /// Properties the error message.
        /// </summary>
        /// <returns>return</returns>
        private string propErrorMessage()
        {
            // Reads the component's error text, which the wrappers use as the message when a call
            // reports failure. If the property is null, ToString throws.
            return this.typeExt.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, this.activator, null).ToString();
        }

        /// <summary>
        /// Properties the data signatures.
        /// </summary>
        /// <returns></returns>
        private string propDataSignatures()
        {
            return this.typeExt.InvokeMember("DataSignatures", BindingFlags.GetProperty, null, this.activator, null).ToString();
        }

        /// <summary>
        /// Properties the document unauthorized.
        /// </summary>
        /// <returns></returns>
        private string propDocumentUnauthorized()
        {
            return this.typeExt.InvokeMember("DocumentUnauthorized", BindingFlags.GetProperty, null, this.activator, null).ToString();
        }

        /// <summary>
        /// Properties the registration.
        /// </summary>
        /// <returns></returns>
        private string propRegistration()
        {
            return this.typeExt.InvokeMember("Registration", BindingFlags.GetProperty, null, this.activator, null).ToString();
        }

        /// <summary>
        /// Properties the registration base64.
        /// </summary>
        /// <returns></returns>
        private string propRegistrationBase64()
        {
            return this.typeExt.InvokeMember("RegistrationBase64", BindingFlags.GetProperty, null, this.activator, null).ToString();
        }


        
        /// <summary>
        /// Methods the create new data signatures.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodCreateNewDataSignatures(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            // Params is passed as the argument list. The boxed return value must be an int, or the
            // cast throws and the request ends as error -111.
            int ret = (int)this.typeExt.InvokeMember("CreateNewDataSignatures", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // Zero is the only success code. Any other value becomes the error code itself, for
            // example a return of 5 yields RpcError(5, component error text).
            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }
        
        /// <summary>
        /// Methods the add data envelope.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodAddDataEnvelopeToExistingDataSignatures(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("AddDataEnvelopeToExistingDataSignatures", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the get data signatures info.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetDataSignaturesInfo_2(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            // String-returning members are judged by content, not by a status code.
            object retObj = this.typeExt.InvokeMember("GetDataSignaturesInfo", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // Both a null and an empty string count as failure and are reported as code -1 with
            // the component's error text. Any non-empty text is returned unchanged as Result.
            if (retObj != null && retObj.ToString() != "")
            {
                rpcResult.Result = (string)retObj.ToString();
            }
            else
            {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the verify data signatures.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodVerifyDataSignatures(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("VerifyDataSignatures", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the get document count.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetDocumentCount(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            // No status check: whatever int the component returns, including a negative one, is
            // sent back as Result.
            rpcResult.Result = (int)this.typeExt.InvokeMember("GetDocumentCount", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            return rpcResult;
        }

        /// <summary>
        /// Methods the move to document.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodMoveToDocument(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("MoveToDocument", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }
        
        /// <summary>
        /// Methods the get type of the document.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetDocumentType(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("GetDocumentType", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // Only -99 counts as failure. Every other value, including 0 and other negatives, is
            // returned as the document type, so -99 can never appear as a valid Result.
            if (ret != -99)
            {
                rpcResult.Result = (int)ret;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the create new document unauthorized.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodCreateNewDocumentUnauthorized(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("CreateNewDocumentUnauthorized", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the get document unauthorized info.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetDocumentUnauthorizedInfo_2(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            object retObj = this.typeExt.InvokeMember("GetDocumentUnauthorizedInfo", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // The same null-or-empty check as the other string-returning wrappers; an empty info
            // string is reported as error -1, not as an empty Result.
            if (retObj != null && retObj.ToString() != "")
            {
                rpcResult.Result = (string)retObj.ToString();
            }
            else
            {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the create new registration.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodCreateNewRegistration(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("CreateNewRegistration", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the get registration info.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetRegistrationInfo_2(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            object retObj = this.typeExt.InvokeMember("GetRegistrationInfo", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // A non-empty string is success; otherwise the error text comes from the shared
            // instance's ErrorMessage property.
            if (retObj != null && retObj.ToString() != "")
            {
                rpcResult.Result = (string)retObj.ToString();
            }
            else
            {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the open file.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodOpenFile(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            object retObj = this.typeExt.InvokeMember("OpenFile", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // The component's OpenFile result is treated as text: any non-empty string is
            // returned, and null or empty becomes error -1.
            if (retObj != null && retObj.ToString() != "")
            {
                rpcResult.Result = (string)retObj.ToString();
            }
            else
            {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the insert data signatures.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodInsertDataSignatures(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            int ret = (int)this.typeExt.InvokeMember("InsertDataSignatures", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // Zero means success; a non-zero return is passed through as the error code together
            // with the component's error text.
            if (ret == 0)
            {
                rpcResult.Result = (int)0;
            }
            else
            {
                rpcResult.Error = new RpcError(ret, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the get data envelope info.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetDataEnvelopeInfo_2(RpcObject rpcObj)
        {
            RpcObject rpcResult = new RpcObject(rpcObj.Id);
            object retObj = this.typeExt.InvokeMember("GetDataEnvelopeInfo", BindingFlags.InvokeMethod, null, this.activator, rpcObj.Params);

            // Returns the envelope info text unchanged; a null or empty value becomes error -1.
            if (retObj != null && retObj.ToString() != "")
            {
                rpcResult.Result = (string)retObj.ToString();
            }
            else
            {
                rpcResult.Error = new RpcError(-1, propErrorMessage(), null);
            }
            return rpcResult;
        }

        /// <summary>
        /// Methods the get version.
        /// </summary>
        /// <param name="rpcObj">The rpc obj.</param>
        /// <returns></returns>
        RpcObject methodGetVersion(RpcObject rpcObj)
        {
            // Unlike the other wrappers, this one does not touch the shared fields.
            RpcObject rpcResult = new RpcObject(rpcObj.Id);

            //go artificially initialize ActiveX and extract version
            Type typeExt = ProgIdTypes.GetTypeFromProgID("DSig.Extender", true);
            // A separate, throwaway instance on which Initialize is never called, so the version
            // can be read even when the shared instance is missing or its initialization failed.
            // The locals shadow the fields of the same names.
            object activator = Activator.CreateInstance(typeExt);

            // If the ProgID cannot be resolved or the call throws, the exception goes up to
            // InvokeMethod and is reported as -111.
            object retObj = typeExt.InvokeMember("GetVersion", BindingFlags.InvokeMethod, null, activator, rpcObj.Params);

            if (retObj != null && retObj.ToString() != "")
            {
                rpcResult.Result = (string)retObj.ToString();
            }
            else
            {
                // The error text is read from the same throwaway instance that answered
                // GetVersion, not from the shared one.
                rpcResult.Error = new RpcError(-1, typeExt.InvokeMember("ErrorMessage", BindingFlags.GetProperty, null, activator, null).ToString(), null);
            }

            return rpcResult;
        }
    }
}
