namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// An operator is missing between two operands.
    /// </summary>
    public class MissingOperatorException : ScriptingException
    {
        public MissingOperatorException(int position)
            : base("An operator is missing at position " + position + ".")
        {
        }
    }
}
