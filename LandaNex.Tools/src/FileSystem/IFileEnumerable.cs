using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
	/// <summary>
	/// Files of one folder, enumerated lazily; Dispose closes every search still open.
	/// </summary>
	public interface IFileEnumerable : IEnumerable<IFile>, IDisposable
	{
	}
}
