namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting Substractionable opertion
    /// </summary>
    public interface ISubstractionable
    {
        /// <summary>
        /// Do the subtraction operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being substracted value</returns>
        ISubstractionable Sub(ISubstractionable operand);
    }
}
