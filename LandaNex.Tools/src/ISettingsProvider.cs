/*
 * Loads and saves settings of type T, exposing both the settings and their file path.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
	public interface ISettingsProvider<T>
	{
		void Save();

		[NotNull]
		T Load();

		[NotNull]
		T Settings { get; }

		string FilePath { get; }
	}
}
