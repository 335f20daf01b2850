/*
 * Contract for collectors that read a report stream into name-value properties, tagged with their
 * presentation type.
 */
using System.Collections.Specialized;
using System.IO;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public interface IHlPropertiesCollector
	{
		LegacyPresentationType Type { get; }
		NameValueCollection GetProperties(Stream file);
	}
}
