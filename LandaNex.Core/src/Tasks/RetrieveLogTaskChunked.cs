/*
 * Turns change-log events fetched from a web service into grouped package records and passes them
 * through a filtrator. RequestLog pages through the log, moving the start time forward to the
 * latest event time it has received. One Filter overload groups the events of a single DC type.
 * The other converts extern news items of one docflow type and checks their transaction type. Both
 * overloads give the resulting groups, with the hibernate service and account, to the filtrator
 * they are passed. The page size comes from the global settings unless a subclass supplies its
 * own.
 */
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class RetrieveLogTaskChunked : RetrieveLogTaskBase
    {
        /// <summary>
        /// Reads the page size from the settings singleton, so every subclass built this way uses
        /// the same configured limit.
        /// </summary>
        protected RetrieveLogTaskChunked()
            : this(Settings.LandaNexCoreSettingsProvider.Instance.Settings.MaxNumberOfNewsInResponse)
        {
        }

        /// <summary>
        /// The value is sent as the per-request item limit in every RequestNewsLog built by
        /// RequestLog.
        /// </summary>
        protected RetrieveLogTaskChunked(uint maxNumberOfNewsInResponse)
        {
            this.maxNumberOfNewsInResponse = maxNumberOfNewsInResponse;
        }

        protected IEnumerable<PackageInfoDCGroup> Filter([NotNull] INHibernateService hibernateService, [NotNull] IAccount account, IEnumerable<ResponseNewsLogDCEvent> dcEvents, [NotNull] string dcType,
                                                         [NotNull] Func<ResponseNewsLogDCEvent, PackageInfo> converter, [NotNull] ILogPackagesFiltrator filtrator)
        {
            Performance.Log("RetrieveLogTask (dcType: {0})", dcType);
            // Only events of the given dcType are grouped; all others are dropped before
            // filtering.
            var groups = CreateGroups(dcEvents.Where(dcEvent => dcEvent.DCType == dcType), converter);

            // Grouping happens before filtering, so the filtrator receives whole groups built by
            // PackageInfoList rather than single events.
            return filtrator.Filter(hibernateService, account, groups);
        }

        /// <summary>
        /// An item is kept when its docflow type matches and its transaction type is set and, if a
        /// converter is given, has a Format4 mapping. Items that match the docflow but fail the
        /// transaction check are logged and skipped.
        /// </summary>
        protected IEnumerable<PackageInfoDCGroup> Filter([NotNull] INHibernateService hibernateService, [NotNull] IAccount account
                                                         , [NotNull] IList<ExternNewsItem> externNews, ExternDocFlowEnum docflowType, [CanBeNull] ExternParamsConverter<string, string> transactionTypeConverter
                                                         , [NotNull] Func<ExternNewsItem, PackageInfo> packageConverter, [NotNull] ILogPackagesFiltrator filtrator)
        {
            var packageInfoList = new List<PackageInfo>();
            foreach (var externNewsItem in externNews)
            {
                var externDocflow = externNewsItem.DocflowInfo;
                // Items of any other docflow type are skipped without a log entry.
                if (externDocflow.Type == docflowType)
                {
                    var транзакция = externNewsItem.TransactionInfo;
                    var externTransactionType = транзакция.Type;
                    // With a null converter any non-null transaction type is accepted; with a
                    // converter, FindFormat4 must also return a mapping.
                    if (externTransactionType != null && (transactionTypeConverter == null || transactionTypeConverter.FindFormat4(externTransactionType) != null))
                    {
                        packageInfoList.Add(packageConverter(externNewsItem));
                    }
                    else
                    {
                        // The date is logged in UTC round-trip format, or as NULL when missing.
                        var time = externNewsItem.Date.HasValue ? externNewsItem.Date.Value.ToUniversalTime().ToString("o") : "NULL";
                        // An empty Guid is logged when the transaction has no ID.
                        var transactionId = транзакция.Id != null ? транзакция.Id.GuidValue : new Guid();
                        // When the type is set, failing the check above means the converter is
                        // non-null and found no mapping, so the second FindFormat4 call never runs
                        // on a null converter and one of the two errors is always logged.
                        if (externTransactionType == null)
                            log.Error(string.Format("Не задан тип транзакции (time: {0}, transactionId: {1})", time, transactionId));
                        else if (transactionTypeConverter.FindFormat4(externTransactionType) == null)
                            log.Error(string.Format("Задан неизвестный тип транзакции (time: {0}, transactionId: {1}, type: {2})", time, transactionId, externTransactionType));
                    }
                }
            }

            // All kept items are grouped by one PackageInfoList before a single call to the
            // filtrator.
            return filtrator.Filter(hibernateService, account, new PackageInfoList(packageInfoList).Groups);
        }

        /// <summary>
        /// Fetches the log in pages of at most maxNumberOfNewsInResponse items until the server
        /// reports nothing is left. A null end time means no upper bound.
        /// </summary>
        protected IList<ResponseNewsLogDCEvent> RequestLog(IKEWebService webService, string infoType, DateTime fromDateTime, DateTime? toDateTime)
        {
            var packageTransfers = new List<ResponseNewsLogDCEvent>();
            var currentDateTime = fromDateTime;
            // An open end is sent as DateTime.MaxValue, so each request carries a concrete upper
            // bound.
            var toDeteTimeNotNullable = toDateTime ?? DateTime.MaxValue;
            while (true)
            {
                // Example: a first request from 10:00 whose latest event is at 10:05 leads to a
                // second request starting at 10:05 with the same end and page size.
                var request = new RequestNewsLog(currentDateTime, toDeteTimeNotNullable, maxNumberOfNewsInResponse);

                var response = RequestLogFromWebService(webService, infoType, request);

                var dcEvents = response.DCEvents;
                // Events are appended before either stop check, so the last page is always kept.
                packageTransfers.AddRange(dcEvents);

                if (response.NoNewsRemained)
                    break;

                // The next page starts at the latest time on this page. A page that does not
                // advance the time ends the loop.
                var latestDateTime = GetLatestDateTime(dcEvents);
                // An empty page yields DateTime.MinValue, which is never later than
                // currentDateTime, so the loop stops instead of sending the same request forever.
                if (latestDateTime <= currentDateTime)
                    break;
                currentDateTime = latestDateTime;
            }

            return packageTransfers;
        }

        protected static List<PackageInfoDCGroup> CreateGroups(IEnumerable<ResponseNewsLogDCEvent> dcEvents, Func<ResponseNewsLogDCEvent, PackageInfo> create)
        {
            var packageInfoList = new PackageInfoList(dcEvents.Select(create));
            return packageInfoList.Groups;
        }

        private readonly uint maxNumberOfNewsInResponse;

        private static ResponseNewsLog RequestLogFromWebService(IKEWebService webService, string infoType, RequestNewsLog request)
        {
            // Every page is fetched with the same infoType.
            return webService.RequestInformation2(infoType, request);
        }

        /// <summary>
        /// Returns DateTime.MinValue for an empty sequence.
        /// </summary>
        private static DateTime GetLatestDateTime(IEnumerable<ResponseNewsLogDCEvent> packageTransfers)
        {
            var result = DateTime.MinValue;

            foreach (var packageTransfer in packageTransfers)
            {
                if (packageTransfer.UTCDateTime > result)
                    result = packageTransfer.UTCDateTime;
            }

            return result;
        }

        /// <summary>
        /// The logger is static, so all subclasses and instances share it.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("");
    }
}
