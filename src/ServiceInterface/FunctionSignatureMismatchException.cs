namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// The arguments of a function call do not fit the function.
    /// </summary>
    public class FunctionSignatureMismatchException : ScriptingException
    {
        public FunctionSignatureMismatchException()
            : base("The arguments do not match the signature of the function.")
        {
        }
    }
}
