namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using System;
    using Agilent.BELDEREX.Nls;

    /// <summary>
    /// Base of the errors found while parsing, checking or evaluating a formula.
    /// </summary>
    public class ScriptingException : NlsException
    {
        public ScriptingException(string message)
            : base(message)
        {
        }

        public ScriptingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
