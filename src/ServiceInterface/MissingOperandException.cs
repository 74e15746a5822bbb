/*
 * Reports a missing operand, naming in its message the character position where the parser
 * expected one.
 */
namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// An operand is missing.
    /// </summary>
    public class MissingOperandException : ScriptingException
    {
        public MissingOperandException(int position)
            : base("An operand is missing at position " + position + ".")
        {
        }
    }
}
