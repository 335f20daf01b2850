/*
 * Runs a fixed, ordered chain of restriction checkers over a set of bunches and collects their
 * problems. The public constructor builds the default chain. Check on descriptors with files first
 * reports load failures from InvalidPfrBunchDescriptor entries. Only when there are none does it
 * unwrap the descriptors and run the chain, returning all errors before all warnings.
 * CheckAndThrowOnError runs the same chain but stops at the first checker that reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public class PfrBunchesValidator : IPfrBunchesValidator
    {
        public PfrBunchesValidator()
            :this(new IPfrBunchesRestrictionChecker[]
                      {
                          new PfrBunchesTypesMixingChecker(),
                          new ReportingPeriodsEqualityChecker(),
                          new RegNumbersEqualityChecker(),
                          new SingleBunchChecker(
                              PfrBunchType.Adv1, PfrBunchType.Adv2, PfrBunchType.Adv3, PfrBunchType.Adv8, PfrBunchType.Rv, PfrBunchType.RegistryDsv, PfrBunchType.Spv, PfrBunchType.SzvM, PfrBunchType.Szv_Stag, PfrBunchType.Szv_Korr, PfrBunchType.Szv_Ish, PfrBunchType.Odv_1, PfrBunchType.Szv_Td)
                              .AddGroup(PfrBunchTypeSets.RsvFamily)
                              .AddGroup(PfrBunchTypeSets.AdvFamily)
                              .AddGroup(PfrBunchTypeSets.Adv6Family),
                          new AdvChecker(),
                          new Adv6Checker(),
                          new UniqueFilenamesChecker(),
                          new FormVersionPeriodChecker(),
                          new PfrBunchWithoutAttachmentsChecker(PfrBunchType.Szv_Td),
                      })
        {
        }

        private PfrBunchesValidator(IEnumerable<IPfrBunchesRestrictionChecker> checkers)
        {
            this.checkers = checkers;
        }

        public IList<Problem> Check(IList<IPfrBunchDescriptorWithFile> bunches)
        {
            // Null input yields an empty list rather than null.
            if (bunches == null)
                return new Problem[0];

            var invalidBunches = bunches.OfType<InvalidPfrBunchDescriptor>();
            // Any invalid bunch bypasses all checkers. The result holds one error per invalid
            // bunch, taken from its exception message, and nothing else.
            if (invalidBunches.Any())
                return invalidBunches.Select(invalidBunch => Problem.CreateError(invalidBunch.Exception.Message)).ToList();

            return Check(bunches.Select(bunch => bunch.PfrBunchDescriptor).ToList());
        }

        public IList<Problem> Check(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments = null)
        {
            var problems = new List<Problem>();
            // Attachments without bunches give a warning. When bunches is null, the method then
            // returns only that warning.
            if (attachments != null && attachments.Count > 0)
            {
                if (bunches == null || bunches.IsEmpty())
                    problems.Add(Problem.CreateWarning("Для добавления файлов в программу необходимо указать файлы со сведениями"));
            }

            if (bunches == null)
                return problems;

            var errors = new List<Problem>();
            var warnings = new List<Problem>();
            // Problems are split so that errors come before warnings, while each keeps its checker
            // order. Checkers returning null add nothing.
            checkers.ForEach(
                checker =>
                    {
                        var checkerProblems = checker.CheckBunches(bunches, attachments);
                        if (checkerProblems != null)
                            foreach (var problem in checkerProblems)
                            {
                                if (problem.Type == ProblemType.Error)
                                    errors.Add(problem);
                                else
                                    warnings.Add(problem);
                            }
                    });
            problems.AddRange(errors);
            problems.AddRange(warnings);
            return problems;
        }

        public void CheckAndThrowOnError(IList<IPfrBunchDescriptor> bunches, IList<IFileDocumentProxy> attachments)
        {
            // bunches goes straight to the checkers, and SingleBunchChecker and
            // UniqueFilenamesChecker throw ArgumentNullException on null. Warnings are ignored,
            // and the first error from the first failing checker becomes an ApplicationException.
            checkers.ForEach(checker =>
                                 {
                                     var problems = checker.CheckBunches(bunches, attachments);
                                     if (problems != null)
                                     {
                                         var firstError = problems.FirstOrDefault(problem => problem.Type == ProblemType.Error);
                                         if (firstError != null)
                                             throw new ApplicationException(firstError.Message);
                                     }
                                 });
        }

        private readonly IEnumerable<IPfrBunchesRestrictionChecker> checkers;
    }
}
