/*
 * Writes serialized payloads to a log4net logger as decoded text at debug level. It skips the work
 * when debug logging is off and skips payloads larger than maximumSizeToLog. Info and Error pass
 * straight through to the logger.
 */
using System;
using System.Text;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Serialization
{
    public class SerializationLogger : ISerializationLogger
    {
        private readonly ILog log;
        private static readonly long maximumSizeToLog = 1.Megabyte();

        public SerializationLogger(ILog log)
        {
            this.log = log;
        }

        public void Debug(IData data, Encoding encoding)
        {
            if (!log.IsDebugEnabled)
                return;
            // Data that does not report a size is not logged at all, since its size cannot be
            // checked against the limit.
            var dataWithSize = data as IDataWithSize;
            if (dataWithSize == null)
                return;
            // dataWithSize has the static type IDataWithSize, so this call resolves to the sized
            // overload, not back to this method.
            Debug(dataWithSize, encoding);
        }

        public void Debug(IDataWithSize data, Encoding encoding)
        {
            if (!log.IsDebugEnabled)
                return;
            // The size is checked before ReadAllBytes, so a large payload is never read into
            // memory only to be thrown away.
            if (data.Size > maximumSizeToLog)
                return;
            var bytes = data.ReadAllBytes();
            var requestString = encoding.GetString(bytes);
            Debug(requestString);
        }

        public void Debug(byte[] data, Encoding encoding)
        {
            if (!log.IsDebugEnabled)
                return;
            if (data.Length > maximumSizeToLog)
                return;
            var requestString = encoding.GetString(data);
            Debug(requestString);
        }

        public void Debug(string message)
        {
            log.Debug(message);
        }

        public void Info(string message)
        {
            log.Info(message);
        }

        public void Error(string message, Exception exception = null)
        {
            log.Error(message, exception);
        }
    }
}
