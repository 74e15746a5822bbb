namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a named constant.
    /// </summary>
    public interface IConstant
    {
    }
}
