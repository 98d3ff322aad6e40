using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Lorbenia.Beldebex.DSigXadesStandalone.Utils
{
    /// <summary>
    /// Converts between JSON-RPC text and RpcObject with DataContractJsonSerializer, using UTF-8
    /// both ways.
    /// </summary>
    class RpcProcessor
    {
        internal static RpcObject RpcMessageParser(String jsonRpcMessage)
        {
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(RpcObject));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonRpcMessage));
            // Malformed JSON throws. The as cast yields null for any other result.
            return js.ReadObject(ms) as RpcObject;
        }

        internal static String RpcMsgGenerator(RpcObject rpc)
        {
            return write(typeof(RpcObject), rpc);
        }

        internal static String RpcMsgNamedParamsGenerator(RpcNamedParamsObject rpc)
        {
            return write(typeof(RpcNamedParamsObject), rpc);
        }

        private static String write(Type type, object rpc)
        {
            DataContractJsonSerializer js = new DataContractJsonSerializer(type);
            using (MemoryStream ms = new MemoryStream())
            {
                js.WriteObject(ms, rpc);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }

    /// <summary>
    /// One class serves both requests and replies. Written order is jsonrpc, then error, method and
    /// result (same Order, so alphabetical), then params, then id. The id is always written, as
    /// null when missing.
    /// </summary>
    [DataContract]
    class RpcObject
    {
        [DataMember(Name = "jsonrpc", EmitDefaultValue = false, Order = 1)]
        public String JsonRpc;

        [DataMember(Name = "method", EmitDefaultValue = false, Order = 2)]
        public String Method;

        [DataMember(Name = "params", EmitDefaultValue = false, Order = 3)]
        public object[] Params;

        [DataMember(Name = "id", Order = 4)]
        public int? Id;

        [DataMember(Name = "error", EmitDefaultValue = false, Order = 2)]
        public RpcError Error;

        [DataMember(Name = "result", EmitDefaultValue = false, Order = 2)]
        public object Result;

        /// <summary>
        /// DataContractJsonSerializer does not run constructors, so a parsed request holds only
        /// what its JSON contains.
        /// </summary>
        public RpcObject() {
            this.Id = null;
            JsonRpc = "2.0";
        }

        public RpcObject( int? id ) {
            this.Id = id;
            JsonRpc = "2.0";
        }
    }

    /// <summary>
    /// Written as a JSON object with one member per key; it is only sent, never read.
    /// </summary>
    [Serializable]
    class NamedParameterDict<K, V> : ISerializable
    {
        private Dictionary<K, V> dict = new Dictionary<K, V>();

        /// <summary>
        /// Each key becomes a JSON member named by key.ToString(). For example, the keys state and
        /// url give {"state":…,"url":…}.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (K key in dict.Keys)
            {
                info.AddValue(key.ToString(), dict[key]);
            }
        }

        public V this[K index]
        {
            get { return dict[index]; }
            set { dict[index] = value; }
        }
    }
}
