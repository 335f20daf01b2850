/*
 * Picks a signature service from an IDocument, a LandaNexDocument or a bare document-type string;
 * the string overload is marked obsolete.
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

    public interface ISignatureServiceSelector
    {
        [NotNull]
        ISignatureService SelectFor([NotNull] IDocument document);

        /// <summary>
        /// A call with a string argument resolves to this overload, so such calls compile with an
        /// obsolete warning.
        /// </summary>
        [NotNull]
        [Obsolete("Выпилить вместе с PfrReportPackageFormat4Receiver ")]
        ISignatureService SelectFor([NotNull] string documentType);

        [NotNull]
        ISignatureService SelectFor([NotNull] LandaNexDocument document);
    }
}
