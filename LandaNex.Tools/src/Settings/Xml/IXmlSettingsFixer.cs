/*
 * Adjusts non-null settings in place, as Fix returns nothing; contravariant in T.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsFixer<in T> where T : IXmlSettings
	{
		void Fix([NotNull] T settings);
	}
}
