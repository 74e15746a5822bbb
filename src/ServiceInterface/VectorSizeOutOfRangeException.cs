namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// A vector would hold more values than allowed.
    /// </summary>
    public class VectorSizeOutOfRangeException : ScriptingException
    {
        public VectorSizeOutOfRangeException(int maxVectorSize)
            : base("A vector may hold at most " + maxVectorSize + " values.")
        {
        }
    }
}
