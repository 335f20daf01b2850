/*
 * Narrows the base factory's temporary path to the TelnoVik\LandaNex subfolder and can empty that
 * subfolder.
 */
using System;
using System.IO;

using log4net;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.FileSystem;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper
{
    public class LandaNexTemporaryDirectoryFactory : TemporaryDirectoryFactory
    {
        public const string LandaNexTempSubfolder = @"TelnoVik\LandaNex";

        public void Cleanup()
        {
            try
            {
                // Cleans the whole subfolder, not one created directory. Any exception is logged
                // and swallowed, so Cleanup does not throw.
                DirectoryCleaner.TryCleanDirectory(GetBaseTempPath(), log);
            }
            catch(Exception e)
            {
                log.Error("Не удалось очистить временные папки", e);
            }
        }

        protected override string GetBaseTempPath()
        {
            // Any base-class logic that calls GetBaseTempPath receives this subfolder path instead
            // of the bare base path.
            return Path.Combine(base.GetBaseTempPath(), LandaNexTempSubfolder);
        }

        private static readonly ILog log = LogManager.GetLogger(string.Empty);
    }
}
