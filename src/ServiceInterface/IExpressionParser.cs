namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of the parser that turns formula text into an expression.
    /// </summary>
    public interface IExpressionParser
    {
        /// <summary>
        /// Parse the formula against the objects of the pool.
        /// </summary>
        /// <param name="stringExpression">formula text</param>
        /// <param name="pool">pool of the named objects</param>
        /// <returns>parsed expression</returns>
        IExpression Parse(string stringExpression, IIdentifiableScriptObjectPool pool);
    }
}
