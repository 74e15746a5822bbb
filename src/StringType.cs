/*
 * Wraps a .NET string as a script value supporting concatenation, ordering, equality, search,
 * substring extraction and conversion to a number. Operations read the private stringData and
 * return a new StringType or NumericType, leaving the instance unchanged. Only the constructors
 * and the Obj setter write the text.
 */
using System;

using Agilent.BELDEREX.Scripting.ServiceInterface;
using Agilent.BELDEREX.DataModels;

namespace Agilent.BELDEREX.Scripting
{
    public class StringType : ScriptDataType, IStringType, IAdditionable, IComparable
    {
        private string stringData { get; set; }
        public StringType()
            : base()
        {
            stringData = string.Empty;
        }
        public StringType(string initStr)
        {     
            stringData = initStr;            
        }
        /// <summary>
        /// Used by Clone. Because .NET strings are immutable, sharing the reference still gives an
        /// independent value.
        /// </summary>
        public StringType(StringType source)
        {
            this.stringData = source.stringData;
        }
        public override object Obj
        {
            get { return stringData; }
            set { stringData = (string)value; }
        }        
        public override object Clone()
        {
            return new StringType(this);
        }

        // インターフェイス ---------------------
        public IAdditionable Add(IAdditionable operand)
        {
            if (!(operand is StringType))
            {
                throw new ArgumentException("not same object.");
            }

            string leftStr = this.stringData;
            string rightStr = ((StringType)operand).stringData;
            return new StringType(leftStr + rightStr);
        }
        
        /// <summary>
        /// Returns the zero-based position of the first match as a NumericType, or -1 when token
        /// does not occur.
        /// </summary>
        public NumericType Index(StringType token)
        {
            int pos = this.stringData.IndexOf(token.stringData);
            return new NumericType(pos);
        }
        /// <summary>
        /// Both numerics are floored first: index 1.7 and length 2.9 on "abcdef" become 1 and 2 and
        /// return "bc". Any failure, such as a negative value or a range past the end, yields an
        /// empty string instead of an exception.
        /// </summary>
        public StringType Substring(NumericType index, NumericType length)
        {
            try
            {
                int indx = (int)((IQualifiedDouble)index.Floor().Obj).Value;
                int len = (int)((IQualifiedDouble)length.Floor().Obj).Value;
                return new StringType(this.stringData.Substring(indx, len));
            }
            catch (Exception)
            {
                return new StringType(string.Empty);
            }
        }
        /// <summary>
        /// The text is parsed through UnitPrefixConverter; text it cannot convert gives 0.0 rather
        /// than an error.
        /// </summary>
        public NumericType Value()
        {
            double result; 

            try
            {
                result = UnitPrefixConverter.ConvertToDouble(this.stringData);
            }
            catch (Exception)
            {
                result = 0.0;
            }

            return new NumericType(result);
        }

        /// <summary>
        /// Ordering follows string.CompareTo on the underlying text. Comparing with a
        /// non-StringType throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is StringType))
            {
                throw new ArgumentException("not same object.");
            }

            string leftValue = this.stringData;
            string rightValue = ((StringType)obj).stringData;
            return leftValue.CompareTo(rightValue);
        }

        public override bool Equals(object obj)
        {
            if (obj is StringType)
            {
                string leftValue = this.stringData;
                string rightValue = ((StringType)obj).stringData;
                return leftValue.Equals(rightValue);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The hash uses the underlying string, so texts that Equals treats as equal also hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.stringData.GetHashCode();
        }
        public override string ToString()
        {
            return this.stringData.ToString();
        }
    }
}
