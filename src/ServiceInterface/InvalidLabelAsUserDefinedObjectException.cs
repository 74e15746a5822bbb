namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// A label is not allowed for an object that the user defines.
    /// </summary>
    public class InvalidLabelAsUserDefinedObjectException : ScriptingException
    {
        public InvalidLabelAsUserDefinedObjectException(string label, char invalidChar)
            : base(invalidChar == '\0'
                ? "An empty label is not allowed."
                : "The label '" + label + "' holds the invalid character '" + invalidChar + "'.")
        {
        }
    }
}
