/*
 * Wraps the single SFR report check document in an array, giving SFR circulations the same
 * array-of-documents shape as the other check requests. It adds no documents of its own.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public class SfrReportCheckDocumentsCreator : ISfrReportCheckDocumentsCreator
    {
        private readonly ISfrReportCheckDocumentCreator reportCheckDocumentCreator;

        public SfrReportCheckDocumentsCreator([NotNull] ISfrReportCheckDocumentCreator reportCheckDocumentCreator)
        {
            this.reportCheckDocumentCreator = reportCheckDocumentCreator ?? throw new ArgumentNullException(nameof(reportCheckDocumentCreator));
        }

        public CheckDocumentDTO[] CreateCheckDocuments([NotNull] ISfrReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Exactly one element is produced. Any exception from the report creator, such as a
            // failed upload, passes through unchanged.
            return new[]
                   {
                       reportCheckDocumentCreator.CreateFor(dc)
                   };
        }
    }
}
