// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredInt:
// an int kept XOR-ed with a random key of its own, so the plain value is not in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		private int currentCryptoKey;
		private int hiddenValue;

		private ObscuredInt(int value)
		{
			currentCryptoKey = System.Random.Shared.Next(1, int.MaxValue);
			hiddenValue = value ^ currentCryptoKey;
		}

		private int InternalDecrypt()
		{
			return hiddenValue ^ currentCryptoKey;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.InternalDecrypt();
		}

		public bool Equals(ObscuredInt other)
		{
			return InternalDecrypt() == other.InternalDecrypt();
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt other && Equals(other);
		}

		public override int GetHashCode()
		{
			return InternalDecrypt().GetHashCode();
		}

		public override string ToString()
		{
			return InternalDecrypt().ToString();
		}
	}
}
