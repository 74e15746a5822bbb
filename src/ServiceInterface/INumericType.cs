namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a numeric value.
    /// </summary>
    public interface INumericType
    {
    }
}
