namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// The interface supporting Divisionable opertion
    /// </summary>
    public interface IDivisionable
    {
        /// <summary>
        /// Do the division operation
        /// </summary>
        /// <param name="operand">operand</param>
        /// <returns>result of being divided value</returns>
        IDivisionable Div(IDivisionable operand);
    }
}
