/// <summary>
/// Least significant byte first: bytes 0x34, 0x12 read as 0x1234.
/// </summary>
internal static class LittleEndian
{
	internal static uint ReadUInt16LE(byte[] bytes, int offset)
	{
		return (uint)((bytes[offset] & 0xFF) | (bytes[++offset] & 0xFF) << 8);
	}

	internal static uint ReadUInt24LE(byte[] bytes, int offset)
	{
		return (uint)((bytes[offset] & 0xFF) | (bytes[++offset] & 0xFF) << 8) | ((uint)(bytes[++offset] & 0xFF) << 16);
	}

	internal static uint ReadUInt32LE(byte[] bytes, int offset)
	{
		return (uint)((bytes[offset] & 0xFF) | (bytes[++offset] & 0xFF) << 8 | ((bytes[++offset] & 0xFF) << 16)) | ((uint)(bytes[++offset] & 0xFF) << 24);
	}

	/// <summary>
	/// Word i comes from bytes offset + 4i to offset + 4i + 3, so the array needs at least offset +
	/// 4 * count bytes.
	/// </summary>
	internal static void ReadUInt32sLE(byte[] bytes, int offset, uint[] values, int valueOffset, int count)
	{
		for (int i = 0; i < count; i++)
		{
			values[valueOffset + i] = ReadUInt32LE(bytes, offset + i * 4);
		}
	}

	internal static void WriteUInt16LE(uint value, byte[] bytes, int offset)
	{
		bytes[offset] = (byte)value;
		bytes[++offset] = (byte)(value >> 8);
	}

	internal static void WriteUInt32LE(uint value, byte[] bytes, int offset)
	{
		bytes[offset] = (byte)value;
		bytes[++offset] = (byte)(value >> 8);
		bytes[++offset] = (byte)(value >> 16);
		bytes[++offset] = (byte)(value >> 24);
	}

	internal static void WriteUInt32sLE(uint[] values, int valueOffset, int count, byte[] bytes, int offset)
	{
		for (int i = 0; i < count; i++)
		{
			WriteUInt32LE(values[valueOffset + i], bytes, offset + i * 4);
		}
	}

	/// <summary>
	/// The low word is written first: 0x0000000100000002 becomes 02 00 00 00 01 00 00 00.
	/// </summary>
	internal static void WriteUInt64LE(ulong value, byte[] bytes, int offset)
	{
		WriteUInt32LE((uint)value, bytes, offset);
		WriteUInt32LE((uint)(value >> 32), bytes, offset + 4);
	}
}
