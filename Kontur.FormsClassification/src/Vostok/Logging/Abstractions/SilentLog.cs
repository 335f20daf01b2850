/*
 * An ILog implementation whose methods all have empty bodies, so every message and exception
 * passed to it is dropped and logging itself never throws.
 */
using System;

namespace Vostok.Logging.Abstractions
{
    public class SilentLog : ILog
    {
        public void Info(string info)
        {
        }

        public void Info(string info, int gfv)
        {
        }

        public void Info(string info, uint value)
        {
        }

        /// <summary>
        /// Arguments are never formatted, so a mismatched format string goes unnoticed.
        /// </summary>
        public void Info(string format, params object[] args)
        {
        }

        public void Info(string info, string resourcesStr)
        {
        }

        /// <summary>
        /// Error overloads discard their exceptions; errors reach callers only through exceptions
        /// that the calling code throws itself.
        /// </summary>
        public void Error(Exception exception)
        {
        }

        public void Error(string exception)
        {
        }

        public void Error(string exception, int gfv)
        {
        }

        public void Error(string exception, object[] args)
        {
        }

        public void Error(string exception, string resourceName, string exMessage)
        {
        }

        public void Error(string exceptionMessage, object description, Exception exception)
        {
        }

        public void Error(string exceptionMessage, Exception exception)
        {
        }

        public void Error(string exception, string resourceName)
        {
        }

        public void Debug(string format, object[] args)
        {
        }

        public void Warn(string s)
        {
        }

        public void Warn(string s, string value)
        {
        }

        public void Warn(string s, int value)
        {
        }
    }
}
