namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting Additionable opertion
    /// </summary>
    public interface IAdditionable
    {
        /// <summary>
        /// Do the addition operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being added value</returns>
        IAdditionable Add(IAdditionable operand);
    }
}
