/*
 * Tries to open a Uri or a URL string, either of which may be null, and returns a non-null result
 * describing the attempt.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Browsers
{
    public interface IBrowser
    {
        [NotNull]
        BrowserOpeningResult TryOpen([CanBeNull] Uri uri);

        [NotNull]
        BrowserOpeningResult TryOpen([CanBeNull] string url);
    }
}
