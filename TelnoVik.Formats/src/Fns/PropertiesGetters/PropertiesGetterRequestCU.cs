/*
 * Getter for a CU request form whose taxpayer, document kind and extra properties come from fixed
 * Пок paths instead of the F5 lookups. TaxPayer picks a path suffix from gfv and throws when no
 * INN is found. PrizVidDoc maps a code to one of two labels, and the warrant step records only the
 * signer flag.
 */
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.Tools;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterRequestCU : PropertiesGetterF5
    {
        public PropertiesGetterRequestCU(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, content, gfv, pr)
        {
        }

        public PropertiesGetterRequestCU(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            :base(classificationProvider, reader, gfv, pr)
        {
        }

        public override TaxPayer TaxPayer
        {
            get
            {
                // gfv 106201 uses suffix 1 and every other gfv uses Р1, so the INN path is either
                // ИдНомПок1 or ИдНомПокР1.
                string suffix = gfv == 106201 ? "1" : "Р1";
                // A missing INN or KPP becomes an empty string. An empty INN then throws
                // DocumentFormatException, whereas the F5 getter returns an empty TaxPayer in that
                // case.
                string inn = reader.Read("ИдНомПок" + suffix) ?? "";
                string kpp = reader.Read("КПППок" + suffix) ?? "";
                if (string.IsNullOrEmpty(inn))
                    throw new DocumentFormatException("Не удалось определить информацию о налогоплательщике");

                return new TaxPayer(reader.Read("НаимПок" + suffix), inn, kpp);
            }
        }

        protected override string PrizVidDocName
        {
            get { return null; }
        }

        /// <summary>
        /// Codes 4, 5 and 6 give "корректирующий"; any other value, including null, gives
        /// "первичный".
        /// </summary>
        public override string PrizVidDoc
        {
            get
            {
                var prizVidDoc = reader.Read(Paths.RequestCuPrizVidDoc);
                switch(prizVidDoc)
                {
                    case "4":
                    case "5":
                    case "6":
                        return "корректирующий";
                    default:
                        return "первичный";
                }
            }
        }

        protected override HashSet<PropEntry> GetAdditionalProperties()
        {
            var propEntries = base.GetAdditionalProperties();
            // Added through Add even when the read returns null.
            propEntries.Add(new PropEntry("НомерДокНП", reader.Read(Paths.NomerDocNP)));
            return propEntries;
        }

        /// <summary>
        /// Replaces the F5 warrant logic without calling base, so only PrPodp is recorded.
        /// </summary>
        protected override void GetPropertiesForWarrant(HashSet<PropEntry> entries)
        {
            string priznakPodpisanta = reader.Read(Paths.PrPodp);
            if (!string.IsNullOrEmpty(priznakPodpisanta))
                entries.Add(new PropEntry(PropertiesMain.PrPodp, priznakPodpisanta));
        }
    }
}
