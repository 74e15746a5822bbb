namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// An operator stands where it cannot be used.
    /// </summary>
    public class OperatorLocationErrorException : ScriptingException
    {
        public OperatorLocationErrorException(string operatorText)
            : base("The operator '" + operatorText + "' cannot stand at this place.")
        {
        }
    }
}
