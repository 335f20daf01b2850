/*
 * Getter for a service-request form that appends service details to the F5 warrant properties.
 * GetPropertiesForWarrant runs the base logic first, then adds file id, creation date, service id,
 * response format, service description and sender name, INN and KPP. Two static tables turn
 * numeric codes read from the document into display text. PrizVidDocName is null for this form.
 */
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.Core;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterIon : PropertiesGetterF5
    {
        public PropertiesGetterIon(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, content, gfv, pr)
        {
        }

        public PropertiesGetterIon(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, reader, gfv, pr)
        {
        }

        protected override string PrizVidDocName { get { return null; } }

        /// <summary>
        /// serviceId is read once and used both for the raw ServiceId entry and for its
        /// description.
        /// </summary>
        protected override void GetPropertiesForWarrant(HashSet<PropEntry> entries)
        {
            base.GetPropertiesForWarrant(entries);
            string serviceId = reader.Read(Paths.InfEsnsService);
            // FileId is attempted only when ParsedIdFile exists, because its Guid is dereferenced.
            if (ParsedIdFile != null)
                entries.AddIfNotNull(PropertiesMain.FileId, ParsedIdFile.Guid);
            entries.AddIfNotNull(PropertiesMain.CreateDate, reader.Read(Paths.DocDate));
            entries.AddIfNotNull(PropertiesMain.ServiceId, serviceId);
            string responseFormat1 = reader.Read(Paths.RespFormat);
            entries.AddIfNotNull(PropertiesMain.ResponseFormat, GetResponseFormat(responseFormat1));

            entries.AddIfNotNull(PropertiesMain.ServiceDescription, GetServiceDescription(serviceId));
            // The sender name prefers SenderEntitied and falls back to the FIO at SenderPerson;
            // the INN follows the same entity-then-person order.
            entries.AddIfNotNull(PropertiesMain.SenderName, reader.Read(Paths.SenderEntitied) ?? GetFio(Paths.SenderPerson));
            entries.AddIfNotNull(PropertiesMain.SenderInnInside, reader.Read(Paths.SenderEntitledInn) ?? reader.Read(Paths.SenderPersonInn));
            entries.AddIfNotNull(PropertiesMain.SenderKppInside, reader.Read(Paths.SenderEntitledKpp));
        }

        /// <summary>
        /// Service codes 1 to 5 map to fixed description texts.
        /// </summary>
        private static readonly Dictionary<string, string> requestDescription = new Dictionary<string, string>
            {
                {"1", "Справка о состоянии расчетов по налогам, сборам, пеням и штрафам"},
                {"2", "Выписка операций по расчетам с бюджетом"},
                {"3", "Перечень налоговых деклараций (расчетов) и бухгалтерской отчетности"},
                {"4", "Акт сверки расчетов по налогам, сборам, пеням и штрафам"},
                {"5", "Справка об исполнении налогоплательщиком (плательщиком сборов, налоговым агентом) обязанности по уплате налогов, сборов, пеней, штрафов"},
            };

        /// <summary>
        /// Codes 1 to 4 map to the names RTF, XML, XLS and PDF.
        /// </summary>
        private static readonly Dictionary<string, string> responseFormat = new Dictionary<string, string>
            {
                {"1", "RTF"},
                {"2", "XML"},
                {"3", "XLS"},
                {"4", "PDF"}
            };

        /// <summary>
        /// Never returns null. An unknown or null code yields a fixed message with the code
        /// inserted (empty for null); for example, "7" gives a message ending in "7 (элемент
        /// 'КодЗапр').".
        /// </summary>
        private static string GetServiceDescription(string serviceId)
        {
            return serviceId != null && requestDescription.ContainsKey(serviceId) ? requestDescription[serviceId] : string.Format("Неизвестный вид услуги {0} (элемент 'КодЗапр').", serviceId);
        }

        /// <summary>
        /// A known code becomes its name, so "2" gives XML; anything else, including null, is
        /// returned unchanged.
        /// </summary>
        private static string GetResponseFormat(string responseFormat1)
        {
            return responseFormat1 != null && responseFormat.ContainsKey(responseFormat1) ? responseFormat[responseFormat1] : responseFormat1;
        }
    }
}
