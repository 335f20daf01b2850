/*
 * A single shared set of display statuses, and one converter per reporting service that maps that
 * service's own circulation status enum onto these shared statuses. Each shared status carries a
 * weight from 1 to 11 that gives its sort order, and the static group lists reuse the same
 * instances. As a result, every converter hands back one of those eleven objects rather than new
 * ones. Converters look statuses up in a static dictionary and throw ApplicationException, naming
 * the status, for any value without a key. Several service statuses fold onto one display status,
 * and the folding differs between services.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses
{
    public static class CommonDCUIStatuses
    {
        /// <summary>
        /// Weights rise from 1 to 11 in the same order as the All list, so sorting by CompareTo
        /// reproduces the list order.
        /// </summary>
        public static readonly CommonDCUIStatus New = new CommonDCUIStatus("Непроверенный", "Непроверенные", 1);
        public static readonly CommonDCUIStatus CheckProcessing = new CommonDCUIStatus("Проверяется", "Проверяются", 2);
        /// <summary>
        /// Built with the two-argument constructor, so no filter text is passed to the base status;
        /// the same holds for CheckedWarnings and NonFormalProtocol.
        /// </summary>
        public static readonly CommonDCUIStatus CheckedErrors = new CommonDCUIStatus("С ошибками", 3);
        public static readonly CommonDCUIStatus CheckedWarnings = new CommonDCUIStatus("С предупреждениями", 4);
        public static readonly CommonDCUIStatus CheckedOK = new CommonDCUIStatus("Полностью корректный", "Полностью корректные", 5);
        public static readonly CommonDCUIStatus Sent = new CommonDCUIStatus("Отправленный", "Отправленные", 6);
        public static readonly CommonDCUIStatus Delivered = new CommonDCUIStatus("Полученный", "Полученные", 7);
        public static readonly CommonDCUIStatus Processed = new CommonDCUIStatus("Принятый", "Принятые", 8);
        public static readonly CommonDCUIStatus ProcessedWarning = new CommonDCUIStatus("Принятый с замечаниями", "Принятые с замечаниями", 9);
        public static readonly CommonDCUIStatus NotProcessed = new CommonDCUIStatus("Непринятый", "Непринятые", 10);
        public static readonly CommonDCUIStatus NonFormalProtocol = new CommonDCUIStatus("С неформализованным протоколом", 11);

        /// <summary>
        /// Each getter builds a new array on every call, so callers can neither change the shared
        /// list nor rely on getting the same instance back.
        /// </summary>
        [NotNull]
        public static IEnumerable<DCUIStatus> All
        {
            get
            {
                return new CommonDCUIStatus[]
                {
                    New,
                    CheckProcessing,
                    CheckedErrors,
                    CheckedWarnings,
                    CheckedOK,
                    Sent,
                    Delivered,
                    Processed,
                    ProcessedWarning,
                    NotProcessed,
                    NonFormalProtocol
                };
            }
        }

        /// <summary>
        /// Statuses with weights 1 to 5. Together with SentService (6 and 7) and ProtocolAll (8 to
        /// 11), this splits All into three groups that share no member and leave none out.
        /// </summary>
        [NotNull]
        public static IEnumerable<DCUIStatus> NotSentService
        {
            get
            {
                return new CommonDCUIStatus[]
                {
                    New,
                    CheckProcessing,
                    CheckedErrors,
                    CheckedWarnings,
                    CheckedOK
                };
            }
        }

        [NotNull]
        public static IEnumerable<DCUIStatus> SentService
        {
            get
            {
                return new CommonDCUIStatus[]
                {
                    Sent,
                    Delivered
                };
            }
        }

        /// <summary>
        /// The four outcome statuses, weights 8 to 11.
        /// </summary>
        [NotNull]
        public static IEnumerable<DCUIStatus> ProtocolAll
        {
            get
            {
                return new CommonDCUIStatus[]
                {
                    Processed,
                    ProcessedWarning,
                    NotProcessed,
                    NonFormalProtocol,
                };
            }
        }
    }

    public class CommonDCUIStatus : DCUIStatus
    {
        /// <summary>
        /// Passes only the display text to the base status; used for statuses that have no separate
        /// filter text.
        /// </summary>
        public CommonDCUIStatus([NotNull] string userText, int weight)
            : base(userText)
        {
            this.Weight = weight;
        }

        /// <summary>
        /// Passes both texts to the base; filterText may be null.
        /// </summary>
        public CommonDCUIStatus([NotNull] string userText, [CanBeNull] string filterText, int weight)
            : base(userText, filterText)
        {
            this.Weight = weight;
        }

        /// <summary>
        /// Sort key for CompareTo; it never changes after construction.
        /// </summary>
        public int Weight { get; private set; }

        /// <summary>
        /// Ordering compares weights only. For example, Sent (6) compared with Processed (8) gives
        /// a negative value, so Sent sorts first.
        /// </summary>
        public override int CompareTo(object other)
        {
            var otherStatus = other as CommonDCUIStatus;
            if (otherStatus == null)
                return -1;
            return this.Weight.CompareTo(otherStatus.Weight);
        }
    }

    public class Fns534ReportDCStatusConverter : IFns534ReportDCStatusConverter, IDCStatusConverter<Fns534ReportDCStatus>
    {
        /// <summary>
        /// Returns one of the shared instances, never a new one. A status with no key throws
        /// ApplicationException whose message includes the enum value.
        /// </summary>
        public CommonDCUIStatus GetDCStatus(Fns534ReportDCStatus status)
        {
            CommonDCUIStatus dcStatus;
            if (!dictionary.TryGetValue(status, out dcStatus))
                throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
            return dcStatus;
        }

        /// <summary>
        /// Many-to-one map: DeliveryFailed still shows as Sent and Accepted as Delivered, while
        /// AcceptanceFailed shows as NotProcessed. ProcessingFailed shows as ProcessedWarning,
        /// unlike the submission converter. This is the only converter here that produces
        /// ProcessedWarning or NonFormalProtocol.
        /// </summary>
        private static readonly IDictionary<Fns534ReportDCStatus, CommonDCUIStatus> dictionary = new Dictionary<Fns534ReportDCStatus, CommonDCUIStatus>
            {
                {Fns534ReportDCStatus.New, CommonDCUIStatuses.New},
                {Fns534ReportDCStatus.CheckProcessing, CommonDCUIStatuses.CheckProcessing},
                {Fns534ReportDCStatus.CheckedErrors, CommonDCUIStatuses.CheckedErrors},
                {Fns534ReportDCStatus.CheckedWarnings, CommonDCUIStatuses.CheckedWarnings},
                {Fns534ReportDCStatus.CheckedOK, CommonDCUIStatuses.CheckedOK},
                {Fns534ReportDCStatus.Sent, CommonDCUIStatuses.Sent},
                {Fns534ReportDCStatus.DeliveryFailed, CommonDCUIStatuses.Sent},
                {Fns534ReportDCStatus.Delivered, CommonDCUIStatuses.Delivered},
                {Fns534ReportDCStatus.Accepted, CommonDCUIStatuses.Delivered},
                {Fns534ReportDCStatus.AcceptanceFailed, CommonDCUIStatuses.NotProcessed},
                {Fns534ReportDCStatus.Processed, CommonDCUIStatuses.Processed},
                {Fns534ReportDCStatus.ProcessingFailed, CommonDCUIStatuses.ProcessedWarning},
                {Fns534ReportDCStatus.NonFormalProtocol, CommonDCUIStatuses.NonFormalProtocol}
            };
    }

    public class Fns534SubmissionDCStatusConverter : IFns534SubmissionDCStatusConverter, IDCStatusConverter<Fns534SubmissionDCStatus>
    {
        /// <summary>
        /// Same lookup-or-throw rule as the other converters, applied to submission statuses.
        /// </summary>
        public CommonDCUIStatus GetDCStatus(Fns534SubmissionDCStatus status)
        {
            CommonDCUIStatus dcStatus;
            if (!dictionary.TryGetValue(status, out dcStatus))
                throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
            return dcStatus;
        }

        /// <summary>
        /// A failed delivery here still shows as Sent, and a processing failure shows as not
        /// accepted.
        /// </summary>
        private static readonly Dictionary<Fns534SubmissionDCStatus, CommonDCUIStatus> dictionary = new Dictionary<Fns534SubmissionDCStatus, CommonDCUIStatus>
            {
                {Fns534SubmissionDCStatus.New, CommonDCUIStatuses.New},
                {Fns534SubmissionDCStatus.CheckProcessing, CommonDCUIStatuses.CheckProcessing},
                {Fns534SubmissionDCStatus.CheckedWarnings, CommonDCUIStatuses.CheckedWarnings},
                {Fns534SubmissionDCStatus.CheckedErrors, CommonDCUIStatuses.CheckedErrors},
                {Fns534SubmissionDCStatus.CheckedOK, CommonDCUIStatuses.CheckedOK},
                {Fns534SubmissionDCStatus.Sent, CommonDCUIStatuses.Sent},
                {Fns534SubmissionDCStatus.Delivered, CommonDCUIStatuses.Delivered},
                {Fns534SubmissionDCStatus.DeliveryFailed, CommonDCUIStatuses.Sent},
                {Fns534SubmissionDCStatus.Processed, CommonDCUIStatuses.Processed},
                {Fns534SubmissionDCStatus.ProcessingFailed, CommonDCUIStatuses.NotProcessed}
            };
    }

    public class FssDCStatusConverter : IFssDCStatusConverter, IDCStatusConverter<FssDCStatus>
    {
        /// <summary>
        /// Same lookup-or-throw rule. Any FssDCStatus value without a key below, for instance one
        /// that the CheckProcessing display status would match in other services, throws rather
        /// than falling back.
        /// </summary>
        public CommonDCUIStatus GetDCStatus(FssDCStatus status)
        {
            CommonDCUIStatus dcStatus;
            if (!dictionary.TryGetValue(status, out dcStatus))
                throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
            return dcStatus;
        }

        /// <summary>
        /// Both DeliveryFailed and Sent show as Sent, and ProcessingFailed shows as NotProcessed.
        /// </summary>
        private static readonly Dictionary<FssDCStatus, CommonDCUIStatus> dictionary = new Dictionary<FssDCStatus, CommonDCUIStatus>
            {
                {FssDCStatus.New, CommonDCUIStatuses.New},
                {FssDCStatus.CheckedErrors, CommonDCUIStatuses.CheckedErrors},
                {FssDCStatus.CheckedWarnings, CommonDCUIStatuses.CheckedWarnings},
                {FssDCStatus.CheckedOK, CommonDCUIStatuses.CheckedOK},
                {FssDCStatus.Sent, CommonDCUIStatuses.Sent},
                {FssDCStatus.DeliveryFailed, CommonDCUIStatuses.Sent},
                {FssDCStatus.Delivered, CommonDCUIStatuses.Delivered},
                {FssDCStatus.ProcessingFailed, CommonDCUIStatuses.NotProcessed},
                {FssDCStatus.Processed, CommonDCUIStatuses.Processed}
            };
    }

    public class SfrReportDCStatusConverter : ISfrReportDCStatusConverter, IDCStatusConverter<SfrReportDCStatus>
    {
        /// <summary>
        /// Same lookup-or-throw rule, for report circulation statuses.
        /// </summary>
        public CommonDCUIStatus GetDCStatus(SfrReportDCStatus status)
        {
            CommonDCUIStatus dcStatus;
            if (!dictionary.TryGetValue(status, out dcStatus))
                throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
            return dcStatus;
        }

        /// <summary>
        /// Send and SendError both show as Sent, and Received as Delivered. A positive protocol
        /// shows as Processed and a non-positive one as NotProcessed.
        /// </summary>
        private static readonly IDictionary<SfrReportDCStatus, CommonDCUIStatus> dictionary = new Dictionary<SfrReportDCStatus, CommonDCUIStatus>
            {
                {SfrReportDCStatus.New, CommonDCUIStatuses.New},
                {SfrReportDCStatus.CheckProcessing, CommonDCUIStatuses.CheckProcessing},
                {SfrReportDCStatus.CheckedErrors, CommonDCUIStatuses.CheckedErrors},
                {SfrReportDCStatus.CheckedWarnings, CommonDCUIStatuses.CheckedWarnings},
                {SfrReportDCStatus.CheckedOK, CommonDCUIStatuses.CheckedOK},
                {SfrReportDCStatus.Send, CommonDCUIStatuses.Sent},
                {SfrReportDCStatus.SendError, CommonDCUIStatuses.Sent},
                {SfrReportDCStatus.Received, CommonDCUIStatuses.Delivered},
                {SfrReportDCStatus.ProtocolPositive, CommonDCUIStatuses.Processed},
                {SfrReportDCStatus.ProtocolNotPositive, CommonDCUIStatuses.NotProcessed},
            };
    }

    public class PFRReportDCStatusConverter : IPFRReportDCStatusConverter, IDCStatusConverter<PFRReportDCStatus>
    {
        /// <summary>
        /// Same lookup-or-throw rule, for PFR report statuses.
        /// </summary>
        public CommonDCUIStatus GetDCStatus(PFRReportDCStatus status)
        {
            CommonDCUIStatus dcStatus;
            if (!dictionary.TryGetValue(status, out dcStatus))
                throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
            return dcStatus;
        }

        /// <summary>
        /// Holds the same pairs as the SFR converter's map, key for key, so a change to one mapping
        /// usually has to be mirrored in the other.
        /// </summary>
        private static readonly IDictionary<PFRReportDCStatus, CommonDCUIStatus> dictionary = new Dictionary<PFRReportDCStatus, CommonDCUIStatus>
            {
                {PFRReportDCStatus.New, CommonDCUIStatuses.New},
                {PFRReportDCStatus.CheckProcessing, CommonDCUIStatuses.CheckProcessing},
                {PFRReportDCStatus.CheckedErrors, CommonDCUIStatuses.CheckedErrors},
                {PFRReportDCStatus.CheckedWarnings, CommonDCUIStatuses.CheckedWarnings},
                {PFRReportDCStatus.CheckedOK, CommonDCUIStatuses.CheckedOK},
                {PFRReportDCStatus.Send, CommonDCUIStatuses.Sent},
                {PFRReportDCStatus.SendError, CommonDCUIStatuses.Sent},
                {PFRReportDCStatus.Received, CommonDCUIStatuses.Delivered},
                {PFRReportDCStatus.ProtocolPositive, CommonDCUIStatuses.Processed},
                {PFRReportDCStatus.ProtocolNotPositive, CommonDCUIStatuses.NotProcessed},
            };
    }

    public class StatReportDCStatusConverter : IStatReportDCStatusConverter, IDCStatusConverter<StatReportDCStatus>
    {
        /// <summary>
        /// Same lookup-or-throw rule, for statistics report statuses.
        /// </summary>
        public CommonDCUIStatus GetDCStatus(StatReportDCStatus status)
        {
            CommonDCUIStatus dcStatus;
            if (!dictionary.TryGetValue(status, out dcStatus))
                throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
            return dcStatus;
        }

        /// <summary>
        /// Here a failed delivery shows as NotProcessed, unlike the other services, which show it
        /// as Sent. Both ProtocolFailed and DeliveryFailed therefore land on the same display
        /// status.
        /// </summary>
        private static readonly Dictionary<StatReportDCStatus, CommonDCUIStatus> dictionary = new Dictionary<StatReportDCStatus, CommonDCUIStatus>
            {
                {StatReportDCStatus.New, CommonDCUIStatuses.New},
                {StatReportDCStatus.CheckedErrors, CommonDCUIStatuses.CheckedErrors},
                {StatReportDCStatus.CheckedWarnings, CommonDCUIStatuses.CheckedWarnings},
                {StatReportDCStatus.CheckedOK, CommonDCUIStatuses.CheckedOK},
                {StatReportDCStatus.Sent, CommonDCUIStatuses.Sent},
                {StatReportDCStatus.Delivered, CommonDCUIStatuses.Delivered},
                {StatReportDCStatus.DeliveryFailed, CommonDCUIStatuses.NotProcessed},
                {StatReportDCStatus.ProtocolSuccess, CommonDCUIStatuses.Processed},
                {StatReportDCStatus.ProtocolFailed, CommonDCUIStatuses.NotProcessed}
            };
    }
}
