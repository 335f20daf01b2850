/*
 * Holds an exception as plain data: type name, message, stack trace, the inner exception as a
 * nested ExceptionInfo and, for aggregate exceptions, a list of further ExceptionInfo items.
 * Equality and hashing walk the nested inner chain recursively, because object.Equals and
 * GetHashCode on InnerExceptionInfo dispatch back to these overrides.
 */
using System;
using System.Collections.Generic;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования информации об исключении
    /// </summary>
    public class ExceptionInfo
    {
        /// <summary>
        /// Тип исключения
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Сообщение ошибки
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Стейк-трейс исключения
        /// </summary>
        public string StackTrace { get; set; }

        /// <summary>
        /// Информация о внутреннем исключении
        /// </summary>
        public ExceptionInfo InnerExceptionInfo { get; set; }

        /// <summary>
        /// Информация о всех внутренних исключения (если агрегированное исключение)
        /// </summary>
        public IList<ExceptionInfo> AggregatedExceptionsInfo { get; set; }

        #region Equals, GetHashCode

        /// <summary>
        /// Compares the text fields with ordinal string equality and recurses into the inner chain;
        /// the aggregated lists go through object.Equals on the list objects themselves, not item
        /// by item.
        /// </summary>
        protected bool Equals(ExceptionInfo other)
        {
            return string.Equals(Type, other.Type) && string.Equals(Message, other.Message) && string.Equals(StackTrace, other.StackTrace) && Equals(InnerExceptionInfo, other.InnerExceptionInfo) && Equals(AggregatedExceptionsInfo, other.AggregatedExceptionsInfo);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires an exact runtime type match, so an instance of a derived type never equals
            // a plain ExceptionInfo even with identical fields.
            if (obj.GetType() != GetType())
                return false;
            return Equals((ExceptionInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Type != null ? Type.GetHashCode() : 0;
                // Each field is folded in as hash*397 ^ next, a null field contributing 0; the
                // inner chain hashes recursively.
                hashCode = (hashCode * 397) ^ (Message != null ? Message.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (StackTrace != null ? StackTrace.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InnerExceptionInfo != null ? InnerExceptionInfo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AggregatedExceptionsInfo != null ? AggregatedExceptionsInfo.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
