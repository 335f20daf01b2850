/*
 * Provides two ways to get a PFR registration number. One takes the first bunch descriptor's
 * number, or null for an empty list. The other reads the circulation's own property and throws
 * when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public class PfrRegNumberExtractor : IPfrRegNumberExtractor
    {
        public string ExtractFrom([NotNull] IList<IPfrBunchDescriptor> bunchDescriptors)
        {
            if (bunchDescriptors == null)
                throw new ArgumentNullException(nameof(bunchDescriptors));
            // An empty list returns null rather than throwing, unlike the circulation overload
            // below.
            if (bunchDescriptors.Count <= 0)
                return null;
            return bunchDescriptors[0].PfrRegistrationNumber;
        }

        public string ExtractFrom(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // A null registration number becomes an ApplicationException through a throw
            // expression.
            return dc.PfrRegistrationNumber ?? throw new ApplicationException("В ДО отсутствует регистрационный номер");
        }
    }
}
