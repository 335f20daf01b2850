namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
{
    public interface IOnEventExceptionAdapterFactory<TEvent> where TEvent : class, TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEvent
    {
        [JetBrains.Annotations.NotNull]
        ISubscriberAdaptersComposer<TEvent> ByHandler(
            [JetBrains.Annotations.NotNull] System.Action<System.Exception> exceptionHandler);

        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> GetSubscriber(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> parentEventSubscriber);

        [JetBrains.Annotations.NotNull]
        ISubscriberAdaptersComposer<TEvent> Ignore { get; }

        [JetBrains.Annotations.NotNull]
        ISubscriberAdaptersComposer<TEvent> ByDefault { get; }
    }

    public interface ISubscriberAdaptersComposer<TEvent> where TEvent : class, TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEvent
    {
        void Subscribe([JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> eventSubscriber);

        [JetBrains.Annotations.NotNull]
        ISubscriberAdaptersComposer<TEvent> InContext([JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.ISynchronizationContext anSynchronizationContext);

        [JetBrains.Annotations.NotNull]
        ISubscriberAdaptersComposer<TEvent> FilteredBy([JetBrains.Annotations.NotNull] System.Func<TEvent, bool> predicate);

        [JetBrains.Annotations.NotNull]
        IOnEventExceptionAdapterFactory<TEvent> OnException { get; }

        [JetBrains.Annotations.NotNull]
        ISubscriberAdaptersComposer<TEvent> WeakReference { get; }
    }

    public interface ISubscribersAdaptersFactory<TEvent> where TEvent : class, TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEvent
    {
        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> ThreadSafe(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> eventSubscriber,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.ISynchronizationContext synchronizationContext);

        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors.IWeakReferenceEventNotifyAdapter<TEvent> WeakReference(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> eventSubscriber);

        [JetBrains.Annotations.NotNull]
        IOnEventExceptionAdapterFactory<TEvent> OnException(
            [JetBrains.Annotations.NotNull] ISubscriberAdaptersComposer<TEvent> adaptersComposer);

        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> FilterBy(
            [JetBrains.Annotations.NotNull] System.Func<TEvent, bool> predicate,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> eventSubscriber);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors
{
    public interface IWeakReferenceEventNotifyAdapter<TEvent> : TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEventSubscriber<TEvent> where TEvent : class, TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier.IEvent
    {
        void WhenSubscriberIsCollected([JetBrains.Annotations.NotNull] System.Action subscriberCollectedHandler);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations
{
    public interface IOrganizationInfoCreator
    {
        [JetBrains.Annotations.NotNull]
        KE.API.AbonentsService.Organizatons.OrganizationInfo Create(
            [JetBrains.Annotations.NotNull] Kontur.LandaNex.Api.Client.V1.Organizations.POCOs.OrganizationDto organizationDto,
            [JetBrains.Annotations.NotNull] Kontur.LandaNex.Api.Client.V1.Accounts.POCOs.AccountDto account);

        [JetBrains.Annotations.NotNull]
        KE.API.AbonentsService.Organizatons.OrganizationInfo Create(
            [JetBrains.Annotations.NotNull] Kontur.LandaNex.Api.Client.V1.Organizations.POCOs.OrganizationDto organizationDto,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account);
    }

    public interface IOrganizationPfrRequisitesCreator
    {
        [JetBrains.Annotations.CanBeNull]
        KE.API.AbonentsService.Organizatons.OrganizationPfrRequisites CreateOrDefault([
            JetBrains.Annotations.NotNull] Kontur.LandaNex.Api.Client.V1.Organizations.POCOs.OrganizationDto organizationDto);
    }

    public interface IOrganizationStatRequisitesCreator
    {
        KE.API.AbonentsService.Organizatons.OrganizationStatRequisites CreateOrDefault([
            JetBrains.Annotations.NotNull] Kontur.LandaNex.Api.Client.V1.Organizations.POCOs.OrganizationDto organizationDto);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Receiving
{
    public interface IOrganizationInfoProvider
    {
        [JetBrains.Annotations.NotNull]
        KE.API.AbonentsService.Organizatons.OrganizationInfo Get(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
            System.Guid organizationId);

        [JetBrains.Annotations.NotNull]
        KE.API.AbonentsService.Organizatons.OrganizationInfo Get(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
            [JetBrains.Annotations.NotNull] string inn,
            [JetBrains.Annotations.CanBeNull] string kpp = null);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Saving
{
    public interface IOrganizationSaver
    {
        void Save(
                TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
                KE.API.AbonentsService.Organizatons.OrganizationInfo organizationInformation);
    }

    public interface IOrganizationSavingService
    {
        bool TryGetAndSaveOrganization(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account, 
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.InnKpp organizationInnKpp);

        bool TryGetAndSaveOrganization(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account, 
            System.Guid organizationId);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public interface IFSprinterClientFactory
    {
        [JetBrains.Annotations.NotNull]
        KE.API.FSPrinterV3.IFSPrinterClientV3 Create([
            JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount acoount);
    }

    public interface IPrintRequestBuilder
    {
        KE.API.FSprinterV3.TransportObjects.PrintRequest Build(
            KE.API.FSprinterV3.TransportObjects.InputContent fuf,
            TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            KE.API.FSprinterV3.TransportObjects.Priority priority,
            int? printedFormLifetimeInDays);
    }

    public interface IPrintResultCreator
    {
        [JetBrains.Annotations.NotNull]
        PrintResult GetExecutingOrCompletedPrintResultFor(
            [JetBrains.Annotations.NotNull] KE.API.FSprinterV3.TransportObjects.PrintTask printTask);

        [JetBrains.Annotations.NotNull]
        PrintResult GetFailedPrintResultFor(
            [JetBrains.Annotations.NotNull] KE.API.FSprinterV3.TransportObjects.PrintTask printTask);

        [JetBrains.Annotations.NotNull]
        PrintResult GetFailedPrintResult(
            System.Guid taskId,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions.FSPrinterServiceException exception);
    }

    public interface IPrintedFormManager
    {
        void RemovePreviousPrintedFormInfo(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc, 
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);

        TelnoVik.GARLENOR.LandaNex.Core.Data.PrintedFormOrder CreateFormOrder(
            System.Guid taskId,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);

        void AddFailedPrintedForm(
            TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc,
            TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PrintFormStatus status);
    }

    public interface IPrintedFormTaskPriorityDetector
    {
        bool IsLowPriority(TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc);
    }

    public interface IPrintedFormXsltProvider
    {
        string GetFor2Ndfl(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport report);
    }

    public interface IPrintedFormsClient
    {
        [JetBrains.Annotations.NotNull]
        PrintResult StartPrint([
            JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            KE.API.FSprinterV3.TransportObjects.Priority priority);

        [JetBrains.Annotations.NotNull]
        PrintResult GetPrintResult(System.Guid taskId);
    }

    public interface IPrintedFormsClientFactory
    {
        [JetBrains.Annotations.NotNull]
        IPrintedFormsClient Create([JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account);
    }

    public interface IPrintedFormsErrorProcessor
    {
        void Process(
            System.Guid dcId,
            System.Guid documentId,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions.IPrintedFormsException error);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public interface INdfl2StampInfoKoHelper
    {
        bool DocumentIsNdfl2ResultDocument(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);

        TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument FindResultDocument(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc);

        KE.API.FSprinterV3.TransportObjects.ProtocolStatus GetProtocolStatus(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);
    }

    public interface IStampInfoKoCreator
    {
        [JetBrains.Annotations.CanBeNull]
        KE.API.FSprinterV3.TransportObjects.StampInfoKO Create(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc);

        TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType DCType { get; }
    }

    public interface IStampInfoNpCreator
    {
        [JetBrains.Annotations.CanBeNull]
        KE.API.FSprinterV3.TransportObjects.StampInfoNP Create(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);
    }

    public interface IStampSignDateTimeProvider
    {
        System.DateTime? GetOrDefault(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ReportContentPreview
{
    public interface IReportContentPreviewCreator
    {
        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReportContentPreview Create(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);

        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReportContentPreview Create(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            [JetBrains.Annotations.NotNull] System.Text.Encoding encoding);
    }

    public interface IReportContentPreviewDetector
    {
        bool CanHaveReportContentPreview(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);
    }

    public interface IReportContentPreviewProvider
    {
        [JetBrains.Annotations.CanBeNull]
        TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReportContentPreview GetOrDefault(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public interface IInstanceInfoUpdater
    {
        void Update([JetBrains.Annotations.NotNull] Reporting.Api.Client.ReportingApiClient reportingApiClient);
    }

    public interface IReportingApiClientFactory
    {
        [JetBrains.Annotations.NotNull]
        Reporting.Api.Client.IReportingApiClient Create();
    }

    public interface IReportingApiClientHolder
    {
        [JetBrains.Annotations.NotNull]
        Reporting.Api.Client.IReportingApiClient GetClient();
        void Flush();
    }

    public interface IReportingApiHttpRequestParamsCreator
    {
        [JetBrains.Annotations.NotNull]
        KE.API.Tools.Http.IHttpRequestParams Create(
            [JetBrains.Annotations.CanBeNull] System.Collections.Generic.IEnumerable<Reporting.Api.Client.Http.IHttpHeader> headers);
    }

    public interface IReportingApiHttpSenderFactory
    {
        [JetBrains.Annotations.NotNull]
        Reporting.Api.Client.Http.IHttpSender Create();
    }

    public interface IReportingClient
    {
        void TrySendError(
            [JetBrains.Annotations.NotNull] System.Exception exception);

        void TrySendEvent(
            [JetBrains.Annotations.NotNull] Reporting.Api.Models.Info.EventInfo eventInfo);
    }

    public interface IReportingHttpConnectorFactory
    {
        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http.IHttpConnector Create();
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ExchangePackageCompletedEventHandler(object sender, ExchangePackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ExchangePackageWithLandaNexVersionVerificationCompletedEventHandler(object sender, ExchangePackageWithLandaNexVersionVerificationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_CheckIonRequestExtendedCompletedEventHandler(object sender, FNS534_CheckIonRequestExtendedCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_CheckReportCompletedEventHandler(object sender, FNS534_CheckReportCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_CheckReportExtendedCompletedEventHandler(object sender, FNS534_CheckReportExtendedCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_GetIonPackageCompletedEventHandler(object sender, FNS534_GetIonPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_GetPackageCompletedEventHandler(object sender, FNS534_GetPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_GetWarrantInfoCompletedEventHandler(object sender, FNS534_GetWarrantInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_SendIonPackageCompletedEventHandler(object sender, FNS534_SendIonPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS534_SendPackageCompletedEventHandler(object sender, FNS534_SendPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FNS_GetInspectionExchangeModeCompletedEventHandler(object sender, FNS_GetInspectionExchangeModeCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FindContactDetailsCompletedEventHandler(object sender, FindContactDetailsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void FindContactsCompletedEventHandler(object sender, FindContactsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_CreateFileNameCompletedEventHandler(object sender, GPR_CreateFileNameCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_FindCertCompletedEventHandler(object sender, GPR_FindCertCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_GetInspCertCompletedEventHandler(object sender, GPR_GetInspCertCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_GetPackageCompletedEventHandler(object sender, GPR_GetPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_GetUserCertCompletedEventHandler(object sender, GPR_GetUserCertCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_SendPackageCompletedEventHandler(object sender, GPR_SendPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GPR_ShouldSendViaGPRCompletedEventHandler(object sender, GPR_ShouldSendViaGPRCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetAuthServiceUrlCompletedEventHandler(object sender, GetAuthServiceUrlCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void GetProviderVersionCompletedEventHandler(object sender, GetProviderVersionCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ION_GetPackageCompletedEventHandler(object sender, ION_GetPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ION_SendPackageCompletedEventHandler(object sender, ION_SendPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void LandaNexNeedsUpdateCompletedEventHandler(object sender, LandaNexNeedsUpdateCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void LETTER_GetPackageCompletedEventHandler(object sender, LETTER_GetPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void LETTER_SendPackageCompletedEventHandler(object sender, LETTER_SendPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_FindUpfrCompletedEventHandler(object sender, PFR_FindUpfrCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetDCNewsForOrganizationsCompletedEventHandler(object sender, PFR_GetDCNewsForOrganizationsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetDCNewsForOrganizationsNewCompletedEventHandler(object sender, PFR_GetDCNewsForOrganizationsNewCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetLetterDCNewsForOrganizationsCompletedEventHandler(object sender, PFR_GetLetterDCNewsForOrganizationsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetLetterPackageCompletedEventHandler(object sender, PFR_GetLetterPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetOrganizationListCompletedEventHandler(object sender, PFR_GetOrganizationListCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetPackageCompletedEventHandler(object sender, PFR_GetPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetPackageNewCompletedEventHandler(object sender, PFR_GetPackageNewCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetRegistrationRequestTextCompletedEventHandler(object sender, PFR_GetRegistrationRequestTextCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_GetUpfrListCompletedEventHandler(object sender, PFR_GetUpfrListCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_RegisterOrganizationCompletedEventHandler(object sender, PFR_RegisterOrganizationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_Send56FLPackageCompletedEventHandler(object sender, PFR_Send56FLPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_SendLetterPackageCompletedEventHandler(object sender, PFR_SendLetterPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_SendPackageCompletedEventHandler(object sender, PFR_SendPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PFR_SendRsvSzvPackageCompletedEventHandler(object sender, PFR_SendRsvSzvPackageCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void PostStatisticsCompletedEventHandler(object sender, PostStatisticsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void RequestInformation2CompletedEventHandler(object sender, RequestInformation2CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void RequestInformationCompletedEventHandler(object sender, RequestInformationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void UtcNowCompletedEventHandler(object sender, UtcNowCompletedEventArgs e);
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public interface ICertificatesProvider
    {
        TelnoVik.GARLENOR.Cryptography.Certificate[] GetCertificates(ISubjectDetailsCacheService subjectDetailsCacheService);
    }

    public interface IContentEncryptor
    {
        [JetBrains.Annotations.NotNull]
        TelnoVik.GARLENOR.LandaNex.Tools.Data.IDataWithSize Encrypt(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.Data.IDataWithSize contentToEncrypt,
            KE.API.TransportObjects.ExternEncryptionEnum encryptionType);
    }

    public delegate TDocument CreateDocument<TDocument>(
                TelnoVik.GARLENOR.LandaNex.Core.Data.IDocumentContent documentContent,
                TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ContentType contentType)
                where TDocument : TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument;

    public interface IDCStatusUpdater<in TDC> where TDC : TelnoVik.GARLENOR.LandaNex.Core.Data.IDC
    {
        void UpdateDCStatus(TDC dc);

        void UpdateDCStatus(TDC dc, TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexCheckResult result);
    }

    public interface IExternPackageDocumentGenerator
    {
        KE.API.TransportObjects.TransportPackage.ExternPackageDocument CreateDocument(
                TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
                TelnoVik.GARLENOR.Cryptography.Certificate[] encryptCertificates,
                string documentType,
                KE.API.TransportObjects.ExternCompressionEnum compressionType,
                KE.API.TransportObjects.ExternEncryptionEnum encryptionType,
                KE.API.ExternDocflowServiceV2.DocumentDescriptions.DocumentDescription documentDescription = null);
    }

    public interface IExternPackageSignatureGenerator
    {
        KE.API.TransportObjects.TransportPackage.ExternPackageSignature CreateSignature(
                TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
                TelnoVik.GARLENOR.LandaNex.Core.Data.ExternSignatureInfo signatureInfo,
                TelnoVik.GARLENOR.Cryptography.Certificate signCertificate,
                KE.API.TransportObjects.ExternEncryptionEnum encryptionType);
    }

    public interface IPackageReceiver
    {
        TelnoVik.GARLENOR.LandaNex.Core.Data.IDC Receive(
                        [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.Channel.Format4.Package package,
                        [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.Infos.PackageInfo packageInfo,
                        [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account);
    }

    public interface IPackageTransformerFormat3
    {
        byte[] Serialize(
            TelnoVik.GARLENOR.Channel.Package package);

        TelnoVik.GARLENOR.Channel.Package Deserialize(
            byte[] data,
            TelnoVik.GARLENOR.Channel.Subject self);
    }

    public interface IPackageTransformerFormat4
    {
        byte[] Serialize(TelnoVik.GARLENOR.Channel.Format4.Package package);

        TelnoVik.GARLENOR.Channel.Format4.Package Deserialize(byte[] serializedPackage);
    }

    public interface ISignatureTypeChecker
    {
        void Check(
                TelnoVik.GARLENOR.DocumentCirculationsDescription.SignatureType signatureType);
    }

    public interface ISignedDocumentGenerator
    {
        SignedDocument CreateSignedDocument(TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
                TelnoVik.GARLENOR.Cryptography.Certificate[] encryptCertificates,
                TelnoVik.GARLENOR.Cryptography.Certificate signCertificate,
                TelnoVik.GARLENOR.LandaNex.Core.Data.ExternSignatureInfo signatureInfo,
                string documentType,
                KE.API.TransportObjects.ExternCompressionEnum compression,
                KE.API.TransportObjects.ExternEncryptionEnum encryptionType,
                KE.API.ExternDocflowServiceV2.DocumentDescriptions.DocumentDescription documentDescription = null);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public enum AccessRight
    {
        Send,
        Edit,
        Read
    }

    public interface IAccessRightsConverter
    {
        [JetBrains.Annotations.NotNull]
        AccessRight[] ConvertFrom(
            [JetBrains.Annotations.NotNull] Kontur.LandaNex.Api.Client.V1.AccessRights.POCOs.AccessLevel[] accessLevels);
    }

    public interface IAccessRightsGetter
    {
        [JetBrains.Annotations.NotNull]
        AccessRight[] GetAccessRights(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization organization,
            int gfv);
    }

    public interface IAccessRightsInquirer
    {
        bool HasAccessRights(
                [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
                [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.IOrganization organization,
                [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
                [JetBrains.Annotations.NotNull] System.Collections.Generic.IEnumerable<AccessRight> requiredAccessRights);
    }

    public interface IAccessRightsInquirerFactory
    {
        [JetBrains.Annotations.NotNull]
        IAccessRightsInquirer CreateFor([JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.DCMetaService
{
    public interface IDCMetaService
    {
        void Send([JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc, 
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.DCMetaInfo dcMetaInfo);

        [JetBrains.Annotations.NotNull]
        System.Collections.Generic.IDictionary<string, TelnoVik.GARLENOR.LandaNex.Core.Data.DCMetaInfo> Get(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc);
    }

    public interface IDCMetaServiceFactory
    {
        [JetBrains.Annotations.NotNull]
        IDCMetaService Create([JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account);
    }
}

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public interface IDataToDriveUploader
    {
        [JetBrains.Annotations.NotNull]
        RemoteDocument Upload(
                [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount account,
                [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Tools.Data.IDataWithSize data,
                [JetBrains.Annotations.NotNull] string mediaType,
                System.Guid driveDocumentId,
                [JetBrains.Annotations.CanBeNull] int? lifetimeInDays = null);
    }

    public interface IDocumentToDriveUploader
    {
        [JetBrains.Annotations.NotNull]
        RemoteDocument UploadContentFor(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            [JetBrains.Annotations.CanBeNull] int? lifetimeInDays = null);

        [JetBrains.Annotations.NotNull]
        RemoteDocument UploadContentFor(
            [JetBrains.Annotations.NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document,
            System.Guid driveDocumentId,
            [JetBrains.Annotations.CanBeNull] int? lifetimeInDays = null);
    }
}
