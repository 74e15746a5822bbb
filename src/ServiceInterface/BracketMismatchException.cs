namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// The brackets of the formula do not pair.
    /// </summary>
    public class BracketMismatchException : ScriptingException
    {
        public BracketMismatchException()
            : base("The brackets do not match.")
        {
        }
    }
}
