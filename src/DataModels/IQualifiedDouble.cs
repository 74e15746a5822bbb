namespace Agilent.BELDEREX.DataModels
{
    using System;

    /// <summary>
    /// A measured value with its validity. Arithmetic gives a new value, valid only when both
    /// operands are; CompareTo orders by value alone.
    /// </summary>
    public interface IQualifiedDouble : ICloneable, IComparable
    {
        double Value { get; }

        IValidityQualifier Validity { get; }

        IQualifiedDouble Add(IQualifiedDouble operand);

        IQualifiedDouble Sub(IQualifiedDouble operand);

        IQualifiedDouble Mul(IQualifiedDouble operand);

        IQualifiedDouble Div(IQualifiedDouble operand);
    }
}
