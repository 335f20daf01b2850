/*
 * Narrows the shared DC contract to creating an IFnsIonDCDescriptor. It can be built from
 * in-memory bytes, which need an explicit file name, or from a file path.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices
{
    [ComVisible(false)]
    public interface IFnsIonDCService : IDCServiceBase
    {
        [NotNull]
        IFnsIonDCDescriptor CreateDC([NotNull] byte[] content, [NotNull] string fileName);

        [NotNull]
        IFnsIonDCDescriptor CreateDCFromFile([NotNull] string path);
    }
}
