/*
 * Pins the access type of the settings base class to the stored type itself, so a derived provider
 * hands out T and must still supply GetDefault.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

using log4net;
using log4net.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public abstract class SettingsProvider<T> : SettingsProviderSmartAccess<T, T> where T : class
{
	protected SettingsProvider(string filePath, bool overwriteOnLoad) : base(filePath, overwriteOnLoad)
	{
	}
}
