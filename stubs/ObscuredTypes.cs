// Replacement of the anti-cheat toolkit's ObscuredByte: the byte is kept XOR-ed with a random key, so
// that its plain value does not stand in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredByte
    {
        static readonly Random random = new Random();

        readonly byte key;
        readonly byte hiddenValue;

        ObscuredByte(byte value)
        {
            key = (byte)random.Next(256);
            hiddenValue = (byte)(value ^ key);
        }

        public static implicit operator ObscuredByte(byte value)
        {
            return new ObscuredByte(value);
        }

        public static implicit operator byte(ObscuredByte value)
        {
            return (byte)(value.hiddenValue ^ value.key);
        }

        public static ObscuredByte operator ++(ObscuredByte value)
        {
            return (byte)(value + 1);
        }

        public override string ToString()
        {
            return ((byte)this).ToString();
        }
    }
}
