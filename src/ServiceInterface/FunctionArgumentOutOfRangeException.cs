namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using System;

    /// <summary>
    /// A function argument is out of range.
    /// </summary>
    public class FunctionArgumentOutOfRangeException : FunctionAbendException
    {
        public FunctionArgumentOutOfRangeException(ArgumentOutOfRangeException innerException)
            : base("A function argument is out of range: " + innerException.Message, innerException)
        {
        }
    }
}
