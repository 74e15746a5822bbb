namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// Tells whether a measured value can be trusted.
    /// </summary>
    public interface IValidityQualifier
    {
        bool Valid { get; }
    }
}
