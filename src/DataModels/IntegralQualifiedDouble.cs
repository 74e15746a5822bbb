namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// A measured value that counts whole units; named so that XML can carry it.
    /// </summary>
    public class IntegralQualifiedDouble : QualifiedDoubleBase
    {
        public IntegralQualifiedDouble()
        {
        }
    }
}
