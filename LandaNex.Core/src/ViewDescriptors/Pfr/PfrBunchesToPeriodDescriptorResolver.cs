/*
 * Picks the period descriptor that describes a PFR report's reporting period. The choice depends
 * on which bunch kinds the report contains, checked in a fixed order of precedence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr
{
	public static class PfrBunchesToPeriodDescriptorResolver
	{
		private static readonly List<PfrBunchType> QuarterBunches = new[] {PfrBunchType.Szv6, PfrBunchType.Szv6_4}.Concat(PfrBunchTypeSets.Adv6Family).ToList();
		private static readonly List<PfrBunchType> GrowingPeriodBunches = new List<PfrBunchType> {PfrBunchType.Rsv1, PfrBunchType.Szv6_3};
		
		public static IPeriodDescriptor GetPeriodDescriptor(IList<PfrBunchType> bunches)
		{
			// Growing-period kinds take precedence over quarter kinds, so a list holding both Rsv1
			// and Szv6 yields GrowingPeriodDescriptor. An empty list falls through to
			// StandartPeriodDescriptor.
			if (GrowingPeriodBunches.Any(bunches.Contains))
				return new GrowingPeriodDescriptor();
			else if (QuarterBunches.Any(bunches.Contains))
				return new QuarterPeriodDescriptor();
			else return new StandartPeriodDescriptor();
		}
	}
}
