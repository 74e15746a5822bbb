namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a text value.
    /// </summary>
    public interface IStringType
    {
    }
}
