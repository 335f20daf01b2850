/*
 * Creates a new FileEnumerable for the given path on every call.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
    public class FileEnumerableFactory : IFileEnumerableFactory
    {
        public IFileEnumerable Get(string path)
        {
            return new FileEnumerable(path);
        }
    }
}
