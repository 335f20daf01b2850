/*
 * Names and previews FNS reports. The save name is taken from the report's own file name or,
 * failing that, from a plain cp866 confirmation in the same circulation, and it is cached once
 * found.
 */
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ReportContentPreview;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Fns
{
    [RepresentationFor(typeof(Report))]
    [UsedImplicitly]
    public class ReportGuiRepresentation : DocumentGuiRepresentation
    {
        /// <summary>
        /// Takes the preview provider from the container and delegates to the full constructor.
        /// </summary>
        [UsedImplicitly]
        public ReportGuiRepresentation(IReport report, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
            : this(report, KEContainer.Instance.Get<IReportContentPreviewProvider>(), documentViewInfoFactory, printPossibilityDetector)
        {
        }

        public ReportGuiRepresentation(IReport report, IReportContentPreviewProvider previewProvider, [NotNull] IDocumentViewInfoFactory documentViewInfoFactory, [NotNull] IPrintPossibilityDetector printPossibilityDetector)
            : base(report, documentViewInfoFactory, printPossibilityDetector)
        {
            this.report = report;
            this.previewProvider = previewProvider;
        }

        public override FilenameInfo FilenameInfo
        {
            get
            {
                return new FilenameInfo(GetSaveFilename());
            }
        }

        protected override IDocumentViewInfo GetDocumentViewInfoInternal()
        {
            // A report without a preview yields null, and a null preview is passed on to the view
            // info.
            var preview = previewProvider.GetOrDefault(report);
            return new DocumentViewInfoFactory().Create(report, preview != null ? preview.Preview : null);
        }

        private string GetSaveFilename()
        {
            // Once a name is found it is reused. If neither source gives one, the field stays null
            // and lookup is retried on the next call.
            if (probablySavingFileMask == null)
            {
                if (!string.IsNullOrEmpty(report.FileName))
                    probablySavingFileMask = report.FileName;
                else
                {
                    var confirmation = report.DC.FindDocument<Confirmation>();
                    // Only text (cp866) confirmations are parsed, since other content types would not
                    // match the parser.
                    if (confirmation != null && confirmation.ContentType == LandaNex.Core.Data.DocumentCirculations.ContentType.Plain866)
                        probablySavingFileMask = new LandaNex.Core.Data.DocumentCirculations.MNSReport.ConfirmationContentParser(confirmation.GetContent()).ReportName;
                }
            }
            // The fallback name is returned but never cached.
            return probablySavingFileMask ?? "Безымянный";
        }

        private readonly IReport report;
        private readonly IReportContentPreviewProvider previewProvider;
        /// <summary>
        /// Holds the cached save name; it is null until a lookup succeeds.
        /// </summary>
        private string probablySavingFileMask;
    }
}
