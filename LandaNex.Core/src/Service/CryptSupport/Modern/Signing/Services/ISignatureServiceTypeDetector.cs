/*
 * Returns the Type of signature service for the same three inputs as ISignatureServiceSelector,
 * and its string overload is obsolete as well.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    using System;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

    public interface ISignatureServiceTypeDetector
    {
        [NotNull]
        Type DetectFor([NotNull] IDocument document);

        [NotNull]
        [Obsolete("Выпилить вместе с PfrReportPackageFormat4Receiver ")]
        Type DetectFor([NotNull] string documentType);

        /// <summary>
        /// A literal null argument would be ambiguous between the string and LandaNexDocument
        /// overloads, and the NotNull annotations rule it out anyway.
        /// </summary>
        [NotNull]
        Type DetectFor([NotNull] LandaNexDocument document);
    }
}
