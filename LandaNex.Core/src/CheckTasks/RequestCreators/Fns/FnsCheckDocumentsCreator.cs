/*
 * Assembles the ordered array of check documents for an IFns534ReportDC. The report always comes
 * first, then a warrant if one exists. Attachments come last, and only for forms the detector
 * classifies as Nds2015 or higher. Each part is produced by its own injected creator; this class
 * only decides which parts to include and in what order.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public class FnsCheckDocumentsCreator : IFnsCheckDocumentsCreator
    {
        public FnsCheckDocumentsCreator(
            [NotNull] IReportCheckDocumentCreator reportCheckDocumentCreator,
            [NotNull] IWarrantCheckDocumentCreator warrantCheckDocumentCreator,
            [NotNull] IAttachmentsCheckDocumentsCreator attachmentsCheckDocumentsCreator,
            [NotNull] IFnsReportTypeDetector fnsReportTypeDetector)
        {
            if(reportCheckDocumentCreator == null)
                throw new ArgumentNullException("reportCheckDocumentCreator");
            if(warrantCheckDocumentCreator == null)
                throw new ArgumentNullException("warrantCheckDocumentCreator");
            if(attachmentsCheckDocumentsCreator == null)
                throw new ArgumentNullException("attachmentsCheckDocumentsCreator");
            if(fnsReportTypeDetector == null)
                throw new ArgumentNullException("fnsReportTypeDetector");
            this.reportCheckDocumentCreator = reportCheckDocumentCreator;
            this.warrantCheckDocumentCreator = warrantCheckDocumentCreator;
            this.attachmentsCheckDocumentsCreator = attachmentsCheckDocumentsCreator;
            this.fnsReportTypeDetector = fnsReportTypeDetector;
        }

        public CheckDocumentDTO[] CreateFor(IFns534ReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            List<CheckDocumentDTO> checkDocuments = new List<CheckDocumentDTO>();

            // The report entry is added first and unconditionally, so the returned array is never
            // empty.
            CheckDocumentDTO reportCheckDocumentDTO = reportCheckDocumentCreator.CreateFor(dc);
            checkDocuments.Add(reportCheckDocumentDTO);

            // CreateOrDefaultFor signals a missing warrant with null. It is filtered out here so
            // the array never holds null entries.
            CheckDocumentDTO warrantCheckDocumentDTO = warrantCheckDocumentCreator.CreateOrDefaultFor(dc);
            if(warrantCheckDocumentDTO != null)
                checkDocuments.Add(warrantCheckDocumentDTO);

            // Attachments are collected only when the detector reports Nds2015 or higher. For
            // other forms they are skipped even if the dc contains them. Example: a dc with a
            // report, a warrant and two attachments yields four entries for such a form, but two
            // otherwise.
            if(IsFormCheckedWithAttachments(dc))
            {
                List<CheckDocumentDTO> attachmentsDocumentsDTOs = attachmentsCheckDocumentsCreator.CreateFor(dc);
                checkDocuments.AddRange(attachmentsDocumentsDTOs);
            }

            return checkDocuments.ToArray();
        }

        private bool IsFormCheckedWithAttachments(IFns534ReportDC dc)
        {
            return fnsReportTypeDetector.IsNds2015_OrHigher(dc);
        }

        private readonly IAttachmentsCheckDocumentsCreator attachmentsCheckDocumentsCreator;
        private readonly IReportCheckDocumentCreator reportCheckDocumentCreator;
        private readonly IWarrantCheckDocumentCreator warrantCheckDocumentCreator;
        private readonly IFnsReportTypeDetector fnsReportTypeDetector;
    }
}
