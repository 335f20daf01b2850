/*
 * Builds a bunch descriptor that also carries a bunch count and a list of attendant file names,
 * chosen by which family the bunch type set by the base constructor belongs to. AdvFamily bunches
 * get their count from GetSzvBunchesNumber and no names. Adv6Family bunches get
 * GetSzv6BunchesNumber and GetAdv6AttendantFilenames. Any other type makes the constructor throw
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class AdvPfrBunchDescriptor : PfrBunchDescriptor, IAdvPfrBunchDescriptor
    {
        [NotNull]
        private readonly IEnumerable<string> names;
        private readonly int? count;

        public AdvPfrBunchDescriptor([NotNull] LandaNexPfrDocument pfrDocument)
            : base(pfrDocument)
        {
            if (PfrBunchTypeSets.AdvFamily.Contains(PfrBunchType))
            {
                count = PfrBunchHelper.GetSzvBunchesNumber(pfrDocument);
                // An empty array rather than null, keeping the NotNull mark on SzvNames true.
                names = new string[0];
            }
            else if (PfrBunchTypeSets.Adv6Family.Contains(PfrBunchType))
            {
                count = PfrBunchHelper.GetSzv6BunchesNumber(pfrDocument);
                names = PfrBunchHelper.GetAdv6AttendantFilenames(pfrDocument);
            }
            else
                throw new ArgumentException("Неверный тип пачки для данного конструктора.", nameof(PfrBunchType));
        }

        public int? SzvCount => count;

        [NotNull]
        public IEnumerable<string> SzvNames => names;
    }
}
