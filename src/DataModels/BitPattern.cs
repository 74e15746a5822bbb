/*
 * Stores a fixed-length row of bits in a bool array, bit 0 first, built either filled with one
 * value or from the low bits of an integer. Not, And, Or and Xor each return a new pattern. The
 * binary operations call SameLength, which checks the lengths and returns the zero-filled result
 * they then fill. ToString writes the most significant bit first, and CompareTo orders patterns by
 * that text.
 */
namespace Agilent.BELDEREX.DataModels
{
    using System;
    using System.Text;

    /// <summary>
    /// A fixed number of bits; bit 0 is the least significant. The logical operations give a new
    /// pattern and need two patterns of the same length.
    /// </summary>
    public class BitPattern : ICloneable, IComparable
    {
        private bool[] bits;

        public BitPattern()
            : this(0, false)
        {
        }

        public BitPattern(int length, bool value)
        {
            bits = new bool[length];
            for (int i = 0; i < length; i++)
            {
                bits[i] = value;
            }
        }

        public BitPattern(byte value)
            : this(value, 8)
        {
        }

        public BitPattern(short value)
            : this(value, 16)
        {
        }

        public BitPattern(int value)
            : this(value, 32)
        {
        }

        /// <summary>
        /// Bit i is taken from the value shifted right by i, so (byte)5 gives bits 1,0,1,0,0,0,0,0
        /// and the text 00000101; a negative short keeps only its low 16 bits.
        /// </summary>
        private BitPattern(long value, int length)
        {
            bits = new bool[length];
            for (int i = 0; i < length; i++)
            {
                bits[i] = ((value >> i) & 1) != 0;
            }
        }

        public BitPattern Not()
        {
            BitPattern result = new BitPattern(bits.Length, false);
            for (int i = 0; i < bits.Length; i++)
            {
                result.bits[i] = !bits[i];
            }
            return result;
        }

        public BitPattern And(BitPattern operand)
        {
            BitPattern result = SameLength(operand);
            for (int i = 0; i < bits.Length; i++)
            {
                result.bits[i] = bits[i] & operand.bits[i];
            }
            return result;
        }

        public BitPattern Or(BitPattern operand)
        {
            BitPattern result = SameLength(operand);
            for (int i = 0; i < bits.Length; i++)
            {
                result.bits[i] = bits[i] | operand.bits[i];
            }
            return result;
        }

        public BitPattern Xor(BitPattern operand)
        {
            BitPattern result = SameLength(operand);
            for (int i = 0; i < bits.Length; i++)
            {
                result.bits[i] = bits[i] ^ operand.bits[i];
            }
            return result;
        }

        /// <summary>
        /// Throws before any bit is combined, so on a length mismatch neither operand changes and
        /// no result is built.
        /// </summary>
        private BitPattern SameLength(BitPattern operand)
        {
            if (operand.bits.Length != bits.Length)
            {
                throw new ArgumentException("bit patterns of different length.");
            }
            return new BitPattern(bits.Length, false);
        }

        /// <summary>
        /// 0 exactly when both patterns have the same bits.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is BitPattern))
            {
                throw new ArgumentException("not same object.");
            }
            // Compares the 0/1 texts ordinally; for equal lengths this follows unsigned numeric
            // order, so 0011 comes before 0101, while patterns of different lengths compare by
            // characters, not by length.
            return string.CompareOrdinal(ToString(), obj.ToString());
        }

        public object Clone()
        {
            // The parameterless constructor leaves an empty array, which is replaced at once by a
            // copy, so the clone never shares bits with this pattern.
            BitPattern copy = new BitPattern();
            copy.bits = (bool[])bits.Clone();
            return copy;
        }

        /// <summary>
        /// The bits as 0 and 1, most significant first.
        /// </summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder(bits.Length);
            for (int i = bits.Length - 1; i >= 0; i--)
            {
                text.Append(bits[i] ? '1' : '0');
            }
            return text.ToString();
        }
    }
}
