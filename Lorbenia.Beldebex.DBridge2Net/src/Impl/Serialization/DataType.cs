/*
 * Defines the one-byte type tags that open each serialized value. Deserializer reads a tag first
 * and picks its decoder by comparing the tag with these constants.
 */
namespace Lorbenia.Beldebex.DBridge2Net.Impl.Serialization
{
	class DataType
	{
		public class Simple
		{
			public static readonly byte NIL = 0x00;
			public static readonly byte BOOLEAN = 0x01;
			public static readonly byte INTEGER = 0x02;
			public static readonly byte LONG = 0x03;
			public static readonly byte DOUBLE = 0x05;
			public static readonly byte CHAR16 = 0x07;
			public static readonly byte STRING_UTF16 = 0x09;
			public static readonly byte ARRAY_BYTE = 0x0A;
		}

		/// <summary>
		/// Exception, container and message tags sit at the top of the byte range, apart from the
		/// low scalar tags.
		/// </summary>
		public class Complex
		{
			public static readonly byte EXCEPTION = 0xFF;
			public static readonly byte LIST = 0xFE;
			public static readonly byte MAP = 0xFD;
			public static readonly byte DATE_TIME = 0xFB;
			public static readonly byte ORIGIN = 0xFA;
			public static readonly byte INVOKE_METHOD_REQ = 0x80;
			public static readonly byte INVOKE_METHOD_RESP = 0x81;
		}
	}
}
