namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// Interface indicating that this class supports alternative comparison(not same as other IComparable)
    /// </summary>
    public interface IAlternativeComparable
    {
        /// <summary>
        /// compare with other value
        /// </summary>
        /// <param name="obj">object to be compared with</param>
        /// <returns>result of the comparison</returns>
        int CompareTo(object obj);
    }
}
