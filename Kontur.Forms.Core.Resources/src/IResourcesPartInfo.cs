/*
 * Describes one resource part of a repository: its full path plus two lookups that take path
 * tokens as a params array and return a string.
 */
namespace Kontur.Forms.Core.Resources
{
    public interface IResourcesPartInfo
    {
        string FullPath { get; }

        string GetSubdirectoryFullPath(params string[] pathTokens);

        // ReSharper disable once UnusedMember.Global
        string GetFileSystemEntryFullPath(params string[] pathTokens);
    }
}
