// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredString:
// a string kept as chars XOR-ed with a random key of its own.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		private readonly char[] cryptoKey;
		private readonly char[] hiddenValue;

		private ObscuredString(string value)
		{
			cryptoKey = new char[Math.Max(value.Length, 1)];
			hiddenValue = new char[value.Length];
			for (int i = 0; i < cryptoKey.Length; i++)
				cryptoKey[i] = (char)System.Random.Shared.Next(1, char.MaxValue);
			for (int i = 0; i < value.Length; i++)
				hiddenValue[i] = (char)(value[i] ^ cryptoKey[i]);
		}

		private string InternalDecrypt()
		{
			char[] plain = new char[hiddenValue.Length];
			for (int i = 0; i < plain.Length; i++)
				plain[i] = (char)(hiddenValue[i] ^ cryptoKey[i]);
			return new string(plain);
		}

		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : value.InternalDecrypt();
		}

		public bool Equals(ObscuredString other)
		{
			return other != null && InternalDecrypt() == other.InternalDecrypt();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ObscuredString);
		}

		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}

		public override string ToString()
		{
			return InternalDecrypt();
		}
	}
}
