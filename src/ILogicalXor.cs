namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting LogicalXor opertion
    /// </summary>
    public interface ILogicalXor
    {
        /// <summary>
        /// Do the logical xor operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being xored value</returns>
        ILogicalXor Xor(ILogicalXor operand);
    }
}
