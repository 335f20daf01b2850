/*
 * Supplies one shared gzip implementation, chosen on first use from the GzipImplementation setting
 * and reused for the life of the process.
 */
using System;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class GZipProvider
    {
        [NotNull]
        public static IGzip Gzip()
        {
            // Double-checked locking: the volatile field lets later calls skip the lock, and the
            // second check stops two racing first calls from both creating an instance.
            if (gzipImpl == null)
            {
                lock (gzipImplSyncRoot)
                {
                    if (gzipImpl == null)
                    {
                        gzipImpl = CreateGzipImpl();
                        log.Info($"Используем {gzipImpl.GetType()}");
                    }
                }
            }

            return gzipImpl;
        }

        [NotNull]
        private static IGzip CreateGzipImpl()
        {
            var gzipType = LandaNexCoreSettingsProvider.Instance.Settings.GzipImplementation;
            log.Info($"gzipImpl = \"{gzipType}\"");
            // The raw setting is logged before lowering, so the match is case-insensitive:
            // "SharpZipLib" and "gzip.exe" both select SharpZipLibGzip, "Framework" selects
            // FrameworkGzip, and anything else throws.
            gzipType = gzipType.ToLowerInvariant();
            if (gzipType == "sharpziplib" || gzipType == "gzip.exe")
                return new SharpZipLibGzip();
            if (gzipType == "framework")
                return new FrameworkGzip();
            throw new ApplicationException("Неизвестная реализация gz-сжатия: \"" + gzipType + "\".");
        }

        [NotNull]
        private static readonly ILog log = LogManager.GetLogger("Core");
        [NotNull]
        private static readonly object gzipImplSyncRoot = new object();
        [CanBeNull] private static volatile IGzip gzipImpl;
    }
}
