/*
 * Reads tagged values from a pipe and rebuilds them as .NET objects, including the bridge's
 * request and response messages. Read pulls bytes through a private buffer sized to the pipe's
 * input buffer and refills it when it is used up. Deserialize reads one tag byte and dispatches to
 * a reader; lists, maps, exceptions and messages recurse into Deserialize for their parts.
 * Multi-byte values follow bigEndian, which matches the host's byte order. InvokeMethodReq and
 * InvokeMethodResp are immutable holders for the two message kinds.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Serialization
{
  	public class Deserializer
	{
		/// <summary>
		/// bufferPos is the next unread index and bufferCount the number of valid bytes, so
		/// bufferPos == bufferCount means the buffer is used up. The string and byte-array readers
		/// also move these fields directly.
		/// </summary>
		private readonly System.IO.Pipes.PipeStream connection;	
		private readonly byte[] buffer;
		private int bufferPos;
		private int bufferCount;

		private readonly bool bigEndian;

		public Deserializer(System.IO.Pipes.PipeStream connection)
		{
			this.connection = connection;
			this.buffer = new byte[connection.InBufferSize];
			this.bufferPos = 0;
			this.bufferCount = 0;

			// Big-endian decoding is chosen only on big-endian hosts.
			bigEndian = BitConverter.IsLittleEndian ? false : true;
		}

		/// <summary>
		/// Refills the whole buffer when it is used up. On Windows, a zero-byte read is retried
		/// while the pipe still reports connected; elsewhere it is treated as closed.
		/// </summary>
		protected byte Read()
		{
			if (bufferPos >= bufferCount)
			{
				do
				{
					if (!this.connection.IsConnected)
					{
						throw new IOException("Connection closed.");
					}
					bufferCount = this.connection.Read(buffer, 0, buffer.Length);
					// Outside Windows (Mono) a closed peer gives 0 bytes while IsConnected stays true.
					if (bufferCount == 0 && Environment.OSVersion.Platform != PlatformID.Win32NT) throw new IOException("Connection closed.");
				} while (bufferCount == 0);
				bufferPos = 0;
			}
			return buffer[bufferPos++];
		}

		/// <summary>
		/// Each value is one tag byte followed by its payload. An unknown tag throws IOException
		/// after that byte has been consumed.
		/// </summary>
		public object Deserialize()
		{
			byte type = Read();
			if(DataType.Simple.NIL == type)
			{
				return null;
			}
			if(DataType.Simple.BOOLEAN == type)
			{
				return ReadBoolean();
			}
			if(DataType.Simple.INTEGER == type)
			{
				return ReadInteger();
			}
			if (DataType.Simple.LONG == type)
			{
				return ReadLong();
			}
			if (DataType.Simple.DOUBLE == type)
			{
				return ReadDouble();
			}
			if(DataType.Simple.CHAR16 == type)
			{
				return ReadChar16();
			}
			if(DataType.Simple.STRING_UTF16 == type)
			{
				return ReadStringUtf16();
			}
			if(DataType.Simple.ARRAY_BYTE == type)
			{
				return ReadByteArray();
			}
			if(DataType.Complex.EXCEPTION == type)
			{
				return ReadException();
			}
			if(DataType.Complex.LIST == type)
			{
				return ReadList();
			}
			if(DataType.Complex.MAP == type)
			{
				return ReadMap();
			}
			if(DataType.Complex.DATE_TIME == type)
			{
				return readDateTime();
			}
			if(DataType.Complex.ORIGIN == type)
			{
				return readOrigin();
			}
			if(DataType.Complex.INVOKE_METHOD_REQ == type)
			{
				return ReadInvokeMethodReq();
			}
			if(DataType.Complex.INVOKE_METHOD_RESP == type)
			{
				return ReadInvokeMethodResp();
			}			
			throw new IOException("Deserialization error: Unsupported datatype code: " + type);
		}

		protected bool ReadBoolean()
		{
			// Only 0 and 1 are accepted; any other byte throws.
			switch (Read())
			{
				case 0:
					return false;
				case 1:
					return true;
				default:
					throw new IOException("Invalid boolean value");
			}
		}

		protected char ReadChar16()
		{
			if (bigEndian)
			{
				// C# evaluates operands left to right, so here the first byte read is the high
				// one. Bytes 0x00 0x41 give 'A', while the other branch reads 0x41 0x00 as 'A'.
				return (char)(((this.Read() & 0xff) << 8) | ((this.Read() & 0xff)));
			}
			else
			{
				return (char)((this.Read() & 0xff) | ((this.Read() & 0xff) << 8));
			}
		}

		/// <summary>
		/// Example, little-endian: bytes 01 00 00 00 give 1, and FF FF FF FF give -1 because the
		/// last byte lands in the sign bits.
		/// </summary>
		protected int ReadInt32()
		{
			if (bigEndian)
			{
				return (((this.Read() << 24) |
					 ((this.Read() & 0xff) << 16) |
					 ((this.Read() & 0xff) << 8) |
					 ((this.Read() & 0xff))));
			}
			else
			{
				return ((this.Read() & 0xff) |
					 ((this.Read() & 0xff) << 8) |
					 ((this.Read() & 0xff) << 16) |
					 ((this.Read() << 24)));
			}

		}

		/// <summary>
		/// Low bytes are cast to uint and high bytes to Int64 so each shift happens in a type wide
		/// enough for it. On int, a shift count of 32 or more is taken modulo 32. Little-endian
		/// example: 00 01 00 00 00 00 00 00 gives 256.
		/// </summary>
		protected Int64 ReadInt64()
		{
			if (bigEndian)
			{
				return (((Int64)(this.Read() & 0xff) << 56) |
					 ((Int64)(this.Read() & 0xff) << 48) |
					 ((Int64)(this.Read() & 0xff) << 40) |
					 ((Int64)(this.Read() & 0xff) << 32) |
					 ((Int64)(this.Read() & 0xff) << 24) |
					 ((uint)(this.Read() & 0xff) << 16) |
					 ((uint)(this.Read() & 0xff) << 8) |
					 ((uint)(this.Read() & 0xff)));
			}
			else
			{
				return (((uint)(this.Read() & 0xff)) |
				  ((uint)(this.Read() & 0xff) << 8) |
				  ((uint)(this.Read() & 0xff) << 16) |
				  ((uint)(this.Read() & 0xff) << 24) |
				  ((Int64)(this.Read() & 0xff) << 32) |
				  ((Int64)(this.Read() & 0xff) << 40) |
				  ((Int64)(this.Read() & 0xff) << 48) |
				  ((Int64)(this.Read() & 0xff) << 56));
			}
		}

		protected int ReadInteger()
		{
		    return ReadInt32();
		}

		protected Int64 ReadLong()
		{
			return ReadInt64();
		}

		protected double ReadDouble()
		{
			// The eight bytes are taken as the IEEE 754 bit pattern of the double.
			return BitConverter.Int64BitsToDouble(ReadInt64());
		}

		protected String ReadStringUtf16()
		{
			if (bigEndian)
			{
				return readUtf16B();
			}
			else
			{
				return readUtf16L();
			}
		}

		private String readUtf16B()
		{
			// The length counts UTF-16 code units, not bytes, and a negative length is rejected.
			int size = ReadInt32();
			if (size < 0)
			{
				throw new IOException("Streaming is not implemented yet.");
			}
			StringBuilder chars = new StringBuilder();

			// Copies characters straight from the buffer in runs and refills the buffer when it is
			// empty. When exactly one byte is left, the character straddles the refill and is read
			// through Read, which fetches the next block.
			int j = 0;
			while (j < size)
			{
				int remain = bufferCount - bufferPos;
				if (remain == 0)
				{
					bufferCount = connection.Read(buffer, 0, buffer.Length);
					bufferPos = 0;
				}
				else if (remain == 1)
				{
					chars.Append((char)(((this.Read() & 0xff)) |
					  ((this.Read() & 0xff) << 8)));
					j++;
				}
				else
				{
					// Only remain / 2 whole characters fit in what is buffered. Example: 7 bytes
					// left, j = 0 and size = 10 give end = 3, leaving one byte for the straddling
					// case.
					int end = Math.Min(j + remain / 2, size);
					while (j < end)
					{
						chars.Append((char)(((uint)((buffer[bufferPos++] & 0xff)) << 8) |
										  ((uint)(buffer[bufferPos++] & 0xff))));
						j++;
					}
				}
			}
			return chars.ToString();
		}

		private String readUtf16L()
		{
			int size = ReadInt32();
			if (size < 0)
			{
				throw new IOException("Streaming is not implemented yet.");
			}
			StringBuilder chars = new StringBuilder();

			// Same scheme as readUtf16B, with the low byte of each pair first.
			int j = 0;
			while (j < size)
			{				
				int remain = bufferCount - bufferPos; 
				if (remain == 0)
				{
					bufferCount = connection.Read(buffer, 0, buffer.Length);
					bufferPos = 0;
				}
				else if (remain == 1)
				{
					chars.Append((char)(((this.Read() & 0xff)) |
					  ((this.Read() & 0xff) << 8)));
					j++;
				}
				else
				{
					int end = Math.Min(j + remain / 2, size);
					while (j < end)
					{
						chars.Append((char)(((uint)(buffer[bufferPos++] & 0xff)) |
										  ((uint)((buffer[bufferPos++] & 0xff)) << 8)));
						j++;
					}
				}
			}
			return chars.ToString();
		}

  		protected byte[] ReadByteArray()
		{
			int size = ReadInt32();
			if (size < 0)
			{
				throw new IOException("Streaming is not implemented yet.");
			}
			MemoryStream arr = new MemoryStream();

			// Each pass copies the smaller of what is buffered and what is still needed. Example:
			// size 10 with 4 bytes buffered copies 4; the next pass refills and copies nothing,
			// and the pass after that copies the remaining 6.
			int j = 0;
			while (j < size)
			{
				int remain = bufferCount - bufferPos; 
				if (remain == 0)
				{
					bufferCount = connection.Read(buffer, 0, buffer.Length);
					bufferPos = 0;
				}
				int move = Math.Min(remain, size - j);
				arr.Write(buffer, bufferPos, move); 
				bufferPos += move;
				j += move;
			}
			return arr.ToArray();
		}

		/// <summary>
		/// The exception arrives as a list: index 0 is a type name, 1 the message, 2 a remote stack
		/// trace, and 3 and 4 are further values passed to the constructors. AppException and
		/// DBridgeException are recognized by their Type marker. Any other name becomes a
		/// GenericException built from the name and message only.
		/// </summary>
		protected Exception ReadException()
		{
			List<object> fields = (List<object>)Deserialize();
			if(AppException.Type.Equals(fields[0]))
			{  
				AppException ex = new AppException(fields[3], (string)fields[1], fields[4]);
				ex.InitRemoteStackTrace((string)fields[2]);				
				return ex;
			}
			else if(DBridgeException.Type.Equals(fields[0]))
			{
				DBridgeException ex = new DBridgeException((string)fields[3], (string)fields[1], fields[4]);
				ex.InitRemoteStackTrace((string)fields[2]);				
				return ex;
			}
			else
			{
				GenericException ex = new GenericException((string)fields[0], (string)fields[1]);
				ex.InitRemoteStackTrace((string)fields[2]);				
				return ex;
			}
		}
		
  		protected List<object> ReadList()
		{
			// The count is itself a tagged value and must decode to an int, otherwise the cast
			// throws.
			int size = (int)Deserialize();
			if (size < 0)
			{
				throw new IOException("Invalid list length");
			}
			List<object> list = new List<object>();
			for(int i = 0; i < size; i++)
			{
				list.Add(this.Deserialize());
			}
			return list;
		}

		protected Dictionary<object, object> ReadMap()
		{
			int size = (int)Deserialize();
			if (size < 0)
			{
				throw new IOException("Invalid map length");
			}
			Dictionary<object, object> d = new Dictionary<object, object>();
			for(int i = 0; i < size; i++)
			{
				// Each key is read before its value, and a duplicate key makes Dictionary.Add
				// throw ArgumentException.
				object key = Deserialize();
				object value = Deserialize();
				d.Add(key, value);
			}
			return d;
		}

		private DateTime readDateTime()
		{			
			// The value is a date-time string with up to seven fraction digits and an optional
			// zone. The invariant culture keeps local settings from affecting the parse.
			return DateTime.ParseExact((string)Deserialize(), "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK", 
				System.Globalization.CultureInfo.InvariantCulture);
		}

		private object readOrigin()
		{
			return new Origin((string)Deserialize());
		}

		protected InvokeMethodReq ReadInvokeMethodReq()
		{
			// A request is a list of sequence number, application id, method name and argument
			// list, in that order.
			List<object> fields = (List<object>)Deserialize();			

			return new InvokeMethodReq((int)fields[0], (string)fields[1], (string)fields[2], (List<object>)fields[3]);
		}

		protected InvokeMethodResp ReadInvokeMethodResp()
		{
			// A response is a list of sequence number, exception or null, and result value.
			List<object> fields = (List<object>)Deserialize();
			
			return new InvokeMethodResp((int)fields[0], (Exception)fields[1], fields[2]);
		}
	}




  	/// <summary>
  	/// seq 0 marks a notification that gets no response.
  	/// </summary>
  	public class InvokeMethodReq
	{
		private readonly int seq;
		private readonly string appId;
		private readonly string methodName;
		private readonly List<Object> args;

		public InvokeMethodReq(int seq, string appId, string methodName, List<object> args)
		{
			this.seq = seq;
			this.appId = appId;
			this.methodName = methodName;
			this.args = args;
		}

		public override string ToString()
		{
			return "InvokeMethodReq [seq=" + seq + ", appId=" + appId + ", methodName=" + methodName + ", args=" + (args == null ? "" : args.ToString()) + "]";
		}

		public int GetSeq()
		{
			return seq;
		}
		public string GetAppId()
		{
			return appId;
		}
		public string GetMethodName()
		{
			return methodName;
		}
		public List<object> GetArgs()
		{
			return args;
		}
	}

	/// <summary>
	/// Carries an exception or a value; AbstractDBridge checks the exception first.
	/// </summary>
	public class InvokeMethodResp
	{
		private readonly int seq;
		private readonly Exception exception;
		private readonly object value;

		public InvokeMethodResp(int seq, Exception exception, object value)
		{
			this.seq = seq;
			this.exception = exception;
			this.value = value;
		}

		public int GetSeq()
		{
			return seq;
		}
		public Exception GetException()
		{
			return exception;
		}
		public object GetValue()
		{
			return value;
		}
	}
}
