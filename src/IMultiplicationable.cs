namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting Multiplicationable opertion
    /// </summary>
    public interface IMultiplicationable
    {
        /// <summary>
        /// Do the multiplication operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being multiplied value</returns>
        IMultiplicationable Mul(IMultiplicationable operand);
    }
}
