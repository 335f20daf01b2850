/*
 * Checks that a set of PFR report bunches mixes types consistently and reports at most one
 * problem. GetProblems first looks at the distinct bunch types. Several types must all fit inside
 * one allowed combination, and a single-type RSV set gets special handling by balance and period.
 * Otherwise it runs the static rule table and keeps each rule whose CanApply accepts the bunches
 * and their type set. CheckBunches then reduces the result to the first error, or else the first
 * warning, so the table order decides which message wins.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.Logic;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class PfrBunchesTypesMixingChecker : IPfrBunchesRestrictionChecker
    {
        /// <summary>
        /// Returns a one-element array with the chosen problem, or null (not an empty list) when
        /// there is nothing to report.
        /// </summary>
        public IList<Problem> CheckBunches(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            var allProblems = GetProblems(bunches);
            // Errors outrank warnings regardless of position. Among problems of the same severity
            // the earliest produced wins, which for table rules follows table order.
            var criticalProblem = allProblems.FirstOrDefault(problem => problem.Type == ProblemType.Error) ??
                                  allProblems.FirstOrDefault(problem => problem.Type == ProblemType.Warning);
            if (criticalProblem != null)
                return new[] {criticalProblem};
            return null;
        }

        /// <summary>
        /// Each early return settles the result without consulting the rule table: an empty type
        /// set, a matching single-type RSV case, or an illegal mix.
        /// </summary>
        private static IEnumerable<Problem> GetProblems(IList<IPfrBunchDescriptor> bunches)
        {
            // Null bunch types are dropped, so bunches with an unknown type take no part in the
            // type-set checks but are still passed to the rules.
            var bunchTypes = new HashSet<PfrBunchType>(bunches.Select(bunch => bunch.PfrBunchType).NotNulls());
            if (bunchTypes.Count == 0)
                return noProblems;
            // A single type never counts as an illegal mix. The RSV checks below match only when
            // every bunch is an RSV descriptor, and if none of them match, the rule table is still
            // consulted.
            if (bunchTypes.Count == 1)
            {
                // A zero balance must be true rather than null. For example, one RSV bunch with an
                // unknown balance makes this check fail and lets the next checks run.
                if (AreRsvBunchesWithCondition(bunches, bunch => bunch.IsZeroBalance == true)) return noProblems;
                if (AreRsvBunchesWithCondition(bunches, bunch => bunch.IsRsv2 && DatePeriodHelper.From2011To2012(bunch.ReportingPeriod))) return new[] {new Problem("Отсутствуют пачки АДВ и СЗВ", ProblemType.Warning)};
                if (AreRsvBunchesWithCondition(bunches, bunch => bunch.IsRsv2 && DatePeriodHelper.Is2013(bunch.ReportingPeriod))) return new[] {new Problem("Отсутствуют пачки АДВ-6-2 и СЗВ-6-4", ProblemType.Warning)};
            }
            else if (bunchTypes.Count > 1 && IsIllegalCombinationOfBunchTypes(bunchTypes))
                return new[] {new Problem("Типы всех пачек должны совпадать", ProblemType.Error)};

            // Each applicable rule contributes one problem, so several may be produced. ToArray
            // materializes them so the two scans in CheckBunches do not rerun the rules.
            return possibleProblems.Where(problem => problem.CanApply(bunches, bunchTypes))
                .Select(problem => problem.GetProblem(bunches))
                .ToArray();
        }

        private static bool AreRsvBunchesWithCondition(IEnumerable<IPfrBunchDescriptor> bunches, System.Predicate<IRsvPfrBunchDescriptor> predicate)
        {
            // Requires every bunch to be an RSV descriptor that satisfies the predicate. An empty
            // sequence would pass, but GetProblems calls this only when at least one bunch has a
            // type.
            return bunches.All(bunch => bunch is IRsvPfrBunchDescriptor && predicate((IRsvPfrBunchDescriptor)bunch));
        }

        private static bool IsIllegalCombinationOfBunchTypes(ISet<PfrBunchType> bunchTypes)
        {
            // The type set is legal when some allowed combination contains all of it. A mix that
            // takes one type found only in the first combination and another found only in the
            // second is therefore rejected.
            return !allowedCombinationsOfBunchTypes.Exists(set => set.IsSupersetOf(bunchTypes));
        }

        /// <summary>
        /// Each entry is a set of types that may appear together: the ADV family with SZV, or the
        /// SZV-6, ADV-6 and RSV families together with Rsv1_6.
        /// </summary>
        private static readonly List<ISet<PfrBunchType>> allowedCombinationsOfBunchTypes = new List<ISet<PfrBunchType>>
        {
            new HashSet<PfrBunchType>(PfrBunchTypeSets.AdvFamily.Concat(new[] {PfrBunchType.Szv})),
            new HashSet<PfrBunchType>(
                PfrBunchTypeSets.Szv6Family
                    .Concat(PfrBunchTypeSets.Adv6Family)
                    .Concat(PfrBunchTypeSets.RsvFamily)
                    .Concat(new[] {PfrBunchType.Rsv1_6}))
        };

        /// <summary>
        /// Each rule pairs a message and severity with a period predicate and a type pattern built
        /// by the chained calls, and t =&gt; true makes a rule independent of period.
        /// CorrectionTypeExceptionRule entries become warnings when all bunches are corrections.
        /// Since CheckBunches keeps only the first error or first warning, moving an entry changes
        /// which message is shown when several rules apply.
        /// </summary>
        private static readonly IList<ProblemAnalyzer> possibleProblems = new List<ProblemAnalyzer>
        {
            new Error("За периоды до 2011 года пачки РСВ предоставляются отдельно от пачек АДВ и СЗВ", DatePeriodHelper.Before2011)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).ContainsGroup(PfrBunchTypeSets.Adv6Family).Contains(PfrBunchType.Szv6),
            new CorrectionTypeExceptionRule("Отсутствует пачка СЗВ", DatePeriodHelper.Before2011)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family),
            new CorrectionTypeExceptionRule("Отсутствует пачка АДВ", DatePeriodHelper.Before2011)
                .Contains(PfrBunchType.Szv6),
            new Error("За периоды до 2011 года пачки РСВ предоставляются отдельно от пачек АДВ и СЗВ", DatePeriodHelper.Before2011)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).ContainsGroup(PfrBunchTypeSets.Adv6Family),
            new Error("За периоды до 2011 года пачки РСВ предоставляются отдельно от пачек АДВ и СЗВ", DatePeriodHelper.Before2011)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).Contains(PfrBunchType.Szv6),
            new Warning("Отсутствует пачка АДВ", t => true)
                .Contains(PfrBunchType.Szv),
            new Error("Отсутствует пачка РСВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family).Contains(PfrBunchType.Szv6),
            new Error("Отсутствуют пачки РСВ и СЗВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ и РСВ", DatePeriodHelper.From2011To2012)
                .Contains(PfrBunchType.Szv6),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ и СЗВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily),
            new Error("Отсутствует пачка СЗВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).ContainsGroup(PfrBunchTypeSets.Adv6Family),
            new CorrectionTypeExceptionRule("Отсутствует пачка АДВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).Contains(PfrBunchType.Szv6),
            new Error("Отсутствует пачка РСВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family).Contains(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ и РСВ", DatePeriodHelper.From2011To2012)
                .Contains(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствует пачка АДВ", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).Contains(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new Warning("Возможно, отсутствует пачка СЗВ-6-3", arg => DatePeriodHelper.From2011To2012(arg) && DatePeriodHelper.PeriodIsYear(arg))
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).ContainsGroup(PfrBunchTypeSets.Adv6Family).Contains(PfrBunchType.Szv6),
            new Warning("Возможно, отсутствует пачка СЗВ-6-1 или СЗВ-6-2", DatePeriodHelper.From2011To2012)
                .Contains(PfrBunchType.Szv6_3),
            new Error("Отсутствуют пачки РСВ и СЗВ-6-1 (или СЗВ-6-2)", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family).Contains(PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ и СЗВ-6-1 (или СЗВ-6-2)", DatePeriodHelper.From2011To2012)
                .SetCondition(ContainsAllWithNotZeroBalance)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).Contains(PfrBunchType.Szv6_3),
            new Error("Отсутствует пачка СЗВ-6-1 (или СЗВ-6-2)", DatePeriodHelper.From2011To2012)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily).ContainsGroup(PfrBunchTypeSets.Adv6Family).Contains(PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ-6-2 и СЗВ-6-4", DatePeriodHelper.Is2013)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily)
                .Optional(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new Error("Отсутствуют пачки РСВ и СЗВ-6-4", DatePeriodHelper.Is2013)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family)
                .Optional(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ-6-2 и РСВ", DatePeriodHelper.Is2013)
                .Contains(PfrBunchType.Szv6_4)
                .Optional(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new Error("Отсутствует пачка СЗВ-6-4", DatePeriodHelper.Is2013)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family)
                .Optional(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствует пачка АДВ-6-2", DatePeriodHelper.Is2013)
                .ContainsGroup(PfrBunchTypeSets.RsvFamily)
                .Contains(PfrBunchType.Szv6_4)
                .Optional(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new Error("Отсутствует пачка РСВ", DatePeriodHelper.Is2013)
                .ContainsGroup(PfrBunchTypeSets.Adv6Family)
                .Contains(PfrBunchType.Szv6_4)
                .Optional(PfrBunchType.Szv6, PfrBunchType.Szv6_3),
            new CorrectionTypeExceptionRule("Отсутствуют пачки АДВ-6-2 и РСВ", DatePeriodHelper.Is2013)
                .Contains(PfrBunchType.Szv6)
                .Optional(PfrBunchType.Szv6_3),

            new CorrectionTypeRsv1_2014_ExceptionRule("Отсутствует пачка «РСВ-1 (Раздел 6)»", DatePeriodHelper.From2014)
                .Contains(PfrBunchType.Rsv1)
                .Optional(PfrBunchTypeSets.Szv6Family),
            new Warning("Отсутствует пачка «РСВ-1»", DatePeriodHelper.From2014)
                .Contains(PfrBunchType.Rsv1_6)
                .Optional(PfrBunchTypeSets.Szv6Family),
            new CorrectionTypeExceptionRule("Отсутствует пачка «РСВ-1»", DatePeriodHelper.From2014)
                .SetCondition(ContainsAnyNotZeroBalance)
                .Contains(PfrBunchType.Rsv1_6)
                .Optional(PfrBunchTypeSets.Szv6Family),
            new CorrectionTypeExceptionRule("Отсутствует пачка «РСВ-1»", DatePeriodHelper.From2014)
                .Optional(PfrBunchTypeSets.Szv6Family)
        };

        /// <summary>
        /// True only when at least one bunch carries a balance and each such bunch has
        /// IsZeroBalance explicitly false; bunches without a balance are ignored. For example,
        /// balances {false, null} give false, and a set with no balance-carrying bunch gives false.
        /// </summary>
        private static bool ContainsAllWithNotZeroBalance(IEnumerable<IPfrBunchDescriptor> bunches)
        {
            var balancedBunches = bunches.Where(b => b is IPfrBunchDescriptorWithBalance).ToArray();
            if (balancedBunches.Length > 0)
                return balancedBunches.Cast<IPfrBunchDescriptorWithBalance>().All(b => b.IsZeroBalance == false);
            return false;
        }

        private static bool ContainsAnyNotZeroBalance(IEnumerable<IPfrBunchDescriptor> bunches)
        {
            // False only when every bunch carries a balance that is explicitly zero. A bunch
            // without a balance, or with false or null, makes it true, while an empty set gives
            // false because All is true.
            return !bunches.All(bunch => bunch is IPfrBunchDescriptorWithBalance && ((IPfrBunchDescriptorWithBalance)bunch).IsZeroBalance == true);
        }

        private const string mixingOldRsvErrorMessage = "За периоды до 2011 года пачки РСВ предоставляются отдельно от пачек АДВ и СЗВ";
        /// <summary>
        /// Shared empty result returned by the early exits in GetProblems.
        /// </summary>
        private static readonly IEnumerable<Problem> noProblems = new Problem[0];
    }
}
