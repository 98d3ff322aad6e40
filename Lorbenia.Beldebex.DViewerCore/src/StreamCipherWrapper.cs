using System;


/// <summary>
/// Turns a cipher whose block size is one byte into a stream cipher, treating each byte as one
/// block.
/// </summary>
internal sealed class StreamCipherWrapper : StreamCipher
{
	private readonly IBlockCipher cipher;

	/// <summary>
	/// Scratch byte shared between ProcessByte calls, so one instance must not be used from two
	/// threads at once.
	/// </summary>
	private readonly byte[] singleByte = new byte[1];

	public StreamCipherWrapper(IBlockCipher cipher)
	{
		if (cipher == null)
		{
			throw new ArgumentNullException("underlyingCipher");
		}
		if (((IBlockCipherCore)cipher).__n2552c09cb7d778967b658e1f() != 1)
		{
			throw new ArgumentException("must have a block size of 1", "underlyingCipher");
		}
		this.cipher = cipher;
	}

	public void Initialize(bool forEncryption, ICipherParameters parameters)
	{
		((IBlockCipherCore)cipher).__n56ff598713891ccffd24b9a7(forEncryption, parameters);
	}

	public string AlgorithmName
	{
		get
		{
			return ((IBlockCipherCore)cipher).__n56ff598713891ccffd24b9a7();
		}
	}

	public byte ProcessByte(byte input)
	{
		singleByte[0] = input;
		((IBlockCipherCore)cipher).__n2552c09cb7d778967b658e1f(singleByte, 0, singleByte, 0);
		return singleByte[0];
	}

	public void ProcessBytes(byte[] input, int inOffset, int length, byte[] output, int outOffset)
	{
		ArgumentChecks.gze(input, inOffset, length, "input buffer too short");
		ArgumentChecks.gzf(output, outOffset, length, "output buffer too short");
		// Each byte is processed at matching offsets. A length of 0 does nothing once the bounds
		// checks pass.
		for (int i = 0; i != length; i++)
		{
			((IBlockCipherCore)cipher).__n2552c09cb7d778967b658e1f(input, inOffset + i, output, outOffset + i);
		}
	}

	public void Reset()
	{
		cipher.__n80f33658e54b071dfa326f41();
	}
}
