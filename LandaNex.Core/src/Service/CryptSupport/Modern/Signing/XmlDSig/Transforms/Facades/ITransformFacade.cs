/*
 * Wraps one named XML signature transform so it can both be applied to content data and be
 * appended to a Reference, under a non-null Name.
 */
using System.Security.Cryptography.Xml;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms.Facades
{
    public interface ITransformFacade
    {
        [NotNull]
        IDataWithSize Transform([NotNull] IDataWithSize data);

        void AppendTo([NotNull] Reference reference);

        [NotNull]
        string Name { get; }
    }
}
