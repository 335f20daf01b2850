/*
 * Decides whether data counts as big by comparing its byte count with a threshold. The threshold
 * comes from the file storage settings or is given directly.
 */
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public class BigDataDetector : IBigDataDetector
    {
        [ContainerConstructor]
        public BigDataDetector([NotNull] IKELiteCoreSettings settings)
            : this(settings.FileStorageSettings.FileSizeThreshold)
        {
        }

        public BigDataDetector(long bytesThreshold)
        {
            this.bytesThreshold = bytesThreshold;
        }

        /// <summary>
        /// The comparison is inclusive: with a threshold of 1000, 1000 bytes is big and 999 is not.
        /// </summary>
        public bool IsBig(long bytesCount)
        {
            return bytesCount >= bytesThreshold;
        }

        private readonly long bytesThreshold;
    }
}
