namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting LogicalNot opertion
    /// </summary>
    public interface ILogicalNot
    {
        /// <summary>
        /// Do the logical not operation
        /// </summary>
        /// <returns>result of being notted value</returns>
        ILogicalNot Not();
    }
}
