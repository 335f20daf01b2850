using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// Shared operations for FNS document circulations: choosing the account and organization,
    /// adding provider protocols and assigning inspections.
    /// </summary>
    public interface IFnsManager : IDCManager
    {
        /// <summary>
        /// Определяет подходящий для создания ДО счет, и выбирает среди принадлежащих counterparty организаций подходящую для создания/возможную/любую
        /// </summary>
        [CanBeNull]
        AccountAndOrganization<IOrganization> FindSuitableAccount([NotNull] IFnsDC dc);

        /// <summary>
        /// Определяет подходящий для создания ДО счет, и выбирает среди принадлежащих counterparty организаций подходящую для создания/возможную/любую
        /// </summary>
        AccountAndOrganization<IOrganization> FindSuitableAccount(FnsAccountSelectorParams dc, IAccount account);

        /// <summary>
        /// Определяет подходящий для создания ДО счет, и выбирает среди принадлежащих counterparty организаций подходящую для создания/возможную/любую
        /// </summary>
        [NotNull]
        AccountAndOrganization<IOrganization> GetSuitableAccount(FnsAccountSelectorParams dc);

        /// <summary>
        /// Never returns null; creationTime is passed in by the caller rather than read inside.
        /// </summary>
        [NotNull]
        IProviderProtocol AddWarrantProviderProtocol([NotNull] IFnsDC dc, [NotNull] IDocumentProxy documentProxy, System.DateTime creationTime);

        /// <summary>
        /// Same as AddWarrantProviderProtocol but returns the concrete ProviderProtocol type.
        /// </summary>
        [NotNull]
        ProviderProtocol AddProviderProtocol([NotNull] IFnsDC dc, [NotNull] IDocumentProxy documentProxy, System.DateTime creationTime);

        /// <summary>
        /// accountAndOrganization may be null, which matches FindSuitableAccount returning null.
        /// </summary>
        void AssignOrganization(IFnsDC dc, [CanBeNull] AccountAndOrganization<IOrganization> accountAndOrganization);

        void AssignOrganization(IFnsDC dc, IOrganization organization);

        /// <summary>
        /// Sets one inspection code; AssignInspections also takes a territorial code.
        /// </summary>
        void AssignInspection([NotNull] IFnsDC dc, string inspectionCode);

        void AssignInspections([NotNull] IFnsDC dc, string inspectionCode, string terrInspectionCode);

        /// <summary>
        /// Takes the inspection code from a confirmation; the code must not be null.
        /// </summary>
        void AssignInspectionsFromConfirmation([NotNull] IFnsDC dc, [NotNull] string inspectionCode);
    }

    /// <summary>
    /// Typed variant: TDC must be both a document circulation and an FNS document circulation.
    /// </summary>
    public interface IFnsManager<TDC> : IDCManager<TDC>, IFnsManager where TDC : IDC, IFnsDC
    {
        /// <summary>
        /// Создает и привязывает объекты к ДО.
        /// НЕ СОХРАНЯЕТ ДО В БАЗУ и не сохраняет в сессию (session.Save)
        /// </summary>
        [NotNull]
        TDC CreateNew(System.Guid id, FnsDCCreationParams fnsDCCreationParams, System.DateTime creationTime);
    }
}
