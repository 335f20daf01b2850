/*
 * Walks from an exception through its InnerException chain, outermost first, and returns the first
 * one of type TException, or null if none matches or the input is null.
 */
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
    public class InnerExceptionFinder : IInnerExceptionFinder
    {
        public TException FindFirst<TException>(Exception exception) where TException : class, _Exception
        {
            for (_Exception ex = exception; ex != null; ex = ex.InnerException)
            {
                TException foundException = ex as TException;
                if (foundException != null)
                    return foundException;
            }
            return null;
        }
    }
}
