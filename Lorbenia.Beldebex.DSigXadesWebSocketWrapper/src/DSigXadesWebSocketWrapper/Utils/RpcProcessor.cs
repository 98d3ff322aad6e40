/*
 * Converts between JSON-RPC text and the RpcObject, RpcNamedParamsObject and RpcError data
 * contracts, using DataContractJsonSerializer and UTF-8. Requests are parsed into RpcObject with
 * positional params. Replies are written from RpcObject, or from RpcNamedParamsObject when params
 * must be an object keyed by name. The Order values fix the output sequence, and members marked
 * EmitDefaultValue = false are dropped when null or zero.
 */
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace Lorbenia.Beldebex.DSigXadesWebSocketWrapper.Utils
{
    /// <summary>
    /// support for JSON-RPC
    /// </summary>
    internal class RpcProcessor
    {
        /// <summary>
        /// Parse JSON-RPC string to RpcObject
        /// </summary>
        /// <param name="jsonRpcMessage">JSON-RPC string</param>
        /// <returns>RpcObject</returns>
        internal static RpcObject RpcMessageParser(string jsonRpcMessage)
        {
            var serializer = new DataContractJsonSerializer(typeof(RpcObject));
            var ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonRpcMessage));
            // The serializer does not run constructors while reading, so JsonRpc and Id hold only
            // what the message supplied; malformed JSON throws from ReadObject.
            var obj = serializer.ReadObject(ms) as RpcObject;

            return obj;
        }

        /// <summary>
        /// Generate work string(JSON-RPC string) of RpcObject
        /// </summary>
        /// <param name="rpc"></param>
        /// <returns></returns>
        internal static string RpcMsgGenerator(RpcObject rpc)
        {
            var ser = new DataContractJsonSerializer(typeof(RpcObject));

            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, rpc);

                // The serializer writes UTF-8 bytes, so they are decoded with the same encoding to
                // give the message text.
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Same as RpcMsgGenerator, except that params is written through
        /// NamedParameterDict.GetObjectData as a JSON object.
        /// </summary>
        internal static string RpcMsgNamedParamsGenerator(RpcNamedParamsObject rpc)
        {
            var ser = new DataContractJsonSerializer(typeof(RpcNamedParamsObject));

            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, rpc);
                
                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }

    /// <summary>
    /// JSON-RPC class object
    /// </summary>
    [DataContract()]
    internal class RpcObject
    {
        [DataMember(Name = "jsonrpc", EmitDefaultValue = false, Order = 1)]
        public string JsonRpc;
        [DataMember(Name = "method", EmitDefaultValue = false, Order = 2)]
        public string Method;
        [DataMember(Name = "params", EmitDefaultValue = false, Order = 3)]
        public object[] Params;
        /// <summary>
        /// Id has no EmitDefaultValue setting, so it is always written, as null when absent.
        /// </summary>
        [DataMember(Name = "id", Order = 4)]
        public int? Id;
        /// <summary>
        /// Error and result share order 2 with method, and members of equal order are sorted by
        /// name. The output therefore runs jsonrpc, error, method, result, params, id.
        /// </summary>
        [DataMember(Name = "error", EmitDefaultValue = false, Order = 2)]
        public RpcError Error;
        [DataMember(Name = "result", EmitDefaultValue = false, Order = 2)]
        public object Result;

        public RpcObject()
        {
            this.Id = null;
            // The default constructor leaves the id null; both constructors stamp protocol version
            // 2.0.
            this.JsonRpc = "2.0";
        }

        public RpcObject(int? id)
        {
            this.Id = id;
            this.JsonRpc = "2.0";
        }
    }

    [DataContract()]
    internal class RpcNamedParamsObject
    {
        [DataMember(Name = "jsonrpc", EmitDefaultValue = false, Order = 1)]
        public string JsonRpc;
        [DataMember(Name = "method", EmitDefaultValue = false, Order = 2)]
        public string Method;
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
            this.Id = null;
            this.JsonRpc = "2.0";
        }

        public RpcNamedParamsObject(int? id)
        {
            this.Id = id;
            this.JsonRpc = "2.0";
        }
    }

    [DataContract()]
    internal class RpcError
    {
        /// <summary>
        /// A code of 0 counts as the default value and is left out of the output.
        /// </summary>
        [DataMember(Name = "code", EmitDefaultValue = false, Order = 1)]
        public int Code;
        [DataMember(Name = "message", EmitDefaultValue = false, Order = 2)]
        public string Message;
        [DataMember(Name = "data", EmitDefaultValue = false, Order = 3)]
        public string Data;

        public RpcError(int errorCode, string errorMessage, string data)
        {
            Code = errorCode;
            Message = errorMessage;
            Data = data;
        }
    }
}
