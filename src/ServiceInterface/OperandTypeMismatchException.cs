namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// The operand types do not fit an operator.
    /// </summary>
    public class OperandTypeMismatchException : ScriptingException
    {
        public OperandTypeMismatchException(string operatorText)
            : base("The operand types do not match the operator '" + operatorText + "'.")
        {
        }
    }
}
