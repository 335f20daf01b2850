/*
 * Pairs a file with the exception raised for it, so a failed file can be passed where a descriptor
 * with a file is expected; reading PfrBunchDescriptor always throws NotSupportedException.
 */
using System;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class InvalidPfrBunchDescriptor : IPfrBunchDescriptorWithFile
    {
        public InvalidPfrBunchDescriptor(File file, Exception exception)
        {
            File = file;
            Exception = exception;
        }

        public File File { get; private set; }

        public IPfrBunchDescriptor PfrBunchDescriptor => throw new NotSupportedException();

        public Exception Exception { get; private set; }
    }
}
