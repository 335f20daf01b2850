/*
 * Creates a non-null settings object T; covariant in T.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsFactory<out T> where T : IXmlSettings
	{
		[NotNull]
		T Create();
	}
}
