using System.IO;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Text;

internal static partial class StringResources
{
	/// <summary>
	/// Reads little-endian integers and byte runs. A short read in ReadInt16 or ReadInt32 throws
	/// EndOfStreamException, while ReadBytes returns fewer bytes instead.
	/// </summary>
	private sealed class BinaryStreamReader
	{
		private Stream stream;

		private byte[] buffer;

		public BinaryStreamReader(Stream stream)
		{
			this.stream = stream;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			FillBuffer(2);
			return (short)((buffer[0] & 0xFF) | (buffer[1] & 0xFF) << 8);
		}

		public int ReadInt32()
		{
			FillBuffer(4);
			return (buffer[0] & 0xFF) | (buffer[1] & 0xFF) << 8 | ((buffer[2] & 0xFF) << 16) | ((buffer[3] & 0xFF) << 24);
		}

		private void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than asked for. Zero means end of
		/// stream.
		/// </summary>
		private void FillBuffer(int count)
		{
			int filled = 0;
			int read = 0;
			if (count == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, filled, count - filled);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				filled += read;
			}
			while (filled < count);
		}

		public void Close()
		{
			// The field is cleared before closing, so a second Close does nothing.
			Stream current = stream;
			stream = null;
			if (current != null)
			{
				current.Close();
			}
			buffer = null;
		}

		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			byte[] array = new byte[count];
			int total = 0;
			do
			{
				int read = stream.Read(array, total, count);
				if (read == 0)
				{
					break;
				}
				total += read;
				count -= read;
			}
			while (count > 0);
			// At end of stream the array is trimmed to the bytes actually read.
			if (total != array.Length)
			{
				byte[] trimmed = new byte[total];
				Buffer.BlockCopy(array, 0, trimmed, 0, total);
				array = trimmed;
			}
			return array;
		}
	}

	/// <summary>
	/// Open-addressing table from int id to string with linear probing. The size is always a power
	/// of two, so key &amp; (size - 1) picks the home slot, and a null value marks an empty slot.
	/// </summary>
	internal sealed class StringCache
	{
		internal struct CacheEntry
		{
			public int key;

			public string value;
		}

		private CacheEntry[] entries;

		private int count;

		public StringCache()
		{
			entries = new CacheEntry[16];
		}

		/// <summary>
		/// Rounds up to a power of two at least twice the capacity, so 10 gives 32. If doubling
		/// overflows int, it falls back to 16.
		/// </summary>
		public StringCache(int capacity)
		{
			int size = 16;
			capacity <<= 1;
			for (; size < capacity && size > 0; size <<= 1)
			{
			}
			if (size < 0)
			{
				size = 16;
			}
			entries = new CacheEntry[size];
		}

		public int GetCount()
		{
			return count;
		}

		/// <summary>
		/// Reinserts every stored entry into a table of twice the size. If doubling overflows, the
		/// table stays as it is.
		/// </summary>
		private void Grow()
		{
			CacheEntry[] oldEntries = entries;
			int oldSize = oldEntries.Length;
			int newSize = oldSize * 2;
			if (newSize <= 0)
			{
				return;
			}
			CacheEntry[] newEntries = new CacheEntry[newSize];
			int newCount = 0;
			for (int i = 0; i < oldSize; i++)
			{
				string value = oldEntries[i].value;
				if (value == null)
				{
					continue;
				}
				int key = oldEntries[i].key;
				int slot = key & (newSize - 1);
				while (true)
				{
					if (newEntries[slot].value == null)
					{
						newEntries[slot].value = value;
						newEntries[slot].key = key;
						newCount++;
						break;
					}
					slot++;
					if (slot >= newSize)
					{
						slot = 0;
					}
				}
			}
			entries = newEntries;
			count = newCount;
		}

		/// <summary>
		/// Probing stops at a matching key or at an empty slot. Empty slots have key 0, so id 0 may
		/// stop there and return null, which is the same as a miss.
		/// </summary>
		public string Get(int key)
		{
			CacheEntry[] array = entries;
			int size = array.Length;
			int slot = key & (size - 1);
			string result = null;
			while (true)
			{
				if (array[slot].key == key)
				{
					result = array[slot].value;
					break;
				}
				if (array[slot].value == null)
				{
					break;
				}
				slot++;
				if (slot >= size)
				{
					slot = 0;
				}
			}
			return result;
		}

		/// <summary>
		/// An existing key gets its value replaced without changing count. The table doubles once
		/// count passes half the size, so probing always finds an empty slot.
		/// </summary>
		public void Set(int key, string value)
		{
			CacheEntry[] array = entries;
			int size = array.Length;
			int limit = size >> 1;
			int slot = key & (size - 1);
			while (true)
			{
				int slotKey = array[slot].key;
				bool isEmpty = array[slot].value == null;
				if (slotKey == key || isEmpty)
				{
					array[slot].value = value;
					if (isEmpty)
					{
						array[slot].key = key;
						count++;
						if (count > limit)
						{
							Grow();
						}
					}
					break;
				}
				slot++;
				if (slot >= size)
				{
					slot = 0;
				}
			}
		}
	}

	private static ResolveFlags callerFlags;

	private static int callerHash;

	private static byte[] publicKeyToken;
	private static BinaryStreamReader reader;

	private static short keyLength;

	private static int state;

	private static int streamKey;

	private static byte[] sharedKey;

	private static StringCache cache;

	/// <summary>
	/// Records whether the first caller came from the runtime, from an unknown frame, from another
	/// assembly or from this one. The result goes into callerFlags and is folded into callerHash,
	/// which later feeds the key.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static StringResources()
	{
		int seed = 392667573;
		int offset = 2124057225 - seed;
		cache = new StringCache((seed ^ 1884595301) - offset);
		int skipFrames = 1;
		StackTrace stackTrace = new StackTrace(skipFrames, false);
		skipFrames--;
		StackFrame frame = stackTrace.GetFrame(skipFrames);
		int hash = -~~-~-~-~(1732866473 - seed + offset) ^ -~-~-~~-~(seed + 1930406164 ^ offset);
		MethodBase methodBase = frame?.GetMethod();
		if (frame != null)
		{
			hash ^= -~~-(-~-~~((seed ^ -1854622056) + offset));
		}
		Type declaringType = methodBase?.DeclaringType;
		if (declaringType == typeof(RuntimeMethodHandle))
		{
			callerFlags |= ResolveFlags.RuntimeCaller;
			hash ^= (2124058024 - seed ^ offset) + skipFrames;
		}
		else if (declaringType == null)
		{
			hash ^= ~-(-~-~~-(-~~(-2124094271 + seed + offset)));
			callerFlags |= ResolveFlags.UnknownCaller;
		}
		else if (declaringType.Assembly != typeof(StringResources).Assembly)
		{
			callerFlags |= ResolveFlags.ExternalCaller;
			hash ^= (seed ^ -2059732472) - offset;
		}
		else
		{
			callerFlags |= ResolveFlags.InternalCaller;
			hash ^= ~-(-~~-~-~(-1338746118 - seed + offset)) - skipFrames;
		}
		callerHash += hash;
	}

	/// <summary>
	/// Fills exactly target.Length bytes. A flag byte comes before each group of eight items, read
	/// low bit first. A set bit marks a two-byte back-reference whose length is (first byte
	/// &gt;&gt; 2) + 3, from 3 to 66, and whose distance is its low 10 bits, up to 1023.
	/// </summary>
	private static void Decompress(byte[] source, int offset, byte[] target)
	{
		int i = 0;
		int flags = 0;
		int mask = 128;
		int length = target.Length;
		while (i < length)
		{
			if ((mask <<= 1) == 256)
			{
				mask = 1;
				flags = source[offset++];
			}
			if ((flags & mask) != 0)
			{
				int count = (source[offset] >> 2) + 3;
				int distance = ((source[offset] << 8) | source[offset + 1]) & 0x3FF;
				offset += 2;
				int from = i - distance;
				// A reference reaching before the start stops decoding, leaving the rest of target
				// zero.
				if (from < 0)
				{
					break;
				}
				// Copies byte by byte, so a run longer than its distance repeats output it has
				// just written.
				while (--count >= 0 && i < length)
				{
					target[i++] = target[from++];
				}
			}
			else
			{
				target[i++] = source[offset++];
			}
		}
	}

	/// <summary>
	/// Returns cached text when present. Otherwise it reads the entry from an embedded resource,
	/// which is opened on first use. Everything runs under the cache lock because the reader
	/// position and the static state are shared.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string ResolveString(int id)
	{
		int seed = -1640437307;
		int salt = 85839418 - seed;
		lock (cache)
		{
			int header;
			byte[] entryKey;
			while (true)
			{
				int key;
				string cached = cache.Get(id);
				if (cached != null)
				{
					return cached;
				}
				if (reader == null)
				{
					Assembly executingAssembly = Assembly.GetExecutingAssembly();
					state |= -926642894 + seed - salt;
					StringBuilder nameBuilder = new StringBuilder();
					int nameChars = seed ^ -656986695 ^ salt;
					nameBuilder.Append((char)nameChars).Append((char)(nameChars >> 16));
					nameChars = seed + -390849862 - salt;
					nameBuilder.Append((char)(nameChars >> 16)).Append((char)nameChars);
					nameChars = seed ^ -656724553 ^ salt;
					nameBuilder.Append((char)(nameChars >> 16)).Append((char)nameChars);
					nameChars = seed + -390980938 - salt;
					nameBuilder.Append((char)nameChars).Append((char)(nameChars >> 16));
					nameChars = seed ^ -656724551 ^ salt;
					nameBuilder.Append((char)nameChars).Append((char)(nameChars >> 16));
					nameChars = 1465394522 - seed + salt;
					nameBuilder.Append((char)nameChars).Append((char)(nameChars >> 16));
					Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(nameBuilder.ToString());
					int skipFrames = 1;
					StackTrace stackTrace = new StackTrace(skipFrames, false);
					state ^= -928246930 + seed ^ salt | skipFrames;
					skipFrames--;
					StackFrame frame = stackTrace.GetFrame(skipFrames);
					MethodBase methodBase = frame?.GetMethod();
					state ^= skipFrames + ((seed ^ 119797198) + salt);
					Type declaringType = methodBase?.DeclaringType;
					if (frame == null)
					{
						state ^= seed + -928033949 - salt;
					}
					bool untraced = declaringType == typeof(RuntimeMethodHandle);
					state ^= 85839514 - seed ^ salt;
					if (!untraced)
					{
						untraced = declaringType == null;
						if (untraced)
						{
							state ^= seed + -928033981 - salt;
						}
					}
					if (untraced == (stackTrace != null))
					{
						state = 32 ^ state;
					}
					state ^= 928259766 - seed + salt | 1 + skipFrames;
					reader = new BinaryStreamReader(manifestResourceStream);
					// A nonzero value is the length of one key used for every entry. Zero means a
					// key length follows, where -1 tells each entry to store its own length.
					short sharedKeyLength = (short)(reader.ReadInt16() ^ (short)(-~-~~-(-~~((seed ^ -119763600) - salt))));
					if (sharedKeyLength == 0)
					{
						keyLength = (short)(reader.ReadInt16() ^ (short)(-~-~-~~-~(-85838755 + seed + salt)));
					}
					else
					{
						sharedKey = reader.ReadBytes(sharedKeyLength);
					}
					AssemblyName assemblyName;
					try
					{
						assemblyName = executingAssembly.GetName();
					}
					catch
					{
						assemblyName = new AssemblyName(executingAssembly.FullName);
					}
					publicKeyToken = assemblyName.GetPublicKeyToken();
					// An empty public key token is treated the same as none.
					if (publicKeyToken != null && publicKeyToken.Length == 0)
					{
						publicKeyToken = null;
					}
					// callerHash is consumed and zeroed here, so it affects only the key derived
					// on this opening.
					key = callerHash;
					callerHash = 0;
					key ^= seed ^ -1255920246 ^ salt;
					long probe = EnvironmentProbe.fsq();
					key ^= (int)probe;
					key ^= 1757784747 - seed + salt;
					key ^= (seed ^ -313994012) - salt;
					int mixed = key;
					int step = 928253381 - seed + salt;
					IteratorStates.IntIteratorStateOne sequence = new IteratorStates.IntIteratorStateOne((seed ^ -119796298) - salt);
					sequence.itemTwo = mixed;
					SequenceIterator<int> iterator = ((ISequence<int>)sequence).__n9c6566ef3457cc883d7b4ce2();
					try
					{
						while (((IIterator)iterator).__nfedd8bc6c2de5f4b6da2b6cd())
						{
							int current = iterator.__nfedd8bc6c2de5f4b6da2b6cd();
							mixed ^= current - step;
							step -= 3 + mixed >> 8;
						}
					}
					finally
					{
						iterator?.__n7d58a7d673513cf4e2487ba8();
					}
					int remainder = (seed + -85834125 + salt) * mixed % ((-155919449 ^ seed) - salt);
					key ^= -~-~~-~-~-~((1040796012 ^ seed) - salt);
					int adjustment = (2035119289 - seed ^ salt) + remainder ^ seed + -1699263068 + salt;
					key = adjustment + key;
					// Kept so later calls reuse the key without reading the header again.
					streamKey = key;
					state = state & seed + 182595896 + salt ^ (85846198 - seed ^ salt);
					if ((callerFlags & ResolveFlags.InternalCaller) == 0)
					{
						state = 85801364 - seed ^ salt;
					}
				}
				else
				{
					key = streamKey;
				}
				// In this state a fixed three-character string is returned and nothing is cached.
				if (state == seed + -928209302 - salt)
				{
					char[] fallback = new char[3];
					fallback[0] = (char)((seed ^ 119796262) + salt);
					fallback[1] = '0';
					fallback[2] = (char)(85839506 - seed - salt);
					return new string(fallback);
				}
				int position = id ^ (-452663762 ^ seed) + salt ^ key;
				position ^= -1284742051 + seed ^ salt;
				// Each entry's offset is derived from id and key, so the resource stream must
				// support seeking.
				reader.GetStream().Position = position;
				if (sharedKey != null)
				{
					entryKey = sharedKey;
				}
				else
				{
					short entryKeyLength = ((keyLength != -1) ? keyLength : ((short)(reader.ReadInt16() ^ 928282519 - seed + salt ^ position)));
					if (entryKeyLength == 0)
					{
						entryKey = null;
					}
					else
					{
						entryKey = reader.ReadBytes(entryKeyLength);
						for (int l = 0; l != entryKey.Length; l++)
						{
							// Byte l of an entry key is XORed with byte (l mod 4) of streamKey,
							// low byte first.
							entryKey[l] ^= (byte)(streamKey >> ((l & 3) << 3));
						}
					}
				}
				header = reader.ReadInt32() ^ position ^ -~~-(-~-~-~~(-1980301392 + seed - salt)) ^ key;
				// Any other value is the entry's real header. The marker value means a redirect:
				// the next four bytes give a new id and the loop starts again with a cache check.
				// The text is then cached under the new id, so the original id misses on every
				// call.
				if (header != (seed ^ 119796300) + salt)
				{
					break;
				}
				byte[] redirect = reader.ReadBytes(4);
				id = 1137887548 - seed - salt ^ key;
				id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
			}
			// Header bits select one-byte characters, compression and skipping the cache. The
			// masked remainder is the stored byte length.
			bool narrow = (header & 2061644230 + seed + salt) != 0;
			bool compressed = (header & (-451031494 - seed ^ salt)) != 0;
			bool uncached = (header & 145488560 + seed - salt) != 0;
			header &= (925102671 ^ seed) + salt;
			byte[] data = BufferTransform.fsa(entryKey, reader.ReadBytes(header));
			if ((publicKeyToken != null) != (state != (87381688 - seed ^ salt)))
			{
				for (int k = 0; k < header; k++)
				{
					// Token bytes are rotated left by 3 bits and applied cyclically over 8
					// positions, which is the length of a public key token.
					byte b = publicKeyToken[k & 7];
					b = (byte)((b << 3) | (b >> 5));
					data[k] = (byte)(data[k] ^ b);
				}
			}
			int check = state - 12;
			int textLength;
			byte[] textBytes;
			if (!compressed)
			{
				textLength = header;
				textBytes = data;
			}
			else
			{
				// Compressed data starts with the unpacked length, its bytes taken from low to
				// high in the order 2, 3, 0, 1. Decompression begins right after them.
				textLength = data[2] | (data[0] << 16) | (data[3] << 8) | (data[1] << 24);
				textBytes = new byte[textLength];
				Decompress(data, 4, textBytes);
			}
			string text;
			if (narrow && check == (118181312 ^ seed) + salt)
			{
				char[] array = new char[textLength];
				for (int j = 0; j < textLength; j = 1 + j)
				{
					// Each byte becomes the char with the same code. Otherwise the bytes are read
					// as UTF-16 little-endian.
					array[j] = (char)textBytes[j];
				}
				text = new string(array);
			}
			else
			{
				text = Encoding.Unicode.GetString(textBytes, 0, textBytes.Length);
			}
			check += seed + -928253137 - salt + (check & 3) << 5;
			// When the check value does not match, the text is replaced by a number formatted with
			// a one-character format string.
			if (check != 929865194 - seed + salt)
			{
				int number = id + header ^ (-927873976 + seed ^ salt) ^ check & (119785821 ^ seed) + salt;
				StringBuilder format = new StringBuilder();
				int formatChar = 85839506 - seed - salt;
				format.Append((char)(byte)formatChar);
				text = number.ToString(format.ToString());
			}
			if (!uncached)
			{
				// Cached text is interned. Uncached entries are read again on every call.
				text = string.Intern(text);
				cache.Set(id, text);
				if (cache.GetCount() == (-119795380 ^ seed ^ salt))
				{
					// Once the cache holds a set number of entries, the resource and key material
					// are released. A later miss takes the opening path again because reader is
					// null.
					reader.Close();
					reader = null;
					publicKeyToken = null;
					sharedKey = null;
				}
			}
			return text;
		}
	}
}
