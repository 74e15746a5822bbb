namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a named variable.
    /// </summary>
    public interface IVariable
    {
        /// <summary>
        /// Value held by the variable.
        /// </summary>
        IScriptDataType TypedValue { get; }
    }
}
