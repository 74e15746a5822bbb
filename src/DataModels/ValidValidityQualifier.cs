namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// Flag of a valid value.
    /// </summary>
    public class ValidValidityQualifier : ValidityQualifier
    {
        public ValidValidityQualifier()
            : base(true)
        {
        }
    }
}
