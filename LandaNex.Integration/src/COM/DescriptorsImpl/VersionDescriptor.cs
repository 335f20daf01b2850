/*
 * Copies the fields of an integration version record into a COM-visible object: version,
 * description, the two URL strings and the download size, all kept as strings exactly as the
 * source gives them. Create has no nullability annotation on its parameter, but it still goes
 * through COMDescriptorsFactory.CreateSafely with the private constructor.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("F755EA95-9AD8-445A-8389-2D54B5E6E33F")]
public class VersionDescriptor : IVersionDescriptor
{
    private VersionDescriptor([NotNull] Integration.Descriptors.IVersionDescriptor source)
    {
        Version = source.Version;
        Description = source.Description;
        FullDescriptionUrl = source.FullDescriptionUrl;
        DownloadUrl = source.DownloadUrl;
        DownloadSize = source.DownloadSize;
    }

    public string Version { get; private set; }
    public string Description { get; private set; }
    public string FullDescriptionUrl { get; private set; }
    public string DownloadUrl { get; private set; }

    public string DownloadSize { get; private set; }

    internal static IVersionDescriptor Create(Integration.Descriptors.IVersionDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (s) => new VersionDescriptor(s));
    }
}
}
