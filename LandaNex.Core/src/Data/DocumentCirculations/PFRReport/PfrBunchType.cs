namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Members have no explicit values, so inserting one shifts every later number; add new members
    /// at the end.
    /// </summary>
    public enum PfrBunchType
    {
        Unknown,
        Adv,
        Adv1,
        Adv2,
        Adv3,
        Adv8,
        Adv6,
        Adv6_2,
        Szv,
        SzvK,
        Szv1,
        Szv6,
        Szv6_3,
        Szv6_4,
        Szv_Stag,
        Szv_Korr,
        Szv_Ish,
        Odv_1,
        Szv_Td,
        /// <summary>
        /// ZeroBalancable marks the types that can be submitted as zero returns.
        /// </summary>
        [ZeroBalancable]Rsv1,   // Legacy: Пачки с Rsv1, после 16 января 2015 года приходят в уже в составе Rsv2 пакета, Rsv1 создать нельзя.
        [ZeroBalancable]Rsv2,
        Rv,
        Spv,
        Svv,
        Zpf,
        Dsv,
        RegistryDsv,
        Zvuk,
        [ZeroBalancable]Rsv1_6, // Legacy: Пачки с Rsv1_6, после 16 января 2015 года приходят в уже в составе Rsv2 пакета, Rsv1 создать нельзя.
        /// <summary>
        /// Last member; keep new members after this one to keep existing numbers.
        /// </summary>
        SzvM // ЗАСВ-М
    }
}
