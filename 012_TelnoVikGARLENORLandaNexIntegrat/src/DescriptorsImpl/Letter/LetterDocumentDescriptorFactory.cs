using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter
{
    /// <summary>
    /// Used by LetterDCDescriptor to turn letter documents into descriptors; null results are
    /// skipped there.
    /// </summary>
    internal class LetterDocumentDescriptorFactory : IDocumentDescriptorFactory
    {
    }
}
