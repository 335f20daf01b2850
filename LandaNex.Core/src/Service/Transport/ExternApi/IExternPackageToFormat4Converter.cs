/*
 * Builds an ExternPackage from a format-4 Package; getFilename maps a Guid to a file name during
 * the conversion.
 */
using System;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
    public interface IExternPackageToFormat4Converter
    {
        ExternPackage ConvertToExternPackage(Package package, Func<Guid, string> getFilename);
    }
}
