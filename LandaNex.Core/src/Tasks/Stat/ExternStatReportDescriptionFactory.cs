/*
 * Builds the API description of a statistics report circulation. It reads the stored report
 * document, parses that document's content with the injected smart factory to get the GFV and
 * period code, and combines these with the report's own period bounds and OKPO and the
 * inspection's subject id.
 */
using System.IO;

using JetBrains.Annotations;

using KE.API.TransportObjects.DocflowDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class ExternStatReportDescriptionFactory : IDocflowDescriptionFactory<ExternStatReportDescription, IStatReportDC>
    {
        /// <summary>
        /// The factory is not null-checked here, so a null factory fails only when
        /// CreateDescription uses it.
        /// </summary>
        public ExternStatReportDescriptionFactory(IStatDocumentSmartFactory statDocumentSmartFactory)
        {
            this.statDocumentSmartFactory = statDocumentSmartFactory;
        }

        /// <summary>
        /// Period and OKPO come from the stored report, while GFV and period code are parsed from
        /// its content. Recipient is null when the circulation has no inspection.
        /// </summary>
        public ExternStatReportDescription CreateDescription(IStatReportDC dc)
        {
            IStatReportDocument document = dc.GetReport();
            // The content is parsed again on every call; no parsed document is kept between calls.
            LandaNexStatDocument statDocument = statDocumentSmartFactory.Create(document.GetContent().AsMemoryStream());
            string recipient = dc.Inspection?.SubjectId;
            return new ExternStatReportDescription
                {
                    Recipient = recipient,
                    GFV = statDocument.Gfv,
                    PeriodBegin = document.BeginPeriod,
                    PeriodEnd = document.EndPeriod,
                    PeriodCode = statDocument.PeriodCode,
                    OKPO = document.OKPO
                };
        }

        private readonly IStatDocumentSmartFactory statDocumentSmartFactory;
    }
}
