/*
 * Data contracts for JSON-RPC 2.0 messages with named parameters and for their error object;
 * DataMember names map fields to wire names, and EmitDefaultValue=false leaves null members out.
 */
using System;
using System.Runtime.Serialization;

namespace Lorbenia.Beldebex.DSigXadesStandalone.Utils
{
    [DataContract]
    class RpcNamedParamsObject
    {
        [DataMember(Name = "jsonrpc", EmitDefaultValue = false, Order = 1)]
        public String JsonRpc;

        [DataMember(Name = "method", EmitDefaultValue = false, Order = 2)]
        public String Method;

        [DataMember(Name = "params", EmitDefaultValue = false, Order = 3)]
        public NamedParameterDict<String, Object> Params;

        /// <summary>
        /// Id lacks EmitDefaultValue=false, so a message built with the parameterless constructor
        /// still carries "id":null.
        /// </summary>
        [DataMember(Name = "id", Order=4)]
        public int? Id;

        /// <summary>
        /// Error and result share order 2 with method; ties are ordered by member name.
        /// </summary>
        [DataMember(Name = "error", EmitDefaultValue = false, Order = 2)]
        public RpcError Error;

        [DataMember(Name = "result", EmitDefaultValue = false, Order = 2)]
        public Object Result;
        
        public RpcNamedParamsObject() {
            this.Id = null;
            JsonRpc = "2.0"; 
        }
        
        public RpcNamedParamsObject( int? id ) {
            this.Id = id;
            JsonRpc = "2.0"; 
        }
            
    }

    [DataContract]
    class RpcError
    {
        /// <summary>
        /// EmitDefaultValue=false drops a code of 0 from the output.
        /// </summary>
        [DataMember(Name = "code", EmitDefaultValue = false, Order = 1)]
        public int Code;

        [DataMember(Name = "message", EmitDefaultValue = false, Order = 2)]
        public String Message;

        [DataMember(Name = "data", EmitDefaultValue = false, Order = 3)]
        public String Data;

        public RpcError(int errorCode, String errorMessage, String data)
        {
            Code = errorCode;
            Message = errorMessage;
            Data = data;            
        }
    }

}
