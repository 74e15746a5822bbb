namespace Agilent.BELDEREX.DataModels
{
    /// <summary>
    /// A whole-unit measured value shown under an alias; named so that XML can carry it.
    /// </summary>
    public class IntegralQualifiedDoubleWithAlias : IntegralQualifiedDouble
    {
        public IntegralQualifiedDoubleWithAlias()
        {
        }
    }
}
