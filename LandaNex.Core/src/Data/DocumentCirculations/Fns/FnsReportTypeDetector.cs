/*
 * Classifies an FNS report by comparing its KND code string with fixed values. Some checks also
 * compare the form version number, obtained through the injected getter, with a fixed bound. Each
 * public check first rejects a null circulation and then reads the report through GetReport. The
 * version is fetched separately from the KND comparison.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
	public class FnsReportTypeDetector : IFnsReportTypeDetector
	{
		public FnsReportTypeDetector([NotNull] IGfvGetter gfvGetter)
		{
			if(gfvGetter == null) throw new ArgumentNullException("gfvGetter");

			this.gfvGetter = gfvGetter;
		}

		public bool Is2Ndfl(IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			return IsKndEqualTo(dc, "1151078");
		}

		public bool IsNds2015_OrHigher(IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			// Both conditions must hold: the KND is 1151001 and the version is 101012 or higher.
			// Because of &&, the version is fetched only when the KND matches.
			return IsKndEqualTo(dc, "1151001") && HasSameOrHigherGfv(dc, 101012);
		}

		public bool Is2Ndfl_4_00001_OrLess(IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			// The bound is inclusive: a 2-NDFL report with version 105702 qualifies, and 105703
			// does not.
			return Is2Ndfl(dc) && HasSameOrLessGfv(dc, 105702);
		}

		public bool IsRsv2017(IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			return IsKndEqualTo(dc, "1151111");
		}

		public bool IsNds(IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			return IsKndEqualTo(dc, "1151001");
		}

		private bool IsKndEqualTo(IFnsReportDC dc, string knd)
		{
			// Exact, case-sensitive string comparison.
			return dc.GetReport().Knd == knd;
		}

		private bool HasSameOrHigherGfv(IFnsReportDC dc, int minimumGfv)
		{
			return gfvGetter.GetFor(dc.GetReport()) >= minimumGfv;
		}

		private bool HasSameOrLessGfv(IFnsReportDC dc, int maximumGfv)
		{
			return gfvGetter.GetFor(dc.GetReport()) <= maximumGfv;
		}

		private readonly IGfvGetter gfvGetter;
	}
}
