using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// Manager for statistics report circulations.
    /// </summary>
    public interface IStatReportDCManager : IDCManager<IStatReportDC>
    {
        [NotNull]
        StatReportProviderProtocolDocument AddProviderProtocol([NotNull] IStatReportDC dc, [NotNull] IDocumentProxy documentProxy, DateTime creationTime);
        /// <summary>
        /// The circulation id is generated inside for a server account and passed through unchanged
        /// for a local one. For a server account the organization id may be any of the
        /// organizations stored there.
        /// </summary>
        IStatReportDC Create(Guid dcId,       // Идентификатор будущего документооборота. В случае если аккаунт сервера, генерируем внутри, если локальный, и так передаем на сервер.
                             Guid orgId,      // Идентификатор допоперированной организации, в случае если аккаунт сервера, в базу пишутся все допоперированные организации, выбираем любую.
                             IDocumentProxy documentProxy, // Прокся нового документа
                             DateTime createTime, // Время создания (приходит с сервера)
                             IAccount account);

        /// <summary>
        /// Creates a circulation from only a document and a creation time; no account or
        /// organization is given here.
        /// </summary>
        IStatReportDC CreateNew(
            IDocumentProxy documentProxy,
            DateTime createTime);

        void ChangeStatus([NotNull] IStatReportDC dc, StatReportDCStatus status);


        /// <summary>
        /// Both the organization id and the account are optional and default to null.
        /// </summary>
        AccountAndOrganization<IOrganization> GetSuitableAccount(IStatReportDC dc, Guid? orgId = default(Guid?), IAccount account = null);

        void AssignOrganization([NotNull] IStatReportDC dc, AccountAndOrganization<IOrganization> accountAndOrganization);

        void AssignInspection([NotNull] IStatReportDC dc, string inspectionCode);

        /// <summary>
        /// Takes the inspection from the organization already assigned to the circulation, so
        /// AssignOrganization has to come first.
        /// </summary>
        void AssignInspectionFromDCOrganization([NotNull] IStatReportDC dc);
    }
}
