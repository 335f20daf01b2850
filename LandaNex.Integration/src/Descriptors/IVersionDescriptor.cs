/*
 * Describes an available program version: the version string, a short description, a link to the
 * full description, a download link and the download size, the last given as a string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    public interface IVersionDescriptor
    {
        string Version
        {
            [NotNull]
            get;
        }

        string Description
        {
            [NotNull]
            get;
        }

        string FullDescriptionUrl
        {
            [NotNull]
            get;
        }

        string DownloadUrl
        {
            [NotNull]
            get;
        }

        string DownloadSize
        {
            [NotNull]
            get;
        }
    }
}
