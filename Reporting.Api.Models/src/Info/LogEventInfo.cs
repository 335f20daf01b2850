/*
 * Carries a log message with its level, either as the LogLevel enum or as the obsolete numeric
 * Level and LevelName pair. Equality and hashing are built from Message, Level and LevelName.
 */
using System;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Уровень лога
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Debug is 0 and each later member is one higher, up to Fatal at 4.
        /// </summary>
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>
    /// Модель для картрирования информации о лог-событии (месседж и уровень лога)
    /// </summary>
    public class LogEventInfo
    {
        public string Message { get; set; }

        [Obsolete("Use LogLevel instead")]
        public int? Level { get; set; }

        [Obsolete("Use LogLevel instead")]
        public string LevelName { get; set; }

        /// <summary>
        /// Null means no level was set; this property takes no part in Equals or GetHashCode.
        /// </summary>
        public LogLevel? LogLevel { get; set; }

        #region Equals, GetHashCode

        private bool Equals(LogEventInfo other)
        {
            return string.Equals(Message, other.Message) && Level == other.Level && string.Equals(LevelName, other.LevelName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((LogEventInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Message != null ? Message.GetHashCode() : 0;
                // Nullable GetHashCode returns 0 when Level has no value, the same 0 used for a
                // null Message or LevelName.
                hashCode = (hashCode * 397) ^ Level.GetHashCode();
                hashCode = (hashCode * 397) ^ (LevelName != null ? LevelName.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
