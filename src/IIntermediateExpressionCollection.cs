namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Cache of the function macro expressions parsed for one formula.
    /// </summary>
    public interface IIntermediateExpressionCollection
    {
    }
}
