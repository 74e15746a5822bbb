namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a parsed expression.
    /// </summary>
    public interface IExpression
    {
    }
}
