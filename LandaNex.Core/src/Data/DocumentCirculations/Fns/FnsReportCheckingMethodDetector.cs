/*
 * Decides whether an FNS report is checked asynchronously. Reports that the type detector
 * classifies as NDS 2015 or higher always answer yes. For any other report, the form version
 * number is fetched for the report, and the forms property stored for that number decides. When
 * that property is absent, the answer is no.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
	public class FnsReportCheckingMethodDetector : IFnsReportCheckingMethodDetector
	{
		public FnsReportCheckingMethodDetector(
			[NotNull] IFnsReportTypeDetector fnsReportTypeDetector,
			[NotNull] IGfvGetter gfvGetter,
			[NotNull] IFormsPropertiesExtractor formsPropertiesExtractor)
		{
			if(fnsReportTypeDetector == null) throw new ArgumentNullException("fnsReportTypeDetector");
			if(gfvGetter == null) throw new ArgumentNullException("gfvGetter");
			if(formsPropertiesExtractor == null) throw new ArgumentNullException("formsPropertiesExtractor");

			this.fnsReportTypeDetector = fnsReportTypeDetector;
			this.gfvGetter = gfvGetter;
			this.formsPropertiesExtractor = formsPropertiesExtractor;
		}

		public bool UseAsyncCheck([NotNull] IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			// The version lookup below runs only when this shortcut fails.
			if(fnsReportTypeDetector.IsNds2015_OrHigher(dc))
				return true;

			int gfv = gfvGetter.GetFor(dc.GetReport());
			// Example: a report whose version has no UseAsyncCheck property gets null here, which
			// becomes false, so the check is synchronous.
			return formsPropertiesExtractor.FindUseAsyncCheckProperty(gfv) ?? false;
		}

		private readonly IFnsReportTypeDetector fnsReportTypeDetector;
		private readonly IGfvGetter gfvGetter;
		private readonly IFormsPropertiesExtractor formsPropertiesExtractor;
	}
}
