/*
 * Inventory getter that replaces the F5 warrant logic instead of extending it. It records only the
 * PrOtpr and PrPodp entries, each only when its read value is non-empty.
 */
using System.Collections.Generic;
using System.IO;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterInventory : PropertiesGetterF5
    {
        public PropertiesGetterInventory(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, content, gfv, pr)
        {
        }

        public PropertiesGetterInventory(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, reader, gfv, pr)
        {
        }

        /// <summary>
        /// Does not call base, so FormWithRepresentative and BossName are never added here, and
        /// PrPodp is read from Paths.PrPodp alone, without the PrPodpUP fallback.
        /// </summary>
        protected override void GetPropertiesForWarrant(HashSet<PropEntry> entries)
        {
            //в инвентаризации есть такой реквизит, и его надо везти
            string prizOtprUP = reader.Read(Paths.PrizOtprUP);
            if (!string.IsNullOrEmpty(prizOtprUP))
                entries.Add(new PropEntry(PropertiesMain.PrOtpr, prizOtprUP));

            string priznakPodpisanta = reader.Read(Paths.PrPodp);
            if (!string.IsNullOrEmpty(priznakPodpisanta))
                entries.Add(new PropEntry(PropertiesMain.PrPodp, priznakPodpisanta));
        }
    }
}
