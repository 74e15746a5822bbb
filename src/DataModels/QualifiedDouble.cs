namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// A measured value; a bare number is valid.
    /// </summary>
    public class QualifiedDouble : QualifiedDoubleBase
    {
        public QualifiedDouble()
        {
        }

        public QualifiedDouble(double value)
            : base(value, new ValidityQualifier(true))
        {
        }

        public QualifiedDouble(double value, ValidityQualifier validity)
            : base(value, validity)
        {
        }
    }
}
