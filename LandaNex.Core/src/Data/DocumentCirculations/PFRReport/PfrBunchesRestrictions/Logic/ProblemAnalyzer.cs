/*
 * Describes one rule about which PFR bunch types may be sent together and, when the rule fits,
 * produces the Problem it stands for. A rule is built fluently from obligatory types or groups,
 * the types allowed as extras, a reporting-period test and an optional extra condition. CanApply
 * tests a set of bunches against all of these, and GetProblem then yields the problem for the same
 * bunches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic
{
    internal class ProblemAnalyzer
    {
        private readonly Func<LandaNexDatePeriod, bool> isPeriodApply;
        private readonly Func<IList<IPfrBunchDescriptor>, Problem> getProblemFunc;
        private readonly IList<PfrBunchTypeGroup> bunchTypesObligatoryGroups = new List<PfrBunchTypeGroup>();
        private readonly ISet<PfrBunchType> bunchTypesOptional = new HashSet<PfrBunchType>();
        /// <summary>
        /// Without SetCondition, every set of bunches passes this test.
        /// </summary>
        private Func<IEnumerable<IPfrBunchDescriptor>, bool> isMatch = bunches => true;

        protected ProblemAnalyzer(Func<IList<IPfrBunchDescriptor>, Problem> getProblemFunc, Func<LandaNexDatePeriod, bool> isPeriodApply)
        {
            this.getProblemFunc = getProblemFunc;
            this.isPeriodApply = isPeriodApply;
        }

        public ProblemAnalyzer SetCondition(Func<IEnumerable<IPfrBunchDescriptor>, bool> isMatch)
        {
            this.isMatch = isMatch;
            return this;
        }

        /// <summary>
        /// Each type becomes its own group, so every one of them must be present; repeated calls
        /// add to the groups already set.
        /// </summary>
        public ProblemAnalyzer Contains(params PfrBunchType[] pfrBunchTypesObligatory)
        {
            foreach (var pfrBunchTypeObligatory in pfrBunchTypesObligatory)
                bunchTypesObligatoryGroups.Add(new PfrBunchTypeGroup(new[] { pfrBunchTypeObligatory }));
            return this;
        }

        public ProblemAnalyzer ContainsGroup(PfrBunchType[] groupItems)
        {
            bunchTypesObligatoryGroups.Add(new PfrBunchTypeGroup(groupItems));
            return this;
        }

        public ProblemAnalyzer Optional(params PfrBunchType[] pfrBunchTypesOptional)
        {
            // Unlike Contains, a later call replaces the earlier optional types instead of adding
            // to them.
            bunchTypesOptional.Clear();
            bunchTypesOptional.UnionWith(pfrBunchTypesOptional);
            return this;
        }

        public bool CanApply(IList<IPfrBunchDescriptor> bunches, ISet<PfrBunchType> bunchTypes)
        {
            var outOfGroupTypes = bunchTypes
                .Where(bunchType => bunchTypesObligatoryGroups.All(group => !group.IsMatch(bunchType)))
                .ToList();
            var missingTypes =
                bunchTypesObligatoryGroups
                    .Where(group => !bunchTypes.Any(group.IsMatch))
                    .SelectMany(group => group.Items);
            // Present types that no group matches, plus the items of groups with nothing present,
            // must all be optional. For example, with Contains(A, B) and Optional(C): present
            // types A, B and C leave only C, which is optional, so the rule applies. Present types
            // A and C leave B missing and not optional, so it does not.
            var subsequentBunchTypes = outOfGroupTypes.Concat(missingTypes).Distinct().ToList();

            return bunchTypesOptional.IsSupersetOf(subsequentBunchTypes)
                   && bunches.All(bunch => isPeriodApply(bunch.ReportingPeriod))
                   && isMatch(bunches);
        }

        public Problem GetProblem(IList<IPfrBunchDescriptor> pfrBunchDescriptors)
        {
            return getProblemFunc(pfrBunchDescriptors);
        }
    }

    internal class Warning : ProblemAnalyzer
    {
        /// <summary>
        /// Always yields a warning with the fixed message, whatever bunches are passed.
        /// </summary>
        public Warning(string message, Func<LandaNexDatePeriod, bool> isPeriodApply)
            : base(t => new Problem(message, ProblemType.Warning), isPeriodApply)
        {
        }
    }
}
