/*
 * Wraps a byte-array request and reply with logging: Exchange logs the request at debug level,
 * delegates to the subclass's DoExchange, logs the reply and returns it, while any exception is
 * logged with the request and rethrown.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    internal abstract class BinaryTransport
    {
        protected BinaryTransport()
        {
        }

        internal byte[] Exchange(byte[] data)
        {
            Log4netIntroducer.Introduce(logger, GetType());
            logger.Debug(data);
            byte[] result;
            try
            {
                result = DoExchange(data);
            }
            catch (System.Exception exception)
            {
                logger.Error(data, exception);
                // A bare throw keeps the original stack trace for callers.
                throw;
            }
            logger.Debug(result);
            return result;
        }

        protected abstract byte[] DoExchange(byte[] data);

        private static readonly ILog logger = LogManager.GetLogger("BinaryTransport");
    }
}
