/*
 * Groups the pieces of the v2 client: one docflow service per kind, typed by that kind's
 * description, checkers for five kinds only (none for pfr-report or sfr-report), and a loader of
 * transaction contents.
 */
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The Extern API v2: docflows by kind, their checks and content loading.
    /// </summary>
    public interface IExternDocflowsApiV2Service
    {
        IApiDocflowService<Fns534ReportDocflowDescription> Fns534ReportServiceApi { get; }

        IApiDocflowService<Fns534SubmissionDocflowDescription> Fns534SubmissionServiceApi { get; }

        IApiDocflowService<FnsIonReportDocflowDescription> FnsIonReportServiceApi { get; }

        IApiDocflowService<PfrReportDocflowDescription> PfrReportServiceApi { get; }

        IApiDocflowService<SfrReportDocflowDescription> SfrReportServiceApi { get; }

        IApiDocflowService<StatReportDocflowDescription> StatReportServiceApi { get; }

        IApiDocflowService<Fss4ReportDocflowDescription> Fss4ReportServiceApi { get; }

        IExternDocflowApiV2Checker StatReportDocflowChecker { get; }

        /// <summary>
        /// In the shown implementation this checker works on kind "fns-ion-report".
        /// </summary>
        IExternDocflowApiV2Checker Fns534IonDocflowChecker { get; }

        IExternDocflowApiV2Checker Fns534ReportDocflowChecker { get; }

        IExternDocflowApiV2Checker Fns534SubmissionDocflowChecker { get; }

        /// <summary>
        /// In the shown implementation this checker works on kind "fss4-report".
        /// </summary>
        IExternDocflowApiV2Checker FssReportDocflowChecker { get; }

        IExternApiLoadService LoadService { get; }
    }
}
