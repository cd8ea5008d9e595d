// Stands in for the BigInteger class the game uses (global namespace, a reference type built from a
// string in a radix or from another BigInteger); the arithmetic is System.Numerics.BigInteger's.
using System;

public class BigInteger {
	System.Numerics.BigInteger mValue;

	BigInteger (System.Numerics.BigInteger value) {
		mValue = value;
	}

	public BigInteger (BigInteger bi) {
		mValue = bi.mValue;
	}

	public BigInteger (string value, int radix) {
		value = value.ToUpper().Trim();
		int start = value[0] == '-' ? 1 : 0;
		for (int i = start; i < value.Length; i++) {
			int digit = value[i] <= '9' ? value[i] - '0' : value[i] - 'A' + 10;
			if (digit < 0 || digit >= radix)
				throw new ArithmeticException("Invalid string in constructor.");
			mValue = mValue * radix + digit;
		}
		if (start == 1)
			mValue = -mValue;
	}

	public static implicit operator BigInteger (long value) {
		return new BigInteger(new System.Numerics.BigInteger(value));
	}

	public static BigInteger operator + (BigInteger a, BigInteger b) {
		return new BigInteger(a.mValue + b.mValue);
	}

	public static BigInteger operator - (BigInteger a, BigInteger b) {
		return new BigInteger(a.mValue - b.mValue);
	}

	public static BigInteger operator * (BigInteger a, BigInteger b) {
		return new BigInteger(a.mValue * b.mValue);
	}

	public static bool operator <= (BigInteger a, BigInteger b) {
		return a.mValue <= b.mValue;
	}

	public static bool operator >= (BigInteger a, BigInteger b) {
		return a.mValue >= b.mValue;
	}

	public override string ToString () {
		return mValue.ToString();
	}
}
