/*
 * Configures the generic parameter-equality checker to compare bunches by PfrRegistrationNumber,
 * passing a null second argument, a general message and a two-placeholder format message.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class RegNumbersEqualityChecker : PfrBunchesParametersEqualityChecker<string>
    {
        public RegNumbersEqualityChecker()
            : base(bunch => bunch.PfrRegistrationNumber,
                null,
                "Регистрационные номера ПФР всех пачек должны совпадать",
                "Отличаются рег. номера ПФР у пачки ({0}) и\nу большинства пачек в комплекте ({1})")
        {
        }
    }
}
