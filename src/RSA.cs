/*
 * Transforms bytes one at a time. Each Key first looks a byte up in its manual pair table, and
 * otherwise raises it to its exponent modulo N. RSA picks the key for byte i from a trig
 * expression of i, and Decode walks the same sequence as Encode, so byte i uses the same key in
 * both. The WithKey variants use one fixed key for every byte.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ManuelChiffre
{
	public int K;

	public int C;
}

[Serializable]
public class Key
{
	public int e;

	public int d;

	public int N;

	public ManuelChiffre[] manuelChiffre;

	/// <summary>
	/// The first pair whose K equals the byte wins; decode searches the C side the same way.
	/// </summary>
	public byte encode(byte b)
	{
		foreach (ManuelChiffre pair in manuelChiffre)
		{
			if (pair.K == b)
			{
				return (byte)pair.C;
			}
		}
		return (byte)aHochbModn(b, e, N);
	}

	public byte decode(byte b)
	{
		foreach (ManuelChiffre pair in manuelChiffre)
		{
			if (pair.C == b)
			{
				return (byte)pair.K;
			}
		}
		return (byte)aHochbModn(b, d, N);
	}

	/// <summary>
	/// Square-and-multiply: for a=3, b=5, n=7 the result becomes 3, then 3·4 mod 7 = 5, which
	/// matches 3^5 = 243 mod 7; b = 0 returns 1.
	/// </summary>
	public int aHochbModn(int a, int b, int n)
	{
		int result = 1;
		int power = a;
		for (int i = b; i > 0; i = DIV2(i))
		{
			if (i % 2 == 1)
			{
				result = result * power % n;
			}
			power = power * power % n;
		}
		return result;
	}

	public int DIV2(int b)
	{
		if (b % 2 == 1)
		{
			return (b - 1) / 2;
		}
		return b / 2;
	}
}

public class RSA : MonoBehaviour
{
	public Key[] keys;

	private Key ChooseKey(int i)
	{
		// For i = 0, f is 0, so the index is 1 mod keys.Length; keys must not be empty, or the
		// modulus throws.
		float f = i * 10 * Mathf.Sin(i * 7 + 24) * (Mathf.Sin(i * 7 - 13) * i - i * i * Mathf.Cos(i * 7 - 13) + i * i * i * Mathf.Tan(i * 7 - 13));
		// The engine's runtime made a float outside the int range int.MinValue; .NET clamps it, and Abs(1 + int.MaxValue) throws.
		int index = Mathf.Abs(1 + (f > -2147483648f && f < 2147483648f ? (int)f : int.MinValue)) % keys.Length;
		return keys[index];
	}

	public byte[] Encode(byte[] KText)
	{
		ArrayList bytes = new ArrayList();
		int index = 0;
		foreach (byte b in KText)
		{
			Key key = ChooseKey(index);
			bytes.Add(key.encode(b));
			index++;
		}
		return (byte[])bytes.ToArray(typeof(byte));
	}

	public byte[] EncodeWithKey(byte[] KText, int ikey)
	{
		ArrayList bytes = new ArrayList();
		foreach (byte b in KText)
		{
			Key key = keys[ikey];
			bytes.Add(key.encode(b));
		}
		return (byte[])bytes.ToArray(typeof(byte));
	}

	public byte[] Decode(byte[] CText)
	{
		ArrayList bytes = new ArrayList();
		int index = 0;
		foreach (byte b in CText)
		{
			Key key = ChooseKey(index);
			bytes.Add(key.decode(b));
			index++;
		}
		return (byte[])bytes.ToArray(typeof(byte));
	}

	public byte[] DecodeWithKey(byte[] CText, int ikey)
	{
		ArrayList bytes = new ArrayList();
		foreach (byte b in CText)
		{
			Key key = keys[ikey];
			bytes.Add(key.decode(b));
		}
		return (byte[])bytes.ToArray(typeof(byte));
	}
}
