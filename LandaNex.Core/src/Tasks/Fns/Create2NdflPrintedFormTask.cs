/*
 * Builds an HTML printed form for a 2Ndfl report and attaches it to the report's document
 * circulation. The task is actual only for FNS report document circulations that the detector
 * classifies as Is2Ndfl_4_00001_OrLess. Execution takes the XSLT chosen for the report and
 * transforms the report content with it, then wraps the result as HTML. The HTML is encoded with
 * PrintedFormDocument.HtmlEncoding and stored as a printed-form document with status Done. After
 * that, the document circulation's read state is set to false.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class Create2NdflPrintedFormTask : Task
    {
        public Create2NdflPrintedFormTask(IDCManager dcManager, IPrintedFormXsltProvider printedFormXsltProvider, IXslTransformer xslTransformer, IFnsReportTypeDetector fnsReportTypeDetector)
        {
            this.dcManager = dcManager;
            this.printedFormXsltProvider = printedFormXsltProvider;
            this.xslTransformer = xslTransformer;
            this.fnsReportTypeDetector = fnsReportTypeDetector;
        }

        /// <summary>
        /// Loads the document circulation as a plain IDC, so that other kinds of document
        /// circulation reach IsSuitable2Ndfl and yield false instead of failing a cast.
        /// </summary>
        public override bool IsActual(IJob job)
        {
            var dc = ((IDCJob)job).GetDC<IDC>(dcManager);
            return base.IsActual(job) && IsSuitable2Ndfl(dc);
        }

        protected override object DoExecute(IJob job)
        {
            var fnsReportDc = ((IDCJob)job).GetDC<IFnsReportDC>(dcManager);
            var report = fnsReportDc.GetReport();
            var xSLT = printedFormXsltProvider.GetFor2Ndfl(report);
            var multimediaData = report.GetDocumentContent();
            // The raw transformation output is wrapped by XsltHelper.WrapToHtml before it is
            // encoded.
            var transform = XsltHelper.WrapToHtml(xslTransformer.Transform(multimediaData.GetData(), xSLT));
            // The bytes are produced with the same HtmlEncoding that PrintedFormDocument exposes,
            // and the content type is set to Html.
            dcManager.AddPrintedFormDocument(fnsReportDc, report, new MemoryData(PrintedFormDocument.HtmlEncoding.GetBytes(transform)), ContentType.Html, PrintFormStatus.Done);
            // Runs only after the printed form is added, so the read state is reset with the new
            // document already in place.
            dcManager.ChangeReadState(false, fnsReportDc);
            return fnsReportDc;
        }

        private bool IsSuitable2Ndfl(IDC dc)
        {
            var fnsDc = dc as IFnsReportDC;
            // A non-FNS document circulation short-circuits to false, and the detector is never
            // called for it.
            return fnsDc != null && fnsReportTypeDetector.Is2Ndfl_4_00001_OrLess(fnsDc);
        }

        private readonly IDCManager dcManager;
        private readonly IPrintedFormXsltProvider printedFormXsltProvider;
        private readonly IXslTransformer xslTransformer;
        private readonly IFnsReportTypeDetector fnsReportTypeDetector;
    }
}
