/// <summary>
/// Holds the given byte array by reference and exposes that same array, its length, or a copy into
/// another buffer.
/// </summary>
internal sealed class ByteBuffer : BufferBase {
    private readonly byte[] data;
    public ByteBuffer(byte[] bytes) {
        data = bytes;
    }
    public byte[] GetBytes() {
        return data;
    }
    /// <summary>
    /// Returns the count written, so callers can advance their offset; bytes needs data.Length free
    /// slots from offset.
    /// </summary>
    public int CopyTo(byte[] bytes, int offset) {
        System.Array.Copy(data, 0, bytes, offset, data.Length);
        return data.Length;
    }
    public int GetLength() {
        return data.Length;
    }
}
