/*
 * Holds one settable flag that tells whether a value is valid; a qualifier made without an
 * argument is valid.
 */
namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// Validity flag of a measured value.
    /// </summary>
    public class ValidityQualifier : IValidityQualifier
    {
        private bool valid;

        public ValidityQualifier()
            : this(true)
        {
        }

        public ValidityQualifier(bool valid)
        {
            this.valid = valid;
        }

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }
    }
}
