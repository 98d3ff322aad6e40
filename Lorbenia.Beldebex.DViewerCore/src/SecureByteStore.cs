/// <summary>
/// Keeps a byte array, passing it through ByteCopier.Copy when stored and on every read.
/// </summary>
internal sealed class SecureByteStore : StoreBase
{
	private readonly byte[] data;

	public SecureByteStore(ReportKind e, byte[] p) : base(true, e)
	{
		data = ByteCopier.Copy(p);
	}

	public byte[] GetData()
	{
		return ByteCopier.Copy(data);
	}

	/// <summary>
	/// Same body as GetData.
	/// </summary>
	public byte[] GetDataCopy()
	{
		return ByteCopier.Copy(data);
	}
}
