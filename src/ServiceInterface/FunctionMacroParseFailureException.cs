namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// The formula of a function macro cannot be parsed.
    /// </summary>
    public class FunctionMacroParseFailureException : ScriptingException
    {
        public FunctionMacroParseFailureException(string label, string macroText, ScriptingException innerException)
            : base("The function macro '" + label + "' (" + macroText + ") cannot be parsed: " + innerException.Message, innerException)
        {
        }
    }
}
