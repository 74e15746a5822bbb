namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// interface to calculate power of value
    /// </summary>
    public interface IPowerable
    {
        /// <summary>
        /// Do the pow operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being powered value</returns>
        IPowerable Pow(IPowerable operand);
    }
}
