/*
 * Wraps a directory so that disposing it deletes it, and can hand out files with fresh random
 * names inside it. The one-argument constructor swallows errors during deletion, while the
 * two-argument form can let them propagate.
 */
using System;

namespace TelnoVik.GARLENOR.Core
{
    public class TemporaryDirectory : Directory, IDisposable
    {
        public TemporaryDirectory(string path)
            : this(path, true)
        {
        }

        public TemporaryDirectory(string path, bool ignoreExceptionsOnDispose)
            : base(path)
        {
            this.ignoreExceptionsOnDispose = ignoreExceptionsOnDispose;
        }

        public void Dispose()
        {
            // When set, any exception from Delete is caught and discarded so Dispose never throws;
            // otherwise it reaches the caller.
            if (ignoreExceptionsOnDispose)
            {
                try
                {
                    Delete();
                }
                catch (Exception)
                {
                }
            }
            else
                Delete();
        }

        [NotNull]
        public static TemporaryDirectory CreateDefault()
        {
            return new TemporaryDirectoryFactory().Create();
        }

        [NotNull]
        public File GetTemporaryFile()
        {
            return GetFile(GetTempFileName());
        }

        public static string GetTempFileName()
        {
            // Format "N" yields 32 hex digits without hyphens or braces, giving a new plain name
            // on each call.
            return Guid.NewGuid().ToString("N");
        }

        private readonly bool ignoreExceptionsOnDispose;
    }
}
