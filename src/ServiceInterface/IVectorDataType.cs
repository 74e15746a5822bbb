namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    using Agilent.BELDEREX.DataModels;

    /// <summary>
    /// Interface of a table of measured values.
    /// </summary>
    public interface IVectorDataType
    {
        /// <summary>
        /// Element index1 of vector index2.
        /// </summary>
        IQualifiedDouble this[int index1, int index2] { get; set; }
    }
}
