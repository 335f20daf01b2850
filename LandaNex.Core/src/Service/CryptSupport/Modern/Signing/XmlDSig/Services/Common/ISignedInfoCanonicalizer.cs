/*
 * Produces canonical sized data from the main content and a SignedInfo; the inputs and the result
 * are annotated non-null.
 */
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common
{
    public interface ISignedInfoCanonicalizer
    {
        [NotNull]
        IDataWithSize Canonicalize([NotNull] IDataWithSize mainContent, [NotNull] SignedInfo signedInfo);
    }
}
