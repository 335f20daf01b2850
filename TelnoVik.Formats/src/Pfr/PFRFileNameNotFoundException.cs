using System;

namespace TelnoVik.Formats.Pfr
{
    /// <summary>
    /// Neither the pension-fund file itself nor the input properties give its file name.
    /// </summary>
    public class PFRFileNameNotFoundException : Exception
    {
        public PFRFileNameNotFoundException(string message)
            : base(message)
        {
        }
    }
}
