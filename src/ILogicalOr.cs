namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting ILogicalOr opertion
    /// </summary>
    public interface ILogicalOr
    {
        /// <summary>
        /// Do the logical or operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being ored value</returns>
        ILogicalOr Or(ILogicalOr operand);
    }
}
