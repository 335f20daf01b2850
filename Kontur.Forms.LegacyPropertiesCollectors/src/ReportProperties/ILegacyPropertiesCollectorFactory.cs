/*
 * Declares how to get a properties collector for a form version number and classification
 * snapshot; callers that omit the presentation type get InnerFuf.
 */
using Kontur.FormsClassification.Core;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
	public interface ILegacyPropertiesCollectorFactory
	{
		IHlPropertiesCollector GetCollector(int gfv, IClassificationSnapshot classificationSnapshot, LegacyPresentationType presentationType = LegacyPresentationType.InnerFuf);
	}
}
