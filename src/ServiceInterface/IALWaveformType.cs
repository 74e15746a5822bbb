namespace Agilent.BELDEREX.Scripting.ServiceInterface
{
    /// <summary>
    /// Interface of a waveform value.
    /// </summary>
    public interface IALWaveformType
    {
    }
}
