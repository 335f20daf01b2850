/*
 * Fans each incoming and outgoing package out to several IPackageLogger instances, calling them in
 * the order given. An exception from one logger stops the loggers after it.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    internal class CompositePackageLogger : IPackageLogger
    {
        public CompositePackageLogger(params IPackageLogger[] loggers)
        {
            this.loggers = loggers;
        }

        public void LogIncoming(byte[] package, string fileName)
        {
            foreach (var logger in loggers)
                logger.LogIncoming(package, fileName);
        }

        public void LogOutgoing(byte[] package, string fileName)
        {
            foreach (var logger in loggers)
                logger.LogOutgoing(package, fileName);
        }

        private readonly IPackageLogger[] loggers;
    }
}
