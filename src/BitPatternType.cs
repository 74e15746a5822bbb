/*
 * Wraps a BitPattern as a script value that supports logical NOT, AND, OR, XOR and equality
 * comparison. Each binary operation first checks that the other operand is also a BitPatternType.
 * It then applies the matching BitPattern method to the two wrapped patterns and returns the
 * result in a new wrapper. Clone goes through the copy constructor, which clones the wrapped
 * pattern.
 */
#region Using directives

using System;
using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;
using System.Xml.Serialization;

#endregion

namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Describes BitPatternType data
    /// </summary>
    public class BitPatternType : ScriptDataType
        , ILogicalNot
        , ILogicalAnd
        , ILogicalOr
        , ILogicalXor
        , IAlternativeComparable
    {
        #region private variables

        /// <summary>
        /// The wrapped pattern; every operation reads it, and Obj exposes it directly.
        /// </summary>
        BitPattern bitPatternData;

        #endregion

        #region constructor

        public BitPatternType()
        {
            this.bitPatternData = new BitPattern();
        }

        public BitPatternType(int length, bool val)
        {
            this.bitPatternData = new BitPattern(length, val);
        }

        public BitPatternType(byte val)
        {
            this.bitPatternData = new BitPattern(val);
        }

        public BitPatternType(short val)
        {
            this.bitPatternData = new BitPattern(val);
        }

        public BitPatternType(int val)
        {
            this.bitPatternData = new BitPattern(val);
        }

        /// <summary>
        /// Stores the given pattern as it is, whereas the copy constructor below goes through
        /// Clone.
        /// </summary>
        public BitPatternType(BitPattern initBitPattern)
        {
            this.bitPatternData = initBitPattern;
        }


        public BitPatternType(BitPatternType source)
        {
            this.bitPatternData = (BitPattern) source.bitPatternData.Clone();
        }

        #endregion

        #region public property(s)

        /// <summary>
        /// Serialized as an element named Obj.BitPattern that holds a BitPattern.
        /// </summary>
        [XmlElement("Obj.BitPattern", typeof(BitPattern))]
        public override object Obj
        {
            get { return this.bitPatternData; }
            // Assigning anything other than a BitPattern throws InvalidCastException from the
            // cast.
            set { this.bitPatternData = (BitPattern)value; }
        }

        #endregion

        #region public functions

        public ILogicalNot Not()
        {
            return new BitPatternType((BitPattern) this.bitPatternData.Not());
        }
        public ILogicalAnd And(ILogicalAnd operand)
        {
            // Only another BitPatternType can be combined; any other ILogicalAnd, such as a
            // numeric value, is rejected with ArgumentException. Or and Xor below follow the same
            // rule.
            if (!(operand is BitPatternType))
            {
                throw new ArgumentException("not same object.");
            }
            BitPattern leftOp = this.bitPatternData;
            BitPattern rightOp = ((BitPatternType)operand).bitPatternData;
            // The result of BitPattern.And is cast back to BitPattern and wrapped in a new
            // BitPatternType.
            return new BitPatternType((BitPattern)(leftOp.And(rightOp)));
        }
        public ILogicalOr Or(ILogicalOr operand)
        {
            if (!(operand is BitPatternType))
            {
                throw new ArgumentException("not same object.");
            }
            BitPattern leftOp = this.bitPatternData;
            BitPattern rightOp = ((BitPatternType)operand).bitPatternData;
            return new BitPatternType((BitPattern)(leftOp.Or(rightOp)));
        }
        public ILogicalXor Xor(ILogicalXor operand)
        {
            if (!(operand is BitPatternType))
            {
                throw new ArgumentException("not same object.");
            }
            BitPattern leftOp = this.bitPatternData;
            BitPattern rightOp = ((BitPatternType)operand).bitPatternData;
            return new BitPatternType((BitPattern)(leftOp.Xor(rightOp)));
        }
        public override object Clone()
        {
            return new BitPatternType(this);
        }
        public int CompareTo(object obj)
        {
            if (!(obj is BitPatternType))
            {
                throw new ArgumentException("not same object.");
            }
            BitPattern leftOp = this.bitPatternData;
            BitPattern rightOp = ((BitPatternType)obj).bitPatternData;
            // Any difference returns 1, whichever pattern is larger, and equality returns 0, so
            // this value tells equal from unequal only and never orders two patterns.
            if (leftOp.CompareTo(rightOp) != 0)
                return 1;
            return 0;
        }
        #endregion
        #region override function
        /// <summary>
        /// The text comes straight from BitPattern.ToString.
        /// </summary>
        public override string ToString()
        {
            return this.bitPatternData.ToString();
        }
        #endregion
    }
}
