/*
 * Chooses the wait intervals used while polling a server check of a PFR report. It picks a longer
 * schedule for large packages, judged by how many bunches have content and by the summed size of
 * the bunches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckPfrBunchesTimoutsGenerator : ICheckPfrBunchesTimoutsGenerator
    {
        private readonly Func<IDocument, long> getBunchSize;
        private readonly Predicate<IDocument> hasContent;
        private const int BunchesEnoughForABigPackage = 100;
        private static readonly long CommonSizeEnoughForABigPackage = 50.Megabyte();

        public CheckPfrBunchesTimoutsGenerator()
            : this(bunch => bunch.GetContentData().Size, bunch => bunch.HasContent())
        {}

        internal CheckPfrBunchesTimoutsGenerator(Func<IDocument, long> getBunchSize, Predicate<IDocument> hasContent)
        {
            this.getBunchSize = getBunchSize;
            this.hasContent = hasContent;
        }

        public IEnumerable<int> GetTimeouts(IDC dc)
        {
            var bunches = ((IPFRReportDC)dc).GetBunches();
            // The count must be strictly greater, so exactly 100 bunches with content keeps the
            // short schedule. The size sum runs over every bunch, including those without content.
            // A dc that is not IPFRReportDC fails the cast.
            if(bunches.Count(b => hasContent(b)) > BunchesEnoughForABigPackage || bunches.Sum(b => getBunchSize(b)) > CommonSizeEnoughForABigPackage)
                return Enumerable.Repeat(1000, 60).Concat(Enumerable.Repeat(5000, 12))
                                 .Concat(Enumerable.Repeat(10000, 6)).Concat(Enumerable.Repeat(30000, 24))
                                 .Concat(Enumerable.Repeat(60000, 15));
            // The short schedule has 84 intervals summing to 300,000, against 117 intervals
            // summing to 1,800,000 for the long one.
            return Enumerable.Repeat(1000, 60).Concat(Enumerable.Repeat(5000, 12)).Concat(Enumerable.Repeat(10000, 6)).Concat(Enumerable.Repeat(20000, 6));
        }
    }
}
