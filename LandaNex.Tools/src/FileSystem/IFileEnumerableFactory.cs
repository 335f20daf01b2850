/*
 * Creates an IFileEnumerable for the given path string.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
	public interface IFileEnumerableFactory
	{
		IFileEnumerable Get(string path);
	}
}
