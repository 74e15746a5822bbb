namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// A measured value over the whole double range; the result type of the arithmetic.
    /// </summary>
    public class FullScaleQualifiedDouble : QualifiedDouble
    {
        public FullScaleQualifiedDouble()
        {
        }

        public FullScaleQualifiedDouble(double value)
            : base(value)
        {
        }

        public FullScaleQualifiedDouble(double value, ValidityQualifier validity)
            : base(value, validity)
        {
        }

        public static FullScaleQualifiedDouble Create(double value, bool valid)
        {
            return new FullScaleQualifiedDouble(value, new ValidityQualifier(valid));
        }
    }
}
