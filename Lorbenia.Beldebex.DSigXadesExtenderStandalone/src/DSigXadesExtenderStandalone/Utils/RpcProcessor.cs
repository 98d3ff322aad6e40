/*
 * Converts JSON-RPC text to and from RpcObject, RpcNamedParamsObject and RpcError with
 * DataContractJsonSerializer, using UTF-8 both ways. The two message classes share the same wire
 * names. They differ only in params, which is a positional array in RpcObject and a named object
 * in RpcNamedParamsObject. RpcObject is both the type parsed from incoming requests and the type
 * written back as replies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Lorbenia.Beldebex.DSigXadesExtenderStandalone.Utils
{
    internal class RpcProcessor
    {
        /// <summary>
        /// The serializer does not run the RpcObject constructors, so a parsed object has JsonRpc
        /// and Id only if the JSON supplies them. Malformed JSON throws a SerializationException,
        /// and a result that is not an RpcObject becomes null through the as cast.
        /// </summary>
        internal static RpcObject RpcMessageParser(String jsonRpcMessage)
        {
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(RpcObject));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonRpcMessage));
            RpcObject paramsObj = js.ReadObject(ms) as RpcObject;
            return paramsObj;
        }

        internal static String RpcMsgGenerator(RpcObject rpc)
        {
            DataContractJsonSerializer js2 = new DataContractJsonSerializer(typeof(RpcObject));
            using (MemoryStream ms2 = new MemoryStream())
            {
                js2.WriteObject(ms2, rpc);
                return Encoding.UTF8.GetString(ms2.ToArray());
            }
        }
        
        internal static String RpcMsgNamedParamsGenerator(RpcNamedParamsObject rpc)
        {
            DataContractJsonSerializer js2 = new DataContractJsonSerializer(typeof(RpcNamedParamsObject));
            using (MemoryStream ms2 = new MemoryStream())
            {
                js2.WriteObject(ms2, rpc);
                return Encoding.UTF8.GetString(ms2.ToArray());
            }
        }
    }

    [DataContract()]
    internal class RpcObject
    {
        /// <summary>
        /// Members sort by Order, with ties in alphabetical order, so output runs jsonrpc, error,
        /// method, result, params, id. Members marked EmitDefaultValue false are left out when
        /// null.
        /// </summary>
        [DataMember(Name = "jsonrpc", EmitDefaultValue = false, Order = 1)]
        public String JsonRpc;
        
        [DataMember(Name = "method", EmitDefaultValue = false, Order = 2)]
        public String Method;
        
        [DataMember(Name = "params", EmitDefaultValue = false, Order = 3)]
        public object[] Params;

        /// <summary>
        /// Without EmitDefaultValue false, id is always written, and appears as "id":null when
        /// unset.
        /// </summary>
        [DataMember(Name = "id", Order = 4)]
        public int? Id;

        [DataMember(Name = "error", EmitDefaultValue = false, Order = 2)]
        public RpcError Error;
        
        [DataMember(Name = "result", EmitDefaultValue = false, Order = 2)]
        public object Result;

        public RpcObject()
        {
            Id = null;
            JsonRpc = "2.0";
        }

        public RpcObject(int? id)
        {
            Id = id;
            JsonRpc = "2.0";
        }
    }

    [DataContract()]
    internal class RpcNamedParamsObject
    {
        [DataMember(Name = "jsonrpc", EmitDefaultValue = false, Order = 1)]
        public String JsonRpc;
        
        [DataMember(Name = "method", EmitDefaultValue = false, Order = 2)]
        public String Method;
        
        [DataMember(Name = "params", EmitDefaultValue = false, Order = 3)]
        public NamedParameterDict<string, object> Params;

        [DataMember(Name = "id", Order = 4)]
        public int? Id;

        [DataMember(Name = "error", EmitDefaultValue = false, Order = 2)]
        public RpcError Error;
        
        [DataMember(Name = "result", EmitDefaultValue = false, Order = 2)]
        public object Result;

        public RpcNamedParamsObject()
        {
            Id = null;
            JsonRpc = "2.0";
        }

        public RpcNamedParamsObject(int? id)
        {
            Id = id;
            JsonRpc = "2.0";
        }
    }

    [DataContract()]
    internal class RpcError
    {
        /// <summary>
        /// A code of 0 equals the default and is omitted, so only non-zero codes appear in the
        /// output.
        /// </summary>
        [DataMember(Name = "code", EmitDefaultValue = false, Order = 1)]
        public int Code;

        [DataMember(Name = "message", EmitDefaultValue = false, Order = 2)]
        public String Message;
        
        [DataMember(Name = "data", EmitDefaultValue = false, Order = 3)]
        public String Data;

        public RpcError(int errorCode, String errorMessage, String data)
        {
            this.Code = errorCode;
            this.Message = errorMessage;
            this.Data = data;
        }
    }
    
    /// <summary>
    /// Implements ISerializable so that each entry is written as a member named by key.ToString(),
    /// which makes params a JSON object rather than an array. If two keys have the same string
    /// form, AddValue throws.
    /// </summary>
    [Serializable]
    internal class NamedParameterDict<K,V> : ISerializable 
    {
        private Dictionary<K, V> dict = new Dictionary<K, V>();

        public NamedParameterDict()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (K key in dict.Keys)
            {
                info.AddValue(key.ToString(), dict[key]);
            }
        }
        
        /// <summary>
        /// Throws on a duplicate key, whereas the indexer setter overwrites an existing entry.
        /// </summary>
        public void Add(K key, V value)
        {
            dict.Add(key,value);
        }
        
        public V this[K index]
        {
            get { return dict[index]; }
            set { dict[index] = value; }
        }
    }
}
