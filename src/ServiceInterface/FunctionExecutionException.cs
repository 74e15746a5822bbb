namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using Agilent.BELDEREX.Nls;

    /// <summary>
    /// A function failed; the message names the function.
    /// </summary>
    public class FunctionExecutionException : ScriptingException
    {
        public FunctionExecutionException(string label, NlsException innerException)
            : base("Function '" + label + "' failed: " + innerException.Message, innerException)
        {
        }
    }
}
