using System;
using Newtonsoft.Json;

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models
{
    /// <summary>
    /// JSON form of SignatureTypeModel: each value is written under its wire name (RsaPkcs1, RsaPss,
    /// Ecdsa) although the enum also holds other names for the same values; any name is read. As the
    /// type's own converter it comes before the StringEnumConverter of SessionCipher.
    /// </summary>
    public sealed class SignatureTypeModelConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(SignatureTypeModel);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch ((SignatureTypeModel)value)
            {
                case SignatureTypeModel.RsaPkcs1: writer.WriteValue("RsaPkcs1"); break;
                case SignatureTypeModel.RsaPss: writer.WriteValue("RsaPss"); break;
                case SignatureTypeModel.Ecdsa: writer.WriteValue("Ecdsa"); break;
                default: writer.WriteValue((int)value); break;
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.String)
                return Enum.Parse(typeof(SignatureTypeModel), (string)reader.Value);
            return (SignatureTypeModel)Convert.ToInt32(reader.Value);
        }
    }
}
