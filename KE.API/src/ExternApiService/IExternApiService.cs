using KE.API.TransportObjects;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The Extern API v1: content loading, docflows by kind, news.
    /// </summary>
    public interface IExternApiService
    {
        IExternApiLoadService LoadContentService { get; }

        IExternApiNewsService NewsService { get; }

        IExternApiStatReportService StatReportService { get; }

        IExternApiFns534ReportService Fns534ReportService { get; }

        IExternApiFns534IonService Fns534IonService { get; }

        IExternApiDocflowService GetDocflowService(ExternDocFlowEnum docflowType);
    }
}
