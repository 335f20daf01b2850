/*
 * Reads settings T from an IFile and saves T back to one; all arguments and the read result are
 * non-null.
 */
using JetBrains.Annotations;

using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsManager<T> where T : IXmlSettings
	{
		[NotNull]
		T GetFromFile([NotNull] IFile file);
		void SaveToFile([NotNull] IFile file, [NotNull] T settings);
	}
}
