/*
 * Builds a TemporaryDirectory under the system temp path with a generated name; subclasses may
 * override the base path or creation.
 */
using System.IO;

namespace TelnoVik.GARLENOR.Core
{
    public class TemporaryDirectoryFactory
    {
        [NotNull]
        public virtual TemporaryDirectory Create()
        {
            return new TemporaryDirectory(Path.Combine(GetBaseTempPath(), TemporaryDirectory.GetTempFileName()));
        }

        protected virtual string GetBaseTempPath()
        {
            return Path.GetTempPath();
        }
    }
}
