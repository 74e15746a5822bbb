namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a descriptor value.
    /// </summary>
    public interface IDescriptorType
    {
    }
}
