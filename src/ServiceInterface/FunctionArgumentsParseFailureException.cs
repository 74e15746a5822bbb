/*
 * Builds the message for a function argument that cannot be parsed, naming the function and the
 * argument.
 */
namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// An argument of a function call cannot be parsed.
    /// </summary>
    public class FunctionArgumentsParseFailureException : ScriptingException
    {
        public FunctionArgumentsParseFailureException(string function, string argument)
            : base("The argument '" + argument + "' of the function '" + function + "' cannot be parsed.")
        {
        }

        /// <summary>
        /// Appends the inner exception's message and keeps it as the cause, so the deeper parse
        /// error stays visible.
        /// </summary>
        public FunctionArgumentsParseFailureException(string label, string argument, ScriptingException innerException)
            : base("The argument '" + argument + "' of the function '" + label + "' cannot be parsed: " + innerException.Message, innerException)
        {
        }
    }
}
