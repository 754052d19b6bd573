using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One fixed pair in a table: byte K is written as C, and C is read back as K.
/// </summary>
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
	/// Bytes in the table use their fixed mapping; all others use a^e mod N, cast to a byte, so N
	/// must be at most 256 to round-trip.
	/// </summary>
	public byte encode(byte b)
	{
		int num = b;
		bool flag = false;
		foreach (ManuelChiffre manuelChiffre in this.manuelChiffre)
		{
			if (manuelChiffre.K == num)
			{
				flag = true;
				byte result = (byte)manuelChiffre.C;
				return result;
			}
		}
		if (!flag)
		{
			int num2 = aHochbModn(num, e, N);
			byte result = (byte)num2;
			return result;
		}
		return 0;
	}

	public byte decode(byte b)
	{
		int num = b;
		bool flag = false;
		foreach (ManuelChiffre manuelChiffre in this.manuelChiffre)
		{
			// Matches on C, so every C in the table must be unique and must not be a value the
			// power formula also produces.
			if (manuelChiffre.C == num)
			{
				flag = true;
				byte result = (byte)manuelChiffre.K;
				return result;
			}
		}
		if (!flag)
		{
			int num2 = aHochbModn(num, d, N);
			byte result = (byte)num2;
			return result;
		}
		return 0;
	}

	/// <summary>
	/// Square-and-multiply: 3^5 mod 7 gives 5. Products are int, so n above 46341 can overflow.
	/// </summary>
	public int aHochbModn(int a, int b, int n)
	{
		int num = 1;
		int num2 = a;
		for (int i = b; i > 0; i = DIV2(i))
		{
			if (i % 2 == 1)
			{
				num = num * num2 % n;
			}
			num2 = num2 * num2 % n;
		}
		return num;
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
		// The key depends only on the byte position, so Encode and Decode pick the same key for
		// the same index; result is 0..keys.Length-1.
		float f = (float)(i * 10) * Mathf.Sin(i * 7 + 24) * (Mathf.Sin(i * 7 - 13) * (float)i - (float)(i * i) * Mathf.Cos(i * 7 - 13) + (float)(i * i * i) * Mathf.Tan(i * 7 - 13));
		// The engine's runtime made a float outside the int range int.MinValue; .NET clamps it, and Abs(1 + int.MaxValue) throws.
		int num = Mathf.Abs(1 + (f > -2147483648f && f < 2147483648f ? (int)f : int.MinValue)) % keys.Length;
		return keys[num];
	}

	public byte[] Encode(byte[] KText)
	{
		ArrayList arrayList = new ArrayList();
		int num = 0;
		byte[] kText = KText;
		foreach (byte b in kText)
		{
			Key key = ChooseKey(num);
			byte b2 = key.encode(b);
			arrayList.Add(b2);
			num++;
		}
		return (byte[])arrayList.ToArray(typeof(byte));
	}

	public byte[] EncodeWithKey(byte[] KText, int ikey)
	{
		ArrayList arrayList = new ArrayList();
		int num = 0;
		byte[] kText = KText;
		foreach (byte b in kText)
		{
			Key key = keys[ikey];
			byte b2 = key.encode(b);
			arrayList.Add(b2);
			num++;
		}
		return (byte[])arrayList.ToArray(typeof(byte));
	}

	public byte[] Decode(byte[] CText)
	{
		ArrayList arrayList = new ArrayList();
		int num = 0;
		byte[] cText = CText;
		foreach (byte b in cText)
		{
			Key key = ChooseKey(num);
			byte b2 = key.decode(b);
			arrayList.Add(b2);
			num++;
		}
		return (byte[])arrayList.ToArray(typeof(byte));
	}

	public byte[] DecodeWithKey(byte[] CText, int ikey)
	{
		ArrayList arrayList = new ArrayList();
		int num = 0;
		byte[] cText = CText;
		foreach (byte b in cText)
		{
			Key key = keys[ikey];
			byte b2 = key.decode(b);
			arrayList.Add(b2);
			num++;
		}
		return (byte[])arrayList.ToArray(typeof(byte));
	}
}
