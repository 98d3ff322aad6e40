using Lorbenia.Beldebex.BCCrypto.Math;
using System;
using System.Text;

/// <summary>
/// Binary fixed-point number: value holds the number times 2^scale, so scale is the count of
/// fraction bits. For example, 2.5 at scale 2 is stored as 10.
/// </summary>
internal sealed class FixedPoint
{
	private readonly BigInteger value;

	private readonly int scale;

	public FixedPoint(BigInteger value, int scale)
	{
		if (scale < 0)
		{
			throw new ArgumentException("scale cannot be negative");
		}
		this.value = value;
		this.scale = scale;
	}

	private FixedPoint(FixedPoint other)
	{
		value = other.value;
		scale = other.scale;
	}

	/// <summary>
	/// 3 at scale 4 is stored as 48.
	/// </summary>
	public static FixedPoint FromInteger(BigInteger number, int scale)
	{
		return new FixedPoint(number.ShiftLeft(scale), scale);
	}

	private void CheckScale(FixedPoint other)
	{
		if (scale != other.scale)
		{
			throw new ArgumentException("Only fixed-point F2m values with identical scales may be added or subtracted");
		}
	}

	public FixedPoint Rescale(int newScale)
	{
		if (newScale < 0)
		{
			throw new ArgumentException("scale cannot be negative");
		}
		// Returns this same instance when the scale is unchanged.
		if (newScale == scale)
		{
			return this;
		}
		return new FixedPoint(value.ShiftLeft(newScale - scale), newScale);
	}

	public FixedPoint Add(FixedPoint other)
	{
		CheckScale(other);
		return new FixedPoint(value.Add(other.value), scale);
	}

	public FixedPoint AddRaw(BigInteger number)
	{
		return new FixedPoint(value.Add(number.ShiftLeft(scale)), scale);
	}

	public FixedPoint Negate()
	{
		return new FixedPoint(value.Negate(), scale);
	}

	public FixedPoint Subtract(FixedPoint other)
	{
		return Add(other.Negate());
	}

	public FixedPoint SubtractRaw(BigInteger number)
	{
		return new FixedPoint(value.Subtract(number.ShiftLeft(scale)), scale);
	}

	/// <summary>
	/// The product of two scaled values carries both scales, so the result has twice the scale. 1.5
	/// (6 at scale 2) squared is 36 at scale 4, i.e. 2.25.
	/// </summary>
	public FixedPoint Multiply(FixedPoint other)
	{
		CheckScale(other);
		return new FixedPoint(value.Multiply(other.value), scale + scale);
	}

	public FixedPoint MultiplyRaw(BigInteger number)
	{
		return new FixedPoint(value.Multiply(number), scale);
	}

	/// <summary>
	/// Computes this divided by other, with the numerator pre-shifted so the quotient keeps the
	/// scale. 3 (12 at scale 2) over 1.5 (6) gives 48 / 6 = 8, i.e. 2.0.
	/// </summary>
	public FixedPoint MultiplyRescaled(FixedPoint other)
	{
		CheckScale(other);
		return new FixedPoint(value.ShiftLeft(scale).Divide(other.value), scale);
	}

	public FixedPoint MultiplyByRaw(BigInteger number)
	{
		return new FixedPoint(value.Divide(number), scale);
	}

	public FixedPoint MultiplyByInteger(int shift)
	{
		return new FixedPoint(value.ShiftLeft(shift), scale);
	}

	public int CompareTo(FixedPoint other)
	{
		CheckScale(other);
		return value.CompareTo(other.value);
	}

	public int CompareToRaw(BigInteger number)
	{
		return value.CompareTo(number.ShiftLeft(scale));
	}

	public BigInteger ToBigInteger()
	{
		return value.ShiftRight(scale);
	}

	public BigInteger RoundToBigInteger()
	{
		// Adds one half (1 at scale 1, rescaled) before dropping the fraction bits, so 2.5 becomes
		// 3.
		FixedPoint half = new FixedPoint(BigInteger.One, 1);
		return Add(half.Rescale(scale)).ToBigInteger();
	}

	public int ToInt32()
	{
		return ToBigInteger().IntValue;
	}

	public long ToInt64()
	{
		return ToBigInteger().LongValueExact;
	}

	public int GetFractionBits()
	{
		return scale;
	}

	public override string ToString()
	{
		// The integer part is printed in decimal and the fraction as binary digits padded to
		// scale. 2.5 at scale 2 prints "2.10".
		if (scale == 0)
		{
			return value.ToString();
		}
		BigInteger integerPart = ToBigInteger();
		BigInteger fractionPart = value.Subtract(integerPart.ShiftLeft(scale));
		// Negative values show the fraction as a magnitude with the integer part moved one toward
		// zero. -1.5 at scale 1 (value -3) prints "-1.1".
		if (value.SignValue < 0)
		{
			fractionPart = BigInteger.One.ShiftLeft(scale).Subtract(fractionPart);
		}
		if (integerPart.SignValue == -1 && !fractionPart.Equals(BigInteger.Zero))
		{
			integerPart = integerPart.Add(BigInteger.One);
		}
		string integerText = integerPart.ToString();
		char[] fractionChars = new char[scale];
		string fractionBits = fractionPart.ToString(2);
		int bitCount = fractionBits.Length;
		int padding = scale - bitCount;
		for (int i = 0; i < padding; i++)
		{
			fractionChars[i] = '0';
		}
		for (int j = 0; j < bitCount; j++)
		{
			fractionChars[padding + j] = fractionBits[j];
		}
		StringBuilder stringBuilder = new StringBuilder(integerText);
		stringBuilder.Append('.');
		stringBuilder.Append(fractionChars);
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Equal only when the raw value and the scale both match, so 1.0 at scale 1 and 1.0 at scale 2
	/// differ.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		if (!(obj is FixedPoint other))
		{
			return false;
		}
		if (value.Equals(other.value))
		{
			return scale == other.scale;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode() ^ scale;
	}
}
