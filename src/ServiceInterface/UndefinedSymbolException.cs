namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// A name in the formula is not defined.
    /// </summary>
    public class UndefinedSymbolException : ScriptingException
    {
        public UndefinedSymbolException(string symbol)
            : base("The symbol '" + symbol + "' is not defined.")
        {
        }
    }
}
