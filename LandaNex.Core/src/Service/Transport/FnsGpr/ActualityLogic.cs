/*
 * Combines two actualities: IsActual only if both are, NotActual if either is, otherwise
 * CanBeActual; for example, IsActual with CanBeActual gives CanBeActual.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public static class ActualityLogic
    {
        public static Actuality GetSum(Actuality actuality1, Actuality actuality2)
        {
            if (actuality1 == Actuality.IsActual && actuality2 == Actuality.IsActual)
                return Actuality.IsActual;
            if (actuality1 == Actuality.NotActual || actuality2 == Actuality.NotActual)
                return Actuality.NotActual;
            return Actuality.CanBeActual;
        }
    }
}
