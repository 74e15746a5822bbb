/*
 * Reports a label holding a forbidden character: the constructor builds the message from the label
 * and the character, and also keeps both so the Label and InvalidChar properties can hand them
 * back unchanged.
 */
namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// A label holds a character that no label may hold.
    /// </summary>
    public class InvalidLabelAsSystemDefinedObjectException : ScriptingException
    {
        private string label;
        private char invalidChar;

        public InvalidLabelAsSystemDefinedObjectException(string label, char invalidChar)
            : base("The label '" + label + "' holds the invalid character '" + invalidChar + "'.")
        {
            this.label = label;
            this.invalidChar = invalidChar;
        }

        public string Label
        {
            get { return label; }
        }

        public char InvalidChar
        {
            get { return invalidChar; }
        }
    }
}
