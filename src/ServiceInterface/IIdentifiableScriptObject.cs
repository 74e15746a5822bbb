namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a script object that is identified by its label.
    /// </summary>
    public interface IIdentifiableScriptObject
    {
    }
}
