/*
 * Pairs a created DC with an exception from its creation; either may be null, and the constructor
 * enforces no rule between the two.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class DCCreationResult<TDC> where TDC : IDC
    {
        public DCCreationResult([CanBeNull]TDC dc, [CanBeNull]Exception exception)
        {
            DC = dc;
            Exception = exception;
        }

        [CanBeNull]
        public TDC DC { get; }

        [CanBeNull]
        public Exception Exception { get; }
    }
}
