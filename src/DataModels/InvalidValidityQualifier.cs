namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// Flag of an invalid value.
    /// </summary>
    public class InvalidValidityQualifier : ValidityQualifier
    {
        public InvalidValidityQualifier()
            : base(false)
        {
        }
    }
}
