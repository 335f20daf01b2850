/*
 * Splits bunch types into two static lookup sets, one for the BPI send method and one for EDOK,
 * with no type listed in both.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PfrBunchTypeSendMethods
    {
        /// <summary>
        /// Unknown is in this set, so a bunch whose type was not recognized matches BPI when looked
        /// up here.
        /// </summary>
        public static HashSet<PfrBunchType> BpiBunchTypes { get; } = new HashSet<PfrBunchType>
            {
                PfrBunchType.Unknown,
                PfrBunchType.Adv,
                PfrBunchType.Adv1,
                PfrBunchType.Adv2,
                PfrBunchType.Adv3,
                PfrBunchType.Adv8,
                PfrBunchType.Adv6,
                PfrBunchType.Adv6_2,
                PfrBunchType.Szv,
                PfrBunchType.Szv1,
                PfrBunchType.Szv6,
                PfrBunchType.Szv6_3,
                PfrBunchType.Szv6_4,
                PfrBunchType.SzvK,
                PfrBunchType.Rsv1,
                PfrBunchType.Rsv2,
                PfrBunchType.Rv,
                PfrBunchType.Spv,
                PfrBunchType.Svv,
                PfrBunchType.Zpf,
                PfrBunchType.Dsv,
                PfrBunchType.RegistryDsv,
                PfrBunchType.Zvuk,
                PfrBunchType.Rsv1_6
            };

        /// <summary>
        /// These types appear only here; a bunch type absent from both sets matches neither method.
        /// </summary>
        public static HashSet<PfrBunchType> EdokBunchTypes { get; } = new HashSet<PfrBunchType>
            {
                PfrBunchType.Szv_Td,
                PfrBunchType.SzvM,
                PfrBunchType.Szv_Stag,
                PfrBunchType.Szv_Korr,
                PfrBunchType.Szv_Ish,
                PfrBunchType.Odv_1,
            };
    }
}
