/*
 * Encodes supported values into a tagged binary form and writes them to a pipe through a staging
 * buffer that is sized to the pipe's outgoing buffer. Serialize first requires a live connection.
 * It then walks the value with CheckType to reject unsupported types before staging anything.
 * Serialize0 then writes a type tag and payload for each value, recursing into lists, maps,
 * exceptions and request or response messages, which are all encoded as lists of their fields.
 * Multi-byte numbers and UTF-16 text use the host's byte order. Staged bytes are sent whenever the
 * buffer fills and once more after each complete value.
 */
using Lorbenia.Beldebex.DBridge2Net.Impl.Utils;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Globalization;
using System.IO;

namespace Lorbenia.Beldebex.DBridge2Net.Impl.Serialization
{
    class Serializer
    {
        private readonly PipeStream connection;
        private readonly byte[] buffer;
        /// <summary>
        /// Holds the count of staged bytes. Every Flush and every failed Serialize sets it back to
        /// zero, and write keeps it below buffer.Length.
        /// </summary>
        private int bufferPos;
        private readonly bool bigEndian;

        public Serializer(PipeStream connection)
        {
            this.connection = connection; 
            // The buffer matches the pipe's outgoing buffer size, so one Flush sends at most that
            // many bytes.
            this.buffer = new byte[connection.OutBufferSize];
            // The byte order follows the host; on a little-endian host the Int32 value 1 is sent
            // as 01 00 00 00.
            this.bigEndian = !BitConverter.IsLittleEndian;
        }

        /// <summary>
        /// Sends whatever is staged and, on Windows, blocks until the peer has read it; the buffer position is
        /// reset even if the write throws, so a failed send drops its partial data.
        /// </summary>
        public void Flush()
        {
            try
            {
                connection.Write(this.buffer, 0, bufferPos);
                // WaitForPipeDrain exists on Windows only (Mono throws PlatformNotSupportedException).
                if (Environment.OSVersion.Platform == PlatformID.Win32NT) connection.WaitForPipeDrain();
            }
            finally
            {
                bufferPos = 0;
            }
        }

        public void Serialize(Object o)
        {
            if (!connection.IsConnected)
            {
                throw new DBridgeException(DBridgeException.DB_CONNECTION_CLOSED);
            }

            // The depth limit of 5 checks the top value plus four nested levels, and the check
            // returns at zero. An unsupported type nested deeper is caught only by Serialize0,
            // while bytes are already being staged.
            CheckType(o, 5);

            try
            {
                Serialize0(o);
            }
            catch
            {
                // Discards the partly staged value; any bytes that a full buffer already flushed
                // stay sent.
                bufferPos = 0;
                throw;
            }
            // Sends the tail of the value, so each Serialize call ends with an empty buffer.
            Flush();
        }



        /// <summary>
        /// Follows the same type dispatch as Serialize0 without writing, so that an unsupported
        /// type raises IOException before any byte is staged. Each nesting level lowers
        /// maxRecursionDepth by one.
        /// </summary>
        protected void CheckType(Object o, int maxRecursionDepth)
        {
            if (maxRecursionDepth <= 0)
            {
                return;
            }
            else if (o == null)
            {
                //OK
            }
            else if (o is bool)
            {
                //OK
            }
            else if (o is byte)
            {
                //OK
            }
            else if (o is Int16)
            {
                //OK
            }
            else if (o is Int32)
            {
                //OK
            }
            else if (o is Int64)
            {
                //OK
            }
            else if (o is float)
            {
                //OK
            }
            else if (o is Double)
            {
                //OK
            }
            else if (o is char)
            {
                //OK
            }
            else if (o is String)
            {
                //OK
            }
            else if (o is byte[])
            {
                //OK
            }
            else if (o is Exception)
            {
                // The exception is unwrapped exactly as WriteException does, so the code and data
                // that will actually be sent are the ones checked. Exceptions of other types are
                // sent only as strings and need no check.
                Exception ex = UnwrapException((Exception)o);
                if (ex is AppException)
                {
                    CheckType(((AppException)ex).GetCode(), maxRecursionDepth - 1);
                    CheckType(((AppException)ex).GetData(), maxRecursionDepth - 1);
                }
                else if (ex is DBridgeException)
                {
                    CheckType(((DBridgeException)ex).GetCode(), maxRecursionDepth - 1);
                    CheckType(((DBridgeException)ex).GetData(), maxRecursionDepth - 1);
                }
                //OK
            }
            else if (o is Object[])
            {
                foreach (Object oo in ((Object[])o))
                {
                    CheckType(oo, maxRecursionDepth - 1);
                }
                //OK
            }
            else if (o is Dictionary<Object, Object>)
            {
                foreach (KeyValuePair<Object, Object> entry in ((Dictionary<Object, Object>)o))
                {
                    CheckType(entry.Key, maxRecursionDepth - 1);
                    CheckType(entry.Value, maxRecursionDepth - 1);
                }
            }
            else if (o is List<Object>)
            {
                foreach (Object entry in ((List<Object>)o))
                {
                    CheckType(entry, maxRecursionDepth - 1);
                }
            }
            else if (o is DateTime)
            {
                //OK
            }
            else if (o is Origin)
            {
                //OK
            }
            else if (o is InvokeMethodReq)
            {
                CheckType(((InvokeMethodReq)o).GetArgs(), maxRecursionDepth - 1);
            }
            else if (o is InvokeMethodResp)
            {
                CheckType(((InvokeMethodResp)o).GetValue(), maxRecursionDepth - 1);
            }
            else
            {
                throw new IOException("Serialization error: Unsupported type " + o.GetType().FullName);
            }
        }

        /// <summary>
        /// Writes one DataType tag byte and then the payload. Byte and Int16 widen to the INTEGER
        /// tag shared with Int32, float widens to DOUBLE, and Object[] and List&lt;Object&gt; share
        /// LIST, so these distinctions do not reach the wire.
        /// </summary>
        protected void Serialize0(Object o)
        {
            if (o == null)
            {
                write(DataType.Simple.NIL);
            }
            else if (o is bool)
            {
                write(DataType.Simple.BOOLEAN);
                WriteBoolean((bool)o);
            }
            else if (o is byte)
            {
                write(DataType.Simple.INTEGER);
                // For example, (byte)200 becomes the INTEGER tag followed by C8 00 00 00 on a
                // little-endian host.
                WriteInteger(Convert.ToInt32((byte)o));
            }
            else if (o is Int16)
            {
                write(DataType.Simple.INTEGER);
                WriteInteger(Convert.ToInt32((Int16)o));
            }
            else if (o is Int32)
            {
                write(DataType.Simple.INTEGER);
                WriteInteger((int)o);
            }
            else if (o is Int64)
            {
                write(DataType.Simple.LONG);
                WriteLong((long)o);
            }
            else if (o is float)
            {
                write(DataType.Simple.DOUBLE);
                // Widening keeps the float's exact value, so 0.1f is sent as 0.100000001490116 and
                // not as 0.1.
                WriteDouble((double)(float)o);
            }
            else if (o is Double)
            {
                write(DataType.Simple.DOUBLE);
                WriteDouble((double)o);
            }
            else if (o is char)
            {
                write(DataType.Simple.CHAR16);
                WriteChar16((char)o);
            }
            else if (o is String)
            {
                write(DataType.Simple.STRING_UTF16);
                WriteStringUtf16((string)o);
            }
            else if (o is byte[])
            {
                write(DataType.Simple.ARRAY_BYTE);
                WriteByteArray((byte[])o);
            }
            else if (o is Exception)
            {
                write(DataType.Complex.EXCEPTION);
                WriteException((Exception)o);
            }
            else if (o is Object[])
            {
                write(DataType.Complex.LIST);
                WriteList((Object[])o);
            }
            else if (o is Dictionary<Object, Object>)
            {
                write(DataType.Complex.MAP);
                WriteMap((Dictionary<Object, Object>)o);
            }
            else if (o is List<Object>)
            {
                write(DataType.Complex.LIST);
                WriteList((List<Object>)o);
            }
            else if (o is DateTime)
            {
                write(DataType.Complex.DATE_TIME);
                writeDateTime((DateTime)o);
            }
            else if (o is Origin)
            {
                write(DataType.Complex.ORIGIN);
                writeOrigin((Origin) o);
            }
            else if (o is InvokeMethodReq)
            {
                write(DataType.Complex.INVOKE_METHOD_REQ);
                WriteInvokeMethodReq((InvokeMethodReq)o);
            }
            else if (o is InvokeMethodResp)
            {
                write(DataType.Complex.INVOKE_METHOD_RESP);
                WriteInvokeMethodResp((InvokeMethodResp)o);
            }
            else
            {
                throw new IOException("D.Bridge serialization error: Unsupported type " + o.GetType().FullName);
            }
        }



        /// <summary>
        /// Stages one byte and flushes as soon as the buffer is full, so buffer space is never
        /// exceeded. The string and byte-array writers bypass this and do their own bookkeeping.
        /// </summary>
        private void write(byte b)
        {
            buffer[bufferPos++] = b;
            if (bufferPos >= buffer.Length)
            {
                Flush();
            }
        }

        /// <summary>
        /// For example, 0x01020304 is sent as 04 03 02 01 on a little-endian host and as 01 02 03
        /// 04 on a big-endian one.
        /// </summary>
        protected void WriteInt32(int x)
        {
            if (bigEndian)
            {
                write((byte)(x >> 24));
                write((byte)(x >> 16));
                write((byte)(x >> 8));
                write((byte)(x >> 0));
            }
            else
            {
                write((byte)(x >> 0));
                write((byte)(x >> 8));
                write((byte)(x >> 16));
                write((byte)(x >> 24));
            }
        }

        protected void WriteInt64(long x)
        {
            if (bigEndian)
            {
                write((byte)(x >> 56));
                write((byte)(x >> 48));
                write((byte)(x >> 40));
                write((byte)(x >> 32));
                write((byte)(x >> 24));
                write((byte)(x >> 16));
                write((byte)(x >> 8));
                write((byte)(x >> 0));
            }
            else
            {
                write((byte)(x >> 0));
                write((byte)(x >> 8));
                write((byte)(x >> 16));
                write((byte)(x >> 24));
                write((byte)(x >> 32));
                write((byte)(x >> 40));
                write((byte)(x >> 48));
                write((byte)(x >> 56));
            }
        }

        protected void WriteBoolean(bool b)
        {
            write(b ? (byte)1 : (byte)0);
        }

        protected void WriteInteger(int x)
        {
            WriteInt32(x);
        }

        protected void WriteLong(long x)
        {
            WriteInt64(x);
        }

        /// <summary>
        /// Sends the IEEE 754 bit pattern; 1.0 is 0x3FF0000000000000, which goes out as 00 00 00 00
        /// 00 00 F0 3F on a little-endian host.
        /// </summary>
        protected void WriteDouble(double d)
        {
            WriteInt64(BitConverter.DoubleToInt64Bits(d));
        }

        /// <summary>
        /// Sends one UTF-16 code unit, so a character outside the basic plane needs two chars.
        /// </summary>
        protected void WriteChar16(Char c)
        {
            if (bigEndian)
            {
                write((byte)(c >> 8));
                write((byte)(c >> 0));
            }
            else
            {
                write((byte)(c >> 0));
                write((byte)(c >> 8));
            }
        }

        protected void WriteStringUtf16(String s)
        {
            if (bigEndian)
            {
                WriteStringUtf16B(s);
            }
            else
            {
                WriteStringUtf16L(s);
            }
        }

        /// <summary>
        /// Writes the count of UTF-16 code units, not bytes, and then copies units straight into
        /// the buffer in chunks that fit. For example, with a 16-byte buffer and 4 bytes staged, 6
        /// units fit; then a flush follows, and each later round takes up to 8 units. An empty
        /// string writes only the count.
        /// </summary>
        protected void WriteStringUtf16B(String s)
        {
            int strLen = s.Length;
            WriteInt32(strLen);

            int strPos = 0;
            int strtod = (this.buffer.Length - bufferPos) / 2;
            while (strPos < strLen)
            {
                int end = Math.Min(strPos + strtod, strLen);
                for (; strPos < end; strPos++)
                {
                    char c = s[strPos];
                    buffer[bufferPos++] = (byte)(c >> 8);
                    buffer[bufferPos++] = (byte)(c >> 0);
                }
                strtod = (buffer.Length - bufferPos) / 2;
                // When fewer than two bytes of room remain, the buffer is flushed so the next unit
                // fits. With an odd number of bytes staged, the last byte of the buffer stays
                // unused.
                if (strtod == 0)
                {
                    //Flush full buffer
                    Flush();
                    strtod = (buffer.Length - bufferPos) / 2;
                }
            }
        }

        /// <summary>
        /// Same chunked copy as WriteStringUtf16B, but with the low byte of each unit first.
        /// </summary>
        protected void WriteStringUtf16L(String s)
        {
            int strLen = s.Length;
            WriteInt32(strLen);

            int strPos = 0;
            int strtod = (this.buffer.Length - bufferPos) / 2;
            while (strPos < strLen)
            {
                int end = Math.Min(strPos + strtod, strLen);
                for (; strPos < end; strPos++)
                {
                    char c = s[strPos];
                    buffer[bufferPos++] = (byte)(c >> 0);
                    buffer[bufferPos++] = (byte)(c >> 8);
                }
                strtod = (buffer.Length - bufferPos) / 2;
                if (strtod == 0)
                {
                    //Flush full buffer
                    Flush();
                    strtod = (buffer.Length - bufferPos) / 2;
                }
            }
        }

        protected void WriteByteArray(byte[] data)
        {
            WriteByteArray(data, 0, data.Length);
        }

        /// <summary>
        /// Writes the length and then the bytes. Data that fits strictly within the free room is
        /// copied in one step. Otherwise the free room is filled and flushed, whole buffer-sized
        /// chunks go straight to the pipe, and the tail is staged. For example, with an 8-byte
        /// buffer, 2 bytes staged and 20 bytes of data: 6 bytes are copied and flushed, 8 are
        /// written directly and 6 are staged.
        /// </summary>
        protected void WriteByteArray(byte[] data, int offset, int length)
        {
            if (offset < 0 || length < 0 || offset + length > data.Length)
            {
                throw new IndexOutOfRangeException();
            }
            WriteInt32(length);
            int avail = buffer.Length - bufferPos;
            // The strict comparison sends an exact fit through the flush branch, so the buffer is
            // never left completely full.
            if (length < avail)
            {
                Buffer.BlockCopy(data, offset, buffer, bufferPos, length);
                bufferPos += length;
            }
            else
            {
                Buffer.BlockCopy(data, offset, buffer, bufferPos, avail);
                bufferPos += avail;
                offset += avail;
                length -= avail;
                Flush();
                for (; length >= buffer.Length; length -= buffer.Length)
                {
                    connection.Write(data, offset, buffer.Length);
                    offset += buffer.Length;
                }
                if (length > 0)
                {
                    Buffer.BlockCopy(data, offset, buffer, bufferPos, length);
                    bufferPos += length;
                }
            }
        }

        /// <summary>
        /// Sends the exception as a list of type name, message and ToString text. AppException and
        /// DBridgeException use their fixed Type string and add code and data as a fourth and fifth
        /// element. Any other exception sends its full type name, and its extra fields are dropped.
        /// </summary>
        protected void WriteException(Exception ex)
        {
            ex = UnwrapException(ex);

            if (ex is AppException)
            {
                string type = AppException.Type;
                string message = ex.Message;
                string detail = ex.ToString();
                object data = ((AppException)ex).GetData();
                object code = ((AppException)ex).GetCode();
                Serialize0(new Object[] { type, message, detail, code, data});
            }
            else if (ex is DBridgeException)
            {
                string type = DBridgeException.Type;
                string message = ex.Message;
                string detail = ex.ToString();
                object data = ((DBridgeException)ex).GetData();
                object code = ((DBridgeException)ex).GetCode();

                Serialize0(new Object[] { type, message, detail, code, data});
            }
            else
            {
                string type = ex.GetType().FullName;
                string message = ex.Message;
                string detail = ex.ToString();
                Serialize0(new Object[] { type, message, detail });
            }
        }

        /// <summary>
        /// Repeatedly peels an AggregateException that has exactly one inner exception and a
        /// TargetInvocationException that has a non-null inner one. For example, an
        /// AggregateException wrapping a TargetInvocationException wrapping an AppException yields
        /// the AppException. An AggregateException with zero or several inner exceptions is
        /// returned as it is.
        /// </summary>
        private static Exception UnwrapException(Exception ex)
        {
            Exception thr = ex;

            while (true)
            {
                if (thr is System.AggregateException)
                {
                    AggregateException aggEx = (AggregateException)thr;
                    if (aggEx.InnerExceptions.Count == 1)
                    {
                        thr = aggEx.InnerExceptions[0];
                        continue;
                    }
                }
                else if (thr is System.Reflection.TargetInvocationException)
                {
                    Exception inner = ((System.Reflection.TargetInvocationException)thr).InnerException;
                    if (inner != null)
                    {
                        thr = inner;
                        continue;
                    }
                }
                break;
            }
            return thr;
        }

        /// <summary>
        /// The count goes through Serialize0, so it carries its own INTEGER tag; new Object[] {
        /// true } becomes LIST, INTEGER, 01 00 00 00, BOOLEAN, 01 on a little-endian host. An empty
        /// list writes only the count.
        /// </summary>
        protected void WriteList(Object[] c)
        {
            Serialize0(c.Length);
            foreach (Object item in c)
            {
                Serialize0(item);
            }
        }

        protected void WriteList(List<Object> c)
        {
            Serialize0(c.Count);
            foreach (Object item in c)
            {
                Serialize0(item);
            }
        }

        /// <summary>
        /// After the count, keys and values alternate in the dictionary's enumeration order, each
        /// with its own tag.
        /// </summary>
        protected void WriteMap(Dictionary<Object, Object> c)
        {
            Serialize0(c.Count);
            long n = 0;
            foreach (KeyValuePair<Object, Object> entry in c)
            {
                if (n++ >= Int32.MaxValue) throw new InvalidOperationException("Map contains too many entries");
                Serialize0(entry.Key);
                Serialize0(entry.Value);
            }
        }

        /// <summary>
        /// Sends the value as a tagged UTF-16 string in ISO 8601 form with up to seven fractional
        /// digits, dropping trailing zeros. K appends Z for UTC values, an offset for local values
        /// and nothing for unspecified ones.
        /// </summary>
        protected void writeDateTime(DateTime o)
        {
            Serialize0(o.ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Ignores the argument's contents: after the ORIGIN tag, a fixed string is always sent.
        /// </summary>
        private void writeOrigin(Origin o)
        {
            Serialize0("dotNet");
        }

        /// <summary>
        /// A request is sent as a four-element list: sequence number, application id, method name
        /// and the argument list.
        /// </summary>
        protected void WriteInvokeMethodReq(InvokeMethodReq req)
        {
            Serialize0(new Object[] { req.GetSeq(), req.GetAppId(), req.GetMethodName(), req.GetArgs() });
        }

        /// <summary>
        /// A response is sent as a three-element list: sequence number, exception or null, and the
        /// returned value.
        /// </summary>
        protected void WriteInvokeMethodResp(InvokeMethodResp resp)
        {
            Serialize0(new Object[] { resp.GetSeq(), resp.GetException(), resp.GetValue() });
        }
    }
}
