namespace Agilent.BELDEREX.DataModels
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Base of the measured values. Arithmetic gives a new FullScaleQualifiedDouble that is valid
    /// only when both operands are; NaN and infinities follow IEEE rules.
    /// </summary>
    public abstract class QualifiedDoubleBase : IQualifiedDouble
    {
        private double value;
        private ValidityQualifier validity;

        protected QualifiedDoubleBase()
            : this(0.0, new ValidityQualifier(true))
        {
        }

        protected QualifiedDoubleBase(double value, ValidityQualifier validity)
        {
            this.value = value;
            // A plain copy of the flag, so that the value writes to XML whatever flag was given.
            this.validity = new ValidityQualifier(validity.Valid);
        }

        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public ValidityQualifier Validity
        {
            get { return validity; }
            set { validity = value; }
        }

        IValidityQualifier IQualifiedDouble.Validity
        {
            get { return validity; }
        }

        public QualifiedDoubleBase Add(QualifiedDoubleBase operand)
        {
            return Result(value + operand.Value, operand);
        }

        public QualifiedDoubleBase Sub(QualifiedDoubleBase operand)
        {
            return Result(value - operand.Value, operand);
        }

        public QualifiedDoubleBase Mul(QualifiedDoubleBase operand)
        {
            return Result(value * operand.Value, operand);
        }

        public QualifiedDoubleBase Div(QualifiedDoubleBase operand)
        {
            return Result(value / operand.Value, operand);
        }

        IQualifiedDouble IQualifiedDouble.Add(IQualifiedDouble operand)
        {
            return Result(value + operand.Value, operand);
        }

        IQualifiedDouble IQualifiedDouble.Sub(IQualifiedDouble operand)
        {
            return Result(value - operand.Value, operand);
        }

        IQualifiedDouble IQualifiedDouble.Mul(IQualifiedDouble operand)
        {
            return Result(value * operand.Value, operand);
        }

        IQualifiedDouble IQualifiedDouble.Div(IQualifiedDouble operand)
        {
            return Result(value / operand.Value, operand);
        }

        private QualifiedDoubleBase Result(double result, IQualifiedDouble operand)
        {
            return FullScaleQualifiedDouble.Create(result, validity.Valid && operand.Validity.Valid);
        }

        /// <summary>
        /// Orders by value alone; NaN comes before every number.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is IQualifiedDouble))
            {
                throw new ArgumentException("not same object.");
            }
            return value.CompareTo(((IQualifiedDouble)obj).Value);
        }

        /// <summary>
        /// Deep copy of the same runtime type.
        /// </summary>
        public object Clone()
        {
            QualifiedDoubleBase copy = (QualifiedDoubleBase)MemberwiseClone();
            copy.validity = new ValidityQualifier(validity.Valid);
            return copy;
        }

        /// <summary>
        /// Equal when the values and the validity are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            IQualifiedDouble other = obj as IQualifiedDouble;
            return other != null && value.Equals(other.Value) && validity.Valid == other.Validity.Valid;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
