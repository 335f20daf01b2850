/*
 * Used in a using block, it seeks each given stream back to its start on Dispose; a stream that
 * cannot seek is skipped and stays where it is.
 */
using System;
using System.IO;

namespace TelnoVik.GARLENOR.Cryptography.Utilities
{
    public class RestartStreamHelper : IDisposable
    {
        private Stream[] streamsToRestart { get; }

        public RestartStreamHelper(params Stream[] streamsToRestart)
        {
            this.streamsToRestart = streamsToRestart;
        }

        public void Dispose()
        {
            foreach(var clearSource in streamsToRestart)
            {
                if(clearSource.CanSeek) clearSource.Seek(0, SeekOrigin.Begin);
            }
        }
    }
}
