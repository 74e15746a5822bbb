namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using System;

    /// <summary>
    /// A function stopped on an error of its own; the inner exception is the cause.
    /// </summary>
    public class FunctionAbendException : ScriptingException
    {
        public FunctionAbendException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
