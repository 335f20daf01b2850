/*
 * Extends Vostok's ILog with Error and Warn overloads that take a message and an exception.
 */
using System;

using Vostok.Logging.Abstractions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging
{
    public interface IVostokLog : ILog
    {
        void Error(string message, Exception exception);

        void Warn(string message, Exception exception);
    }
}
