namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// A named item with a description and a tag.
    /// </summary>
    public interface IDescriptor
    {
        string Name { get; }
    }
}
