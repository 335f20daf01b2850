/*
 * Grouping kinds: a single bunch, a multi-bunch Adv6, Adv11 or Adv10 set, or an invalid group.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public enum PfrBunchGroupType
    {
        SingleBunch = 0,
        MultiAdv6 = 1,
        MultiAdv11 = 2,
        MultiAdv10 = 3,
        Invalid = 4,
    }
}
