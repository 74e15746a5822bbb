namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using System;

    /// <summary>
    /// A function argument is not acceptable.
    /// </summary>
    public class FunctionArgumentException : FunctionAbendException
    {
        public FunctionArgumentException(ArgumentException innerException)
            : base("A function argument is not acceptable: " + innerException.Message, innerException)
        {
        }
    }
}
