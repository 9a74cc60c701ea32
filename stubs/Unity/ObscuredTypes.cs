// Stand-in for the anti-cheat plug-in's obscured types: the value is kept masked in memory with a
// per-instance random key and unmasked on read.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private readonly int m_key;
        private readonly int m_hidden;

        private ObscuredInt(int value)
        {
            m_key = Random.Shared.Next();
            m_hidden = value ^ m_key;
        }

        private int Value
        {
            get { return m_hidden ^ m_key; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public struct ObscuredFloat
    {
        private readonly int m_key;
        private readonly int m_hidden;   // the float's bits, masked

        private ObscuredFloat(float value)
        {
            m_key = Random.Shared.Next();
            m_hidden = BitConverter.SingleToInt32Bits(value) ^ m_key;
        }

        private float Value
        {
            get { return BitConverter.Int32BitsToSingle(m_hidden ^ m_key); }
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
