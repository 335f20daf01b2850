/*
 * Builds paths inside one resource part directory by joining the repository path with the part
 * directory name, then appending any caller-given tokens.
 */
#nullable enable

using System.IO;
using System.Linq;

namespace Kontur.Forms.Core.Resources;

public record ResourcesPartInfo(string ResourceRepositoryFullPath, string ResourcePartDirectoryName) : IResourcesPartInfo
{
    public string FullPath => Path.Combine(ResourceRepositoryFullPath, ResourcePartDirectoryName);

    public string GetSubdirectoryFullPath(params string[] pathTokens)
    {
        // FullPath goes first so Path.Combine joins tokens after it in order; a rooted token drops
        // everything before it.
        return Path.Combine(new[] { FullPath }.Concat(pathTokens).ToArray());
    }

    public string GetFileSystemEntryFullPath(params string[] pathTokens)
    {
        return Path.Combine(new[] { FullPath }.Concat(pathTokens).ToArray());
    }
}
