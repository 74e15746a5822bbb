namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting LogicalAnd opertion
    /// </summary>
    public interface ILogicalAnd
    {
        /// <summary>
        /// Do the logical and operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being anded value</returns>
        ILogicalAnd And(ILogicalAnd operand);
    }
}
