namespace Agilent.BELDEREX.Nls
{
    using System;

    /// <summary>
    /// Base of the exceptions whose message is shown to the user.
    /// </summary>
    public class NlsException : Exception
    {
        public NlsException(string message)
            : base(message)
        {
        }

        public NlsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
