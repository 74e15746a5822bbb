namespace Agilent.BELDEREX.Scripting
{
    /// <summary>
    /// interface indicating this type can get its rank value
    /// </summary>
    public interface IRankable
    {
        /// <summary>
        /// Gets the rank of this object
        /// </summary>
        int Rank
        {
            // Read-only; implementers expose the rank but callers cannot set it.
            get;
        }
    }
}
