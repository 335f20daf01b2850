/*
 * Builds bunch descriptors from raw bytes, or paired with their File through Create or
 * CreateSafely.
 */
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPfrBunchDescriptorFactory
    {
        IPfrBunchDescriptor Create(byte[] content);

        IPfrBunchDescriptorWithFile Create(File file);

        IPfrBunchDescriptorWithFile CreateSafely(File file);
    }
}
