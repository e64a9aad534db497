/*
 * Detects text changes by keeping only the last 128-bit hash. Every HasChanged overload reduces
 * its input to a Hash128 and passes it to the final overload, which stores it and returns true
 * only when it differs. Empty input uses a default hash.
 */
using UnityEngine;
using System.Text;
using Rock.Collections;

public struct TextHash
{
	private Hash128 m_hash;
	public Hash128 Hash
	{
		get
		{
			return m_hash;
		}
	}

	public static TextHash MaxValue = new TextHash
	{
		m_hash = new Hash128(ulong.MaxValue, ulong.MaxValue)
	};

	public bool HasChanged(StringBuilder builder)
	{
		var length = builder.Length;
		// The buffer is static and shared by all instances; it only grows.
		if (m_tmpText.Length < length)
		{
			m_tmpText = new char[length.UpperPowerOfTwo()];
		}
		// Only the first length characters are hashed, so leftover buffer content is ignored.
		builder.CopyTo(0, m_tmpText, 0, length);
		return this.HasChanged(m_tmpText, 0, length);
	}

	public bool HasChanged(string text)
	{
		return this.HasChanged(text, 0, text.Length);
	}

	public bool HasChanged(string text, int offset, int length)
	{
		var hash128 = length <= 0 ? new Hash128() : MathUtil.CalculateHash(text, offset, length);
		return this.HasChanged(hash128);
	}

	public bool HasChanged(char[] text, int offset, int length)
	{
		var hash128 = length <= 0 ? new Hash128() : MathUtil.CalculateHash<char>(text, offset, length);
		return this.HasChanged(hash128);
	}

	public bool HasChanged(Hash128 newHash)
	{
		if (newHash != m_hash)
		{
			m_hash = newHash;
			return true;
		}
		return false;
	}

	private static char[] m_tmpText = EmptyArray<char>.Value;
}
