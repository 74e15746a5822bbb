namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a function macro, a label standing for a formula.
    /// </summary>
    public interface IFunctionMacro
    {
    }
}
