/// <summary>
/// Allocates config.RowCount zeroed byte rows, each config.RowLength long, with cursor at 0.
/// </summary>
internal sealed class ByteRowBuffer
{
	internal byte[][] Rows;

	internal int Cursor;

	internal int Marker;

	internal ByteRowBuffer(BufferConfig config)
	{
		Rows = new byte[config.RowCount][];
		for (int i = 0; i < config.RowCount; i++)
		{
			Rows[i] = new byte[config.RowLength];
		}
		Cursor = 0;
		// -1 lies outside every valid array index.
		Marker = -1;
	}
}
