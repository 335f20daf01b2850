/*
 * Declares a factory that maps a transform name string to its ITransformFacade, the object that
 * applies and appends that transform.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms.Facades;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms
{
    public interface ITransformFacadeFactory
    {
        [NotNull]
        ITransformFacade Create([NotNull] string transformName);
    }
}
