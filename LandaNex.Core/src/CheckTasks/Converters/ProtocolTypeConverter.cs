/*
 * Chooses the protocol type string for a checked document from the runtime interface of the dc and
 * the document kind. Report dcs are split further by IFnsReportTypeDetector into the IsNds branch
 * and the plain Fns534 branch. In every branch except Sfr, a Warrant document gets a warrant
 * protocol type and all other kinds get the main one.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class ProtocolTypeConverter : IProtocolTypeConverter
    {
        private readonly IFnsReportTypeDetector fnsReportTypeDetector;

        public ProtocolTypeConverter([NotNull] IFnsReportTypeDetector fnsReportTypeDetector)
        {
            this.fnsReportTypeDetector = fnsReportTypeDetector ?? throw new ArgumentNullException(nameof(fnsReportTypeDetector));
        }

        /// <summary>
        /// The checks run in order: IFns534ReportDC, then IFns534SubmissionDC, then ISfrReportDC,
        /// so an object implementing several interfaces takes the first match. A dc matching none
        /// of them throws WrongDCTypeArgumentException. Unlike the DCType switches in the other
        /// converters, this selection tests interfaces.
        /// </summary>
        public string GetProtocolType(LandaNexCheckDocument checkDocument, IDC dc)
        {
            if (checkDocument == null)
                throw new ArgumentNullException(nameof(checkDocument));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (dc is IFns534ReportDC report)
                return GetFnsProtocolType(checkDocument, report);
            if (dc is IFns534SubmissionDC submission)
                return GetFns534SubmissionProtocolType(checkDocument, submission);
            if (dc is ISfrReportDC)
                return "urn:protocol:sfr-report";
            throw new WrongDCTypeArgumentException(dc);
        }

        /// <summary>
        /// When IsNds is true, a warrant document gets "urn:protocol:warrant-check"; otherwise it
        /// gets "urn:protocol:fns534-report-warrant".
        /// </summary>
        private string GetFnsProtocolType(LandaNexCheckDocument checkDocument, IFns534ReportDC dc)
        {
            if (fnsReportTypeDetector.IsNds(dc))
                return GetNDSProtocolType(checkDocument);
            return GetFns534ProtocolType(checkDocument);
        }

        private string GetNDSProtocolType(LandaNexCheckDocument checkDocument)
        {
            if (checkDocument.DocumentType == LandaNexDocumentType.Warrant)
                return "urn:protocol:warrant-check";
            return "urn:protocol:main-check";
        }

        private string GetFns534ProtocolType(LandaNexCheckDocument checkDocument)
        {
            if (checkDocument.DocumentType == LandaNexDocumentType.Warrant)
                return "urn:protocol:fns534-report-warrant";
            return "urn:protocol:fns534-report";
        }

        /// <summary>
        /// Report and attachment documents both fall through to the message protocol type here.
        /// </summary>
        private string GetFns534SubmissionProtocolType(LandaNexCheckDocument checkDocument, IFns534SubmissionDC submissionDc)
        {
            if (checkDocument.DocumentType == LandaNexDocumentType.Warrant)
                return "urn:protocol:fns534-submission-warrant";
            return "urn:protocol:fns534-submission-message";
        }
    }
}
