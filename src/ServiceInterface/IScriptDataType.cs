namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a value handled by scripting.
    /// </summary>
    public interface IScriptDataType
    {
    }
}
