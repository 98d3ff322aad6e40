using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Texts are stored in a manifest resource of this assembly, decoded on demand and cached by id.
/// All shared fields are read and written under the cache lock in LookupString.
/// </summary>
internal static class EmbeddedStringTable
{
    private static short sharedKeyLength;
    private static StringInternTable cache;
    private static CallerKind callerFlags;
    private static ResourceReader reader;
    private static int state;
    private static byte[] publicKeyToken;
    private static int seed;
    private static byte[] sharedKey;
    private static int streamKey;

    [Flags]
    private enum CallerKind
    {
        None = 0,
        Unknown = 1,
        ForeignAssembly = 2,
        RuntimeHandle = 4,
        OwnAssembly = 16
    }

    /// <summary>
    /// Records in callerFlags what kind of method set off type initialization, and folds a value
    /// into seed. Only the first LookupString call that opens the resource consumes seed.
    /// NoInlining keeps this method as its own stack frame, so the frame count stays valid.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static EmbeddedStringTable()
    {
        int baseKey = -601914601;
        int offsetKey = -416469669 - baseKey;
        cache = new StringInternTable(787365658 + baseKey - offsetKey);
        int skip = 1;
        StackTrace stackTrace = new StackTrace(skip, false);
        skip--;
        // The trace already skips this method, so frame 0 is its immediate caller.
        StackFrame stackFrame = stackTrace.GetFrame(skip);
        int mix = ~-~-(-~~-(-~~((baseKey ^ -1733675991) + offsetKey))) ^ ~-(-~~-~-~(-730673292 - baseKey - offsetKey));
        MethodBase methodBase = stackFrame == null ? null : stackFrame.GetMethod();
        if (stackFrame != null)
        {
            mix ^= -~~-(-~-~~(170665774 + baseKey ^ offsetKey));
        }

        Type declaringType = methodBase == null ? null : methodBase.DeclaringType;
        if (declaringType == typeof(RuntimeMethodHandle))
        {
            callerFlags = CallerKind.RuntimeHandle | callerFlags;
            mix ^= -416468862 - baseKey - offsetKey + skip;
        }
        else if (declaringType == null)
        {
            mix ^= ~-~-(-~~-~(686638612 ^ baseKey ^ offsetKey));
            callerFlags |= CallerKind.Unknown;
        }
        else if (declaringType.Assembly != typeof(EmbeddedStringTable).Assembly)
        {
            mix ^= -63157316 - baseKey + offsetKey;
            callerFlags |= CallerKind.ForeignAssembly;
        }
        else
        {
            mix ^= ~-(-~~-(-~~-~(686656329 ^ baseKey ^ offsetKey))) - skip;
            callerFlags |= CallerKind.OwnAssembly;
        }

        seed += mix;
    }

    /// <summary>
    /// Back-reference decoder. Each flag byte governs the next eight items, lowest bit first; mask
    /// starts at 128 so that the first shift loads a flag byte. A set bit marks a two-byte
    /// reference. Its count is the top 6 bits plus 3, giving 3–66, and its distance is the low 10
    /// bits, giving 0–1023. Example: bytes 0x14 0x05 give count 8 and distance 5.
    /// </summary>
    private static void Decompress(byte[] source, int offset, byte[] target)
    {
        int written = 0;
        int flags = 0;
        int mask = 128;
        int length = target.Length;
        while (written < length)
        {
            mask <<= 1;
            if (mask == 256)
            {
                mask = 1;
                flags = source[offset++];
            }

            if ((flags & mask) != 0)
            {
                int count = (source[offset] >> 2) + 3;
                int distance = ((source[offset] << 8) | source[offset + 1]) & 1023;
                offset += 2;
                int from = written - distance;
                // A reference before the start of the output ends decoding, and the rest of target
                // stays zero.
                if (from < 0)
                {
                    break;
                }

                // Copies one byte at a time, so a distance shorter than the count repeats the last
                // bytes.
                for (; --count >= 0 && written < length; from++)
                {
                    target[written++] = target[from];
                }
            }
            else
            {
                target[written++] = source[offset++];
            }
        }
    }

    /// <summary>
    /// Each pass either returns a cached text, follows a redirect entry to a new id, or leaves the
    /// loop with a real entry. Everything runs under the lock because the stream position and key
    /// fields are shared.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static string LookupString(int id)
    {
        int baseKey = 347063943;
        int mixKey = 1748663482 ^ baseKey;
        lock (cache)
        {
            int header;
            byte[] entryKey;
            while (true)
            {
                string cached = cache.Find(id);
                if (cached != null)
                {
                    return cached;
                }

                int key;
                // The first lookup opens the resource and derives streamKey. Later lookups reuse
                // streamKey.
                if (reader == null)
                {
                    Assembly executingAssembly = Assembly.GetExecutingAssembly();
                    state |= -1856105658 - baseKey - mixKey;
                    StringBuilder nameBuilder = new StringBuilder();
                    int nameChunk = (baseKey ^ -1210145972) + mixKey;
                    nameBuilder.Append((char) nameChunk).Append((char) (nameChunk >> 16));
                    nameChunk = -1320247092 - baseKey - mixKey;
                    nameBuilder.Append((char) (nameChunk >> 16)).Append((char) nameChunk);
                    nameChunk = baseKey + -1900372156 + mixKey;
                    nameBuilder.Append((char) nameChunk).Append((char) (nameChunk >> 16));
                    nameChunk = (-2009588537 ^ baseKey) - mixKey;
                    nameBuilder.Append((char) nameChunk).Append((char) (nameChunk >> 16));
                    nameChunk = -1899782333 + baseKey + mixKey;
                    nameBuilder.Append((char) (nameChunk >> 16)).Append((char) nameChunk);
                    nameChunk = (baseKey ^ 1748638905) - mixKey;
                    nameBuilder.Append((char) nameChunk);
                    // If the resource is missing, the stream is null and the first read below
                    // fails.
                    Stream resourceStream = executingAssembly.GetManifestResourceStream(nameBuilder.ToString());
                    int skip = 1;
                    StackTrace stackTrace = new StackTrace(skip, false);
                    state ^= -1743116912 - baseKey + mixKey | skip;
                    skip--;
                    StackFrame stackFrame = stackTrace.GetFrame(skip);
                    MethodBase methodBase = stackFrame == null ? null : stackFrame.GetMethod();
                    state ^= skip + (baseKey + 1743123510 ^ mixKey);
                    Type declaringType = methodBase == null ? null : methodBase.DeclaringType;
                    if (stackFrame == null)
                    {
                        state ^= (-1748870927 ^ baseKey) + mixKey;
                    }

                    bool suspicious = declaringType == typeof(RuntimeMethodHandle);
                    state ^= -1857715868 - baseKey - mixKey;
                    if (!suspicious)
                    {
                        suspicious = declaringType == null;
                        if (suspicious)
                        {
                            state ^= 1748575273 ^ baseKey ^ mixKey;
                        }
                    }

                    if (suspicious == !(stackTrace == null))
                    {
                        state ^= 32;
                    }

                    state ^= -1743116880 - baseKey + mixKey | 1 + skip;
                    reader = new ResourceReader(resourceStream);
                    // A nonzero first value is the length of one key shared by every entry. Zero
                    // means the next value is the key length for all entries, and -1 means each
                    // entry stores its own length.
                    short firstLength = (short) (reader.ReadInt16() ^ (short) (-~~-(-~~-(-~~(1743092314 + baseKey - mixKey)))));
                    if (firstLength == 0)
                    {
                        sharedKeyLength = (short) (reader.ReadInt16() ^ (short) (-~-~~-(-~~-~(-1743113946 - baseKey ^ mixKey))));
                    }
                    else
                    {
                        sharedKey = reader.ReadBytes(firstLength);
                    }

                    AssemblyName name;
                    try
                    {
                        name = executingAssembly.GetName();
                    }
                    catch
                    {
                        name = new AssemblyName(executingAssembly.FullName);
                    }

                    // An empty token is treated like no token, so the XOR pass later depends only
                    // on whether the assembly has one.
                    publicKeyToken = name.GetPublicKeyToken();
                    if (publicKeyToken != null && publicKeyToken.Length == 0)
                    {
                        publicKeyToken = null;
                    }

                    key = seed;
                    key ^= (baseKey ^ -1283124183) + mixKey;
                    // seed is cleared once used, so it enters the key only once.
                    seed = 0;
                    // The key depends on this token, so a different assembly identity or type
                    // layout moves every entry and garbles the text.
                    long integrityToken = IntegrityChecker.ComputeIntegrityToken();
                    key ^= (int) (uint) integrityToken;
                    key ^= -1599117750 + baseKey - mixKey;
                    key ^= 924371533 - baseKey ^ mixKey;
                    int step = 1857716145 + baseKey + mixKey;
                    int accumulator = key;
                    b.cwf sequence = new b.cwf(-1857716030 - baseKey - mixKey);
                    sequence.wmw = key;
                    g<int> enumerator = ((d<int>) sequence).cwy();
                    try
                    {
                        while (((e) enumerator).cwz())
                        {
                            int item = enumerator.cwz();
                            accumulator ^= item - step;
                            step -= 3 + accumulator >> 8;
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            enumerator.cxa();
                        }
                    }

                    int product = (1857721321 + baseKey + mixKey) * accumulator % ((1788006061 ^ baseKey) - mixKey);
                    key ^= (-1857087082 - baseKey ^ mixKey) + ~-~-~-(-~~-~((-1748663798 ^ baseKey) + mixKey));
                    int adjusted = product + (-703227069 - baseKey ^ mixKey) ^ 244292378 + baseKey + mixKey;
                    key ^= -~-~~-~-~-~(baseKey + -1904082269 - mixKey);
                    key = adjusted + key;
                    // Kept for later lookups, which skip the setup above.
                    streamKey = key;
                    state = state & -1474688068 - baseKey + mixKey ^ (1743116850 + baseKey ^ mixKey);
                    if (((int) callerFlags & -~~-~-(-~-~~(-1743123398 - baseKey + mixKey))) == 0)
                    {
                        state = baseKey ^ 1748686592 ^ mixKey;
                    }
                }
                else
                {
                    key = streamKey;
                }

                if (state == -1743079420 - baseKey + mixKey)
                {
                    char[] fallback = new char[3];
                    fallback[0] = (char) (1743123422 + baseKey ^ mixKey);
                    fallback[1] = '0';
                    fallback[2] = (char) ((-1748664164 ^ baseKey) + mixKey);
                    return new string(fallback);
                }

                // The id mixed with the key gives the entry's offset in the stream.
                int position = id ^ (-1186860309 - baseKey ^ mixKey) ^ key;
                position ^= baseKey + -1624793587 - mixKey;
                reader.GetStream().Position = position;
                if (sharedKey != null)
                {
                    entryKey = sharedKey;
                }
                else
                {
                    short entryKeyLength;
                    if (sharedKeyLength == -1)
                    {
                        entryKeyLength = (short) (reader.ReadInt16() ^ -1743103227 - baseKey + mixKey ^ position);
                    }
                    else
                    {
                        entryKeyLength = sharedKeyLength;
                    }

                    if (entryKeyLength == 0)
                    {
                        entryKey = null;
                    }
                    else
                    {
                        entryKey = reader.ReadBytes(entryKeyLength);
                        for (int i = 0; i != entryKey.Length; i++)
                        {
                            // Cycles through streamKey's bytes, lowest first: i = 0 uses bits 0–7,
                            // i = 1 bits 8–15, and i = 4 wraps back to bits 0–7.
                            entryKey[i] ^= (byte) (streamKey >> ((3 & i) << 3));
                        }
                    }
                }

                header = reader.ReadInt32() ^ position ^ ~-(-~~-~-~(baseKey + -581712711 - mixKey)) ^ key;
                // Only this header value marks a redirect. Any other value is a real entry, and
                // its flags and length are read below.
                if (header != (-1748663484 ^ baseKey ^ mixKey))
                {
                    break;
                }

                byte[] redirect = reader.ReadBytes(4);
                id = 581712708 - baseKey + mixKey ^ key;
                // Byte 1 is the most significant, then bytes 3, 0 and 2.
                id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
            }

            // Flag bits sit above the byte count, and the mask leaves only the count.
            bool compressed = (header & -1320845116 - baseKey - mixKey) != 0;
            bool skipCache = (header & -1363509444 + baseKey + mixKey) != 0;
            bool narrowChars = (header & (baseKey ^ -398820166 ^ mixKey)) != 0;
            header &= -1589280573 - baseKey - mixKey;
            // ApplyKeystream reads key bytes 0–2, so a null entry key or one shorter than three
            // bytes throws here.
            byte[] data = StreamDecipher.ApplyKeystream(entryKey, reader.ReadBytes(header));
            if ((publicKeyToken != null) != (state != (1747121212 ^ baseKey ^ mixKey)))
            {
                for (int i = 0; i < header; i++)
                {
                    byte tokenByte = publicKeyToken[i & 7];
                    // Rotates left by 3 bits, e.g. 0xA1 becomes 0x0D. Indexing with i & 7 relies
                    // on the token being eight bytes long.
                    tokenByte = (byte) (tokenByte << 3 | tokenByte >> 5);
                    data[i] = (byte) (data[i] ^ tokenByte);
                }
            }

            int check = state - 12;
            int textLength;
            byte[] plain;
            if (!compressed)
            {
                textLength = header;
                plain = data;
            }
            else
            {
                // The length prefix has byte 1 as the most significant, then bytes 0, 3 and 2. The
                // compressed data starts at offset 4.
                textLength = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
                plain = new byte[textLength];
                Decompress(data, 4, plain);
            }

            string result;
            // Narrow entries store one byte per character, covering only 0–255. All other entries
            // are UTF-16 little-endian.
            if (narrowChars && check == 1744731184 + baseKey - mixKey)
            {
                char[] charBuffer = new char[textLength];
                for (int i = 0; i < textLength; i++)
                {
                    charBuffer[i] = (char) plain[i];
                }

                result = new string(charBuffer);
            }
            else
            {
                result = Encoding.Unicode.GetString(plain, 0, plain.Length);
            }

            check += (baseKey ^ -1748664123) + mixKey + (3 & check) << 5;
            // On a mismatch the decoded text is dropped and replaced by a number formatted with a
            // one-character format string.
            if (check != -1856104098 - baseKey - mixKey)
            {
                int number = id + header ^ (baseKey + 1743530430 ^ mixKey) ^ check & (-1748661161 ^ baseKey) + mixKey;
                StringBuilder formatBuilder = new StringBuilder();
                int formatChar = 1743123470 + baseKey - mixKey;
                formatBuilder.Append((char) (byte) formatChar);
                result = number.ToString(formatBuilder.ToString());
            }

            // Entries flagged to skip the cache are decoded again on every request. Interning
            // makes equal texts share one instance.
            if (!skipCache)
            {
                result = string.Intern(result);
                cache.Insert(id, result);
                // At a fixed entry count the stream and key material are released. A later cache
                // miss runs the opening branch again.
                if (cache.Count() == (baseKey ^ -1748657353) + mixKey)
                {
                    reader.Close();
                    reader = null;
                    publicKeyToken = null;
                    sharedKey = null;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Open-addressing table keyed by int id, with linear probing. Its size is always a power of
    /// two, so hash &amp; (size - 1) selects a slot. A null value marks an empty slot.
    /// </summary>
    internal sealed class StringInternTable
    {
        private Bucket[] buckets;

        private int count;

        public StringInternTable()
        {
            buckets = new Bucket[16];
        }

        /// <summary>
        /// The size is the smallest power of two that is at least twice the capacity, and at least
        /// 16. Example: a capacity of 20 gives 64. An overflow falls back to 16.
        /// </summary>
        public StringInternTable(int capacity)
        {
            int size;
            for (size = 16, capacity <<= 1;
                 size < capacity && size > 0;
                 size <<= 1)
            {
            }

            if (size < 0)
            {
                size = 16;
            }

            buckets = new Bucket[size];
        }

        public int Count()
        {
            return count;
        }

        internal struct Bucket
        {
            public int hash;

            public string value;
        }

        /// <summary>
        /// Doubles the table and rehashes every entry. When doubling would overflow, it returns and
        /// the table keeps filling as it is.
        /// </summary>
        private void Grow()
        {
            Bucket[] oldBuckets = buckets;
            int oldSize = oldBuckets.Length;
            int newSize = oldSize * 2;
            if (newSize <= 0)
            {
                return;
            }

            Bucket[] newBuckets = new Bucket[newSize];
            int used = 0;
            for (int i = 0; i < oldSize; i++)
            {
                string value = oldBuckets[i].value;
                if (value == null)
                {
                    continue;
                }

                int hash = oldBuckets[i].hash;
                int slot = hash & newSize - 1;
                while (true)
                {
                    if (newBuckets[slot].value == null)
                    {
                        newBuckets[slot].value = value;
                        newBuckets[slot].hash = hash;
                        used++;
                        break;
                    }

                    slot++;
                    if (slot >= newSize)
                    {
                        slot = 0;
                    }
                }
            }

            buckets = newBuckets;
            count = used;
        }

        public string Find(int hash)
        {
            Bucket[] table = buckets;
            int size = table.Length;
            int slot = hash & (size - 1);
            string value = null;
            while (true)
            {
                // The hash is compared before the empty check. An empty slot stores hash 0 and a
                // null value, so looking up id 0 in that slot still returns null.
                if (table[slot].hash == hash)
                {
                    value = table[slot].value;
                    break;
                }

                if (table[slot].value == null)
                {
                    break;
                }

                slot++;
                if (slot >= size)
                {
                    slot = 0;
                }
            }

            return value;
        }

        /// <summary>
        /// Grows once more than half the slots are used, which keeps empty slots available for
        /// probes to stop at. An existing id has its value replaced and count stays the same.
        /// </summary>
        public void Insert(int hash, string value)
        {
            Bucket[] table = buckets;
            int size = table.Length;
            int limit = size >> 1;
            int slot = hash & (size - 1);
            while (true)
            {
                int existing = table[slot].hash;
                bool empty = table[slot].value == null;
                if (existing == hash || empty)
                {
                    table[slot].value = value;
                    if (empty)
                    {
                        table[slot].hash = hash;
                        count++;
                        if (count > limit)
                        {
                            Grow();
                        }
                    }

                    return;
                }

                slot++;
                if (slot >= size)
                {
                    slot = 0;
                }
            }
        }
    }

    /// <summary>
    /// All multi-byte values are little-endian.
    /// </summary>
    private sealed class ResourceReader
    {
        private Stream stream;

        private byte[] buffer;

        public ResourceReader(Stream stream)
        {
            this.stream = stream;
            this.buffer = new byte[4];
        }

        public Stream GetStream()
        {
            return this.stream;
        }

        public short ReadInt16()
        {
            this.Fill(2);
            return (short) (this.buffer[0] | (this.buffer[1] << 8));
        }

        public int ReadInt32()
        {
            this.Fill(4);
            return this.buffer[0] | (this.buffer[1] << 8) | (this.buffer[2] << 16) | (this.buffer[3] << 24);
        }

        private void ThrowEndOfStream()
        {
            throw new EndOfStreamException();
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so it loops, and it throws
        /// EndOfStreamException at the end of the stream.
        /// </summary>
        private void Fill(int count)
        {
            int read = 0;
            int result;
            if (count == 1)
            {
                result = this.stream.ReadByte();
                if (result == -1)
                {
                    this.ThrowEndOfStream();
                }

                this.buffer[0] = (byte) result;
                return;
            }

            do
            {
                result = this.stream.Read(this.buffer, read, count - read);
                if (result == 0)
                {
                    this.ThrowEndOfStream();
                }

                read += result;
            } while (read < count);
        }

        /// <summary>
        /// Can be called more than once; later calls find no stream.
        /// </summary>
        public void Close()
        {
            Stream current = this.stream;
            this.stream = null;
            current?.Close();
            this.buffer = null;
        }

        /// <summary>
        /// Unlike Fill, a short read returns a shorter array instead of throwing.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            byte[] result = new byte[count];
            int read = 0;
            do
            {
                int chunk = this.stream.Read(result, read, count);
                if (chunk == 0)
                {
                    break;
                }

                read += chunk;
                count -= chunk;
            } while (count > 0);

            if (read != result.Length)
            {
                byte[] trimmed = new byte[read];
                Buffer.BlockCopy(result, 0, trimmed, 0, read);
                result = trimmed;
            }

            return result;
        }
    }
}
