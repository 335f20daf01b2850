/*
 * Logging contract with Info, Error, Debug and Warn entries. The overloads attach a gfv, a number,
 * a resource name, format arguments or an exception to the text.
 */
using System;

namespace Vostok.Logging.Abstractions
{
    public interface ILog
    {
        void Info(string info);

        void Info(string info, int gfv);

        void Info(string info, UInt32 value);

        /// <summary>
        /// A call with two string arguments matches both this params overload and Info(string,
        /// string), and C# picks the non-params one.
        /// </summary>
        void Info(string format, params object[] args);

        void Info(string info, string resourcesStr);

        void Error(Exception exception);
        void Error(string exception);
        void Error(string exception, int gfv);
        void Error(string exception, object[] args);
        void Error(string exception, string resourceName);
        void Error(string exception, string resourceName, string exMessage);
        void Error(string exceptionMessage, object description, Exception exception);
        void Error(string exceptionMessage, Exception exception);
        void Debug(string format, object[] args);
        void Warn(string s);
        void Warn(string s, string value);
        void Warn(string s, int value);
    }
}
