namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a built-in function.
    /// </summary>
    public interface IFunction
    {
    }
}
