/*
 * Builds error reports that turn a live Exception into an ExceptionInfo tree, together with
 * optional log info and free text. The shorter Create and CreateAggregated overloads pass null for
 * missing arguments and end in the two four-argument versions, which reject a null exception.
 * CreateExceptionInfo follows InnerException links but stops after MaxStackDepth levels, so very
 * long chains are cut off. Equality covers the log info, exception tree and additional text, but
 * not LocalTime or TimesOccured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reporting.Api.Models.Info;

// ReSharper disable once CheckNamespace

namespace Reporting.Api.Models.Reports
{
    /// <summary>
    /// Модель для картрирования ошибки
    /// </summary>
    public class ErrorReport : IErrorReport
    {
        /// <summary>
        /// Stamps LocalTime with the current UTC time; the arguments are stored without null
        /// checks.
        /// </summary>
        public ErrorReport(LogEventInfo logEventInfo, ExceptionInfo exceptionInfo, string additionalInfo)
        {
            LogEventInfo = logEventInfo;
            Exception = exceptionInfo;
            LocalTime = DateTime.UtcNow;
            AdditionalInfo = additionalInfo;
        }

        public ReportTypes ReportType => ReportTypes.Error;

        public DateTime LocalTime { get; }

        public LogEventInfo LogEventInfo { get; }

        public ExceptionInfo Exception { get; }

        public string AdditionalInfo { get; }

        /// <summary>
        /// The only settable member; left null here and not part of equality or hashing.
        /// </summary>
        public int? TimesOccured { get; set; }

        public static IErrorReport Create(Exception exception)
        {
            return Create(exception, null);
        }

        public static IErrorReport Create(Exception exception, string additionalInfo)
        {
            return Create(null, exception, additionalInfo);
        }

        public static IErrorReport Create(LogEventInfo logEventInfo, Exception exception)
        {
            return Create(logEventInfo, exception, null);
        }

        public static IErrorReport Create(LogEventInfo logEventInfo, Exception exception, string additionalInfo)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));

            // Conversion starts at depth 0, so the root exception is always converted and the
            // result here is never null.
            var exceptionInfo = CreateExceptionInfo(exception);

            return new ErrorReport(logEventInfo, exceptionInfo, additionalInfo);
        }

        public static IErrorReport CreateAggregated(Exception aggregatedException, IList<Exception> innerExceptions)
        {
            return CreateAggregated(null, aggregatedException, innerExceptions, null);
        }

        public static IErrorReport CreateAggregated(Exception aggregatedException, IList<Exception> innerExceptions, string additionalInfo)
        {
            return CreateAggregated(null, aggregatedException, innerExceptions, additionalInfo);
        }

        public static IErrorReport CreateAggregated(LogEventInfo logEventInfo, Exception aggregatedException, IList<Exception> innerExceptions)
        {
            return CreateAggregated(logEventInfo, aggregatedException, innerExceptions, null);
        }

        public static IErrorReport CreateAggregated(LogEventInfo logEventInfo, Exception aggregatedException, IList<Exception> innerExceptions, string additionalInfo)
        {
            if (aggregatedException == null)
                throw new ArgumentNullException(nameof(aggregatedException));
            if (innerExceptions == null)
                throw new ArgumentNullException(nameof(innerExceptions));

            // The root and each listed exception start at depth 0, so each gets its own full
            // MaxStackDepth allowance.
            const int depth = 0;

            var aggregatedExceptionInfo = CreateExceptionInfo(aggregatedException, depth);
            // The root's own InnerException chain is dropped, and its inner exceptions appear only
            // through the list below; an empty list yields an empty AggregatedExceptionsInfo.
            aggregatedExceptionInfo.InnerExceptionInfo = null;
            aggregatedExceptionInfo.AggregatedExceptionsInfo = innerExceptions.Select(x => CreateExceptionInfo(x, depth)).ToList();

            return new ErrorReport(logEventInfo, aggregatedExceptionInfo, additionalInfo);
        }

        public override string ToString()
        {
            // Null-conditional access lets this run with a null Exception, leaving empty text in
            // place of type and message.
            return "Exception " + Exception?.Type + " with message - " + Exception?.Message;
        }

        private const int MaxStackDepth = 15;

        /// <summary>
        /// The root is depth 0 and each InnerException adds one; the call at depth 15 returns null.
        /// A chain of 20 nested exceptions thus yields 15 ExceptionInfo nodes at depths 0 to 14,
        /// and the last node's InnerExceptionInfo is null.
        /// </summary>
        private static ExceptionInfo CreateExceptionInfo(Exception exception, int stackDepth = 0)
        {
            if (stackDepth >= MaxStackDepth)
                return null;

            // GetType().FullName includes the namespace; StackTrace is null for an exception that
            // was never thrown.
            var exceptionInfo = new ExceptionInfo
            {
                Type = exception.GetType().FullName,
                Message = exception.Message,
                StackTrace = exception.StackTrace
            };
            if (exception.InnerException != null && stackDepth < MaxStackDepth)
                exceptionInfo.InnerExceptionInfo = CreateExceptionInfo(exception.InnerException, stackDepth + 1);
            return exceptionInfo;
        }

        #region Equals, GetHashCode

        private bool Equals(ErrorReport other)
        {
            return Equals(LogEventInfo, other.LogEventInfo) && Equals(Exception, other.Exception) && string.Equals(AdditionalInfo, other.AdditionalInfo);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((ErrorReport)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null LogEventInfo seeds the hash with 1, while the other null fields
                // contribute 0; each later field is folded in as hash*397 ^ next.
                var hashCode = LogEventInfo != null ? LogEventInfo.GetHashCode() : 1;
                hashCode = (hashCode * 397) ^ (Exception != null ? Exception.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AdditionalInfo != null ? AdditionalInfo.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
