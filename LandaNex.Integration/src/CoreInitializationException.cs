/*
 * Exception carrying only a message; thrown when the core is used before creation or created
 * twice.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    public class CoreInitializationException : Exception
    {
        public CoreInitializationException(string message)
            : base(message)
        {
        }
    }
}
