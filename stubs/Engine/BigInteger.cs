// Stand-in for the outside arbitrary-precision BigInteger class the game uses (global namespace, not the
// real library): it hands the arithmetic to System.Numerics.BigInteger.
using System;
using System.Globalization;

public class BigInteger
{
	readonly System.Numerics.BigInteger value;

	BigInteger(System.Numerics.BigInteger value)
	{
		this.value = value;
	}

	public BigInteger(string value, int radix)
	{
		if (value == null) {
			throw new ArgumentNullException(nameof(value));
		}
		string digits = value.Trim();
		bool negative = digits.StartsWith("-");
		if (negative) {
			digits = digits.Substring(1);
		}
		if (digits.Length == 0 || radix < 2 || radix > 36) {
			throw new ArgumentException("Invalid string in constructor.");
		}
		System.Numerics.BigInteger result = System.Numerics.BigInteger.Zero;
		foreach (char c in digits) {
			int d = c >= '0' && c <= '9' ? c - '0' : char.IsLetter(c) ? char.ToUpperInvariant(c) - 'A' + 10 : -1;
			if (d < 0 || d >= radix) {
				throw new ArgumentException("Invalid string in constructor.");
			}
			result = result * radix + d;
		}
		this.value = negative ? -result : result;
	}

	public static implicit operator BigInteger(long value)
	{
		return new BigInteger(new System.Numerics.BigInteger(value));
	}

	public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
	public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
	public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
	public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
	public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.value % b.value); }
	public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
	public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
	public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
	public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

	public static bool operator ==(BigInteger a, BigInteger b)
	{
		if (a is null || b is null) {
			return a is null && b is null;
		}
		return a.value == b.value;
	}

	public static bool operator !=(BigInteger a, BigInteger b)
	{
		return !(a == b);
	}

	public static BigInteger Pow(BigInteger value, int exponent)
	{
		return new BigInteger(System.Numerics.BigInteger.Pow(value.value, exponent));
	}

	public override bool Equals(object obj)
	{
		return obj is BigInteger other && value == other.value;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public override string ToString()
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}
}
