/*
 * Reports whether FindInnerException locates a KETransportException for the given exception; the
 * parameter is annotated as nullable, so callers may pass null.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public static class ExceptionExtensions
    {
        public static bool IsTransportError([CanBeNull] this Exception exception)
        {
            return exception.FindInnerException<KETransportException>() != null;
        }
    }
}
