// The calculation namespace, named by a using directive; this library uses no type of it.
namespace Agilent.BELDEREX.DataModels.Calc
{
}
