/*
 * Holds restriction checkers for bunches and their helpers. FormVersionPeriodChecker looks each
 * bunch up by form name and version in a fixed table of allowed reporting periods and reports the
 * bunches whose period falls outside it. PfrBunchesParametersEqualityChecker is a base for
 * checkers that need one parameter to be equal across all bunches; it reports the bunches that
 * differ from the dominant value. DatePeriodHelper classifies a period by its end date, and
 * PfrBunchTypeGroup is a plain set of bunch types.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public static class DatePeriodHelper
    {
        /// <summary>
        /// Unlike the other helpers, this one has no null guard, so the period must not be null; it
        /// is true only when the end falls on 31 December, whatever the begin.
        /// </summary>
        public static bool PeriodIsYear(LandaNexDatePeriod arg)
        {
            return (arg.End.Month == 12) && (arg.End.Day == 31);
        }

        public static bool Before2011(LandaNexDatePeriod arg)
        {
            // This helper and the ones below return false for a null period and look only at the
            // end year.
            return arg != null && (arg.End.Year < 2011);
        }

        public static bool From2011To2012(LandaNexDatePeriod arg)
        {
            return arg != null && (arg.End.Year >= 2011) && (arg.End.Year <= 2012);
        }

        public static bool Is2013(LandaNexDatePeriod arg)
        {
            return arg != null && (arg.End.Year == 2013);
        }

        public static bool From2014(LandaNexDatePeriod arg)
        {
            return arg != null && (arg.End.Year >= 2014);
        }
    }

    public class FormVersionPeriodChecker : IPfrBunchesRestrictionChecker
    {
        public IList<Problem> CheckBunches([NotNull] IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            if(bunches == null)
                throw new System.ArgumentNullException("bunches");
            // At most one problem per bunch; bunches without a table entry, or inside their
            // period, add nothing.
            return bunches
                   .Select(FindProblems)
                   .NotNulls()
                   .ToList();
        }

        [CanBeNull]
        private Problem FindProblems(IPfrBunchDescriptor bunchDescriptor)
        {
            // Looked up by exact name and version; a bunch with a null version never matches,
            // since every table entry has one.
            var formId = new FormId(bunchDescriptor);
            if(!formPeriodProblems.ContainsKey(formId))
                return null;
            var formPeriod = formPeriodProblems[formId];
            // ContainsProblem returns true when the period is allowed, so the problem is reported
            // when it returns false. A null ReportingPeriod passes, as in the other checkers.
            if(!formPeriod.ContainsProblem(bunchDescriptor.ReportingPeriod))
                return new Problem(formPeriod.ErrorMessage, formPeriod.ProblemType, bunchDescriptor);
            return null;
        }

        private class FormPeriod
        {
            /// <summary>
            /// Year-only form: covers 1 January to 31 December of that year, e.g. 2012 gives
            /// 2012-01-01 to 2012-12-31.
            /// </summary>
            public FormPeriod(int year, string errorMessage, ProblemType problemType = ProblemType.Error)
                : this(year, year, errorMessage, problemType)
            {
            }

            public FormPeriod(int beginYear, int endYear, string errorMessage, ProblemType problemType = ProblemType.Error)
                : this(new System.DateTime(beginYear, 1, 1), new System.DateTime(endYear, 12, 31), errorMessage, problemType)
            {
            }

            public FormPeriod(int beginYear, System.DateTime end, string errorMessage, ProblemType problemType = ProblemType.Error)
                : this(new System.DateTime(beginYear, 1, 1), end, errorMessage, problemType)
            {
            }

            /// <summary>
            /// All public constructors end here. A range whose end precedes its begin throws, and
            /// inside the static constructor that throw would make the type initializer fail.
            /// </summary>
            private FormPeriod(System.DateTime begin, System.DateTime end, string errorMessage, ProblemType problemType)
            {
                if(end < begin)
                    throw new System.ArgumentException("Задан некорректный диапазон");

                this.begin = begin;
                this.end = end;
                // Defaults to begin, so the end-date floor has an effect only when it is set
                // later, as the 1101805 entry does.
                MinEndDate = begin;
                ErrorMessage = errorMessage;
                ProblemType = problemType;
            }

            public bool ContainsProblem(LandaNexDatePeriod datePeriod)
            {
                // && binds tighter than ||, so the null test short-circuits the rest. Otherwise
                // the period must start on or after begin and end between MinEndDate and end.
                // Example for the 1101805 entry: 2015-01-01 to 2015-03-31 ends before 2015-06-30
                // and fails, while 2015-01-01 to 2015-06-30 passes.
                return datePeriod == null || begin <= datePeriod.Begin && datePeriod.End <= end && datePeriod.End >= MinEndDate;
            }

            public string ErrorMessage { get; private set; }
            public ProblemType ProblemType { get; private set; }
            public System.DateTime MinEndDate { get; set; }
            private readonly System.DateTime begin;
            private readonly System.DateTime end;
        }

        private class FormId
        {
            public FormId(IPfrBunchDescriptor bunchDescriptor)
                : this(bunchDescriptor.FormName, bunchDescriptor.FormVersion)
            {
            }

            public FormId(string name, int? version = null)
            {
                this.name = name;
                this.version = version;
            }

            public override bool Equals(object obj)
            {
                if(ReferenceEquals(null, obj))
                    return false;
                if(ReferenceEquals(this, obj))
                    return true;
                if(obj.GetType() != GetType())
                    return false;
                return Equals((FormId)obj);
            }

            public override int GetHashCode()
            {
                // Multiplies the name hash by 397 and XORs in the version hash, so equal names and
                // versions give equal hashes, as Equals requires.
                return ((name != null ? name.GetHashCode() : 0) * 397) ^ version.GetHashCode();
            }

            private bool Equals(FormId other)
            {
                // The name comparison is ordinal and case-sensitive; two null versions count as
                // equal.
                return string.Equals(name, other.name) && version == other.version;
            }

            private readonly string name;
            private readonly int? version;
        }

        static FormVersionPeriodChecker()
        {
            // Built once per type. Dictionary.Add throws on a repeated name and version, so each
            // pair may appear only once.
            var problems = new Dictionary<FormId, FormPeriod>();
            // DateTime.MinValue.Year is 1 and DateTime.MaxValue.Year is 9999, so entries built
            // from them are open at that end in practice.
            problems.Add(new FormId("АДВ-6-2", 1102001), new FormPeriod(System.DateTime.MinValue.Year, 2013, "Форма «АДВ-6-2» действительна для годовой отчетности за 2013 год и ранее"));
            problems.Add(new FormId("РСВ-1", 1101801), new FormPeriod(System.DateTime.MinValue.Year, 2011, "Данный формат формы «РСВ-1» действителен для годовой отчетности за 2011 год и ранее"));
            problems.Add(new FormId("РСВ-1", 1101802), new FormPeriod(2012, "Данный формат формы «РСВ-1» действителен только для отчетных периодов за 2012 год"));
            problems.Add(new FormId("РСВ-1", 1101803), new FormPeriod(2013, "Данный формат формы «РСВ-1» действителен только для отчетных периодов за 2013 год"));
            // Only this entry reports a warning instead of an error; its range runs from
            // 2014-01-01 to 2015-03-31.
            problems.Add(new FormId("РСВ-1", 1101804), new FormPeriod(2014, new System.DateTime(2015, 3, 31), "Данный формат формы «РСВ-1» действителен только для отчетных периодов за 2014 год и 1-й квартал 2015 года", ProblemType.Warning));
            problems.Add(new FormId("РСВ-1", 1101805), new FormPeriod(2015, System.DateTime.MaxValue.Year, "Данный формат формы «РСВ-1» действителен начиная с отчетности за 1-е полугодие 2015 года")
                                                       { MinEndDate = new System.DateTime(2015, 6, 30) });
            problems.Add(new FormId("РСВ-2", 1101901), new FormPeriod(System.DateTime.MinValue.Year, 2012, "Данный формат формы «РСВ-2» действителен для годовой отчетности за 2012 год и ранее."));
            problems.Add(new FormId("РСВ-2", 1101902), new FormPeriod(2013, "Данный формат формы «РСВ-2» действителен только для годовой отчетности за 2013 год."));
            problems.Add(new FormId("РСВ-2", 1101903), new FormPeriod(2014, System.DateTime.MaxValue.Year, "Данный формат формы «РСВ-2» действителен начиная с годовой отчетности за 2014 год."));
            problems.Add(new FormId("РСВ-2", 1101904), new FormPeriod(2015, System.DateTime.MaxValue.Year, "Данный формат формы «РСВ-2» действителен начиная с годовой отчетности за 2015 год."));
            formPeriodProblems = problems;
        }

        private static readonly IDictionary<FormId, FormPeriod> formPeriodProblems;
    }

    public class PfrBunchTypeGroup
    {
        public PfrBunchTypeGroup(params PfrBunchType[] items)
        {
            Items = items;
        }

        public bool IsMatch(PfrBunchType bunchType)
        {
            // Linear search over the array given to the constructor.
            return Items.Contains(bunchType);
        }

        public PfrBunchType[] Items { get; private set; }
    }

    public abstract class PfrBunchesParametersEqualityChecker<T> : IPfrBunchesRestrictionChecker
    {
        private readonly System.Func<IPfrBunchDescriptor, T> getParameter;
        private readonly System.Func<IList<IPfrBunchDescriptor>, IPfrBunchDescriptor, string> getParameterUI;
        private readonly string commonErrorMessage;
        private readonly string particularErrorMessage;

        protected PfrBunchesParametersEqualityChecker([NotNull] System.Func<IPfrBunchDescriptor, T> getParameter, [CanBeNull] System.Func<IList<IPfrBunchDescriptor>, IPfrBunchDescriptor, string> getParameterUI, [NotNull] string commonErrorMessage, [NotNull] string particularErrorMessage)
        {
            this.getParameter = getParameter;
            // Without a formatter, a value is shown as the parameter's ToStringSafely text.
            this.getParameterUI = getParameterUI ?? ((bunches, bunch) => getParameter(bunch).ToStringSafely());
            this.commonErrorMessage = commonErrorMessage;
            this.particularErrorMessage = particularErrorMessage;
        }

        public IList<Problem> CheckBunches([NotNull] IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            if(bunches == null)
                throw new System.ArgumentNullException("bunches");

            // Empty input returns null rather than an empty list, as does the all-equal case
            // below, so callers must accept null.
            if(bunches.IsEmpty())
                return null;

            var dominateValueGroup = MaxGroupFinder.FindMaxGroup(bunches, getParameter);

            // When no dominant group comes back, one error with no bunch attached is reported for
            // the whole set.
            if(dominateValueGroup == null)
                return new[] { Problem.CreateError(commonErrorMessage) };

            if(dominateValueGroup.Count != bunches.Count)
            {
                // The bunches outside the returned group are reported, compared by the
                // descriptors' own equality; the group's first bunch supplies the value shown as
                // the expected one.
                var outkastBunches = new HashSet<IPfrBunchDescriptor>(bunches);
                outkastBunches.ExceptWith(dominateValueGroup);
                var dominateValue = getParameterUI(bunches, dominateValueGroup.First());
                // particularErrorMessage takes the bunch's value as {0} and the dominant value as
                // {1}. E.g. if three bunches hold A, A, B and the group returned is the two A
                // bunches, the B bunch gets one error formatted with B and A.
                return outkastBunches.Select(bunch => Problem.CreateError(string.Format(particularErrorMessage, getParameterUI(bunches, bunch), dominateValue), bunch)).ToList();
            }

            return null;
        }
    }
}
