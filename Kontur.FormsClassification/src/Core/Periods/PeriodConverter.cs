/*
 * Maps form versions, period codes and SimplePeriod values onto each other, using the codes and
 * descriptors that formatProperties lists per form version and the format and form data from
 * classification. Lookups by code go through TryConvertToDescriptor and then
 * TitleInstanceConverter. Lookups by period go the other way, keeping the codes whose descriptor
 * converts back to the same SimplePeriod. The format-level methods walk every variant of the
 * format that IdHelperCore.GetGF derives from gfv. The interdoc methods also drop reorganization,
 * intermediate-or-final and liquidation codes. Most results are lazy iterators, so the work and
 * any exceptions happen only on enumeration.
 */
using System;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.FormsClassification.Tools;
using System.Collections.Generic;
using System.Linq;

namespace Kontur.FormsClassification.Core.Periods
{
    internal class PeriodConverter : IPeriodConverter
    {
        private readonly IClassification classification;
        private readonly FormatProperties formatProperties;

        public PeriodConverter(
            IClassification classification,
            FormatProperties formatProperties)
        {
            this.classification = classification;
            this.formatProperties = formatProperties;
        }

        /// <summary>
        /// Keeps only those codes of this form version whose descriptor, converted with the
        /// period's year, equals simplePeriod; the filter runs lazily, once per enumeration.
        /// </summary>
        public IEnumerable<CodeWithDescriptor> GetCodesWithDescriptor(int gfv, SimplePeriod simplePeriod)
        {
            return formatProperties.GetAllCodesWithDescriptorSuitableFor(gfv)
                .Where(codeWithDescriptor => codeWithDescriptor.Descriptor.IsSuitableFor(simplePeriod));
        }

        /// <summary>
        /// Whether the form is cumulative decides how ToDatePeriod expands the period into dates.
        /// </summary>
        public DatePeriod GetDatePeriod(int gfv, SimplePeriod simplePeriod)
        {
            var isCumulative = classification.GetForm(gfv).IsCumulative();
            return simplePeriod.ToDatePeriod(isCumulative);
        }

        /// <summary>
        /// Returns null when the code is not listed for this form version or when its descriptor
        /// cannot be turned into a SimplePeriod for the given year.
        /// </summary>
        public SimplePeriod TryConvertToSimplePeriod(int gfv, int year, string periodCode)
        {
            var descriptor = TryConvertToDescriptor(gfv, periodCode);
            return descriptor == null
                ? null
                : TitleInstanceConverter.TryConvertToSimplePeriod(descriptor.Period, descriptor.PeriodNumber, year);
        }

        /// <summary>
        /// Applies the same filtering as GetCodesWithDescriptor to each variant of format gf, in
        /// variant order. Because this is an iterator, the missing-variants exception is thrown on
        /// the first MoveNext, not when the method is called.
        /// </summary>
        private IEnumerable<CodeWithDescriptor> GetCodesForGf(int gf, SimplePeriod simplePeriod)
        {
            var variants = classification.GetFormat(gf).Variants
                ?? throw new InvalidOperationException(string.Format("Variants not found for: '{0}'", gf));

            var periodForms = variants.Select(classification.GetForm);

            foreach (var periodForm in periodForms)
            {
                foreach (var codeWithDescriptor in formatProperties.GetAllCodesWithDescriptorSuitableFor(periodForm.Id)
                             .Where(codeWithDescriptor => codeWithDescriptor.Descriptor.IsSuitableFor(simplePeriod)))
                {
                    yield return codeWithDescriptor;
                }
            }
        }

        /// <summary>
        /// Takes the first entry whose code is equal by ordinal string comparison, so any later
        /// duplicates are ignored; returns null when nothing matches.
        /// </summary>
        private PeriodDescriptor TryConvertToDescriptor(int gfv, string periodCode)
        {
            return formatProperties.GetAllCodesWithDescriptorSuitableFor(gfv)
                .FirstOrDefault(d => d.PeriodCode == periodCode)
                ?.Descriptor;
        }

        /// <summary>
        /// Steps back one period and collects the matching codes across every variant of the form's
        /// format, not only gfv itself.
        /// </summary>
        public IEnumerable<ClassificationGfvYearCode> GetPreviousCodes(int gfv, SimplePeriod simplePeriod)
        {
            var previousSimplePeriod = simplePeriod.GetPrevious();

            return GetCodes(IdHelperCore.GetGF(gfv), previousSimplePeriod);
        }

        public IEnumerable<ClassificationGfvYearCode> GetCodes(int gf, SimplePeriod simplePeriod)
        {
            foreach (var result in GetCodesForGf(gf, simplePeriod))
            {
                // The year comes from the requested period, not from the descriptor.
                yield return new ClassificationGfvYearCode(result.Gfv, simplePeriod.Year, result.PeriodCode);
            }
        }

        public IEnumerable<ClassificationGfvYearCode> GetCodesForInterdoc(int gf, SimplePeriod simplePeriod)
        {
            var codes = GetCodesForGf(gf, simplePeriod);

            foreach (var code in codes)
            {
                var periodModifiers = code.Descriptor.PeriodModifiers;
                // Codes carrying any of these three modifiers are skipped for interdoc use.
                if (periodModifiers.Is(PeriodModifiersEnum.Reorganization)
                    || periodModifiers.Is(PeriodModifiersEnum.IntermidiateOrFinal)
                    || periodModifiers.Is(PeriodModifiersEnum.LastPeriodForLikvidation))
                {
                    continue;
                }

                yield return new ClassificationGfvYearCode(code.Gfv, simplePeriod.Year, code.PeriodCode);
            }
        }

        /// <summary>
        /// Yields nothing when the code cannot be resolved for gfv and year.
        /// </summary>
        public IEnumerable<ClassificationGfvYearCode> GetPreviousCodes(int gfv, int year, string periodCode)
        {
            var foundSimplePeriod = TryConvertToSimplePeriod(gfv, year, periodCode);
            return foundSimplePeriod == null
                ? Enumerable.Empty<ClassificationGfvYearCode>()
                : GetPreviousCodes(gfv, foundSimplePeriod);
        }

        public IEnumerable<ClassificationGfvYearCode> GetPreviousCodesForInterdoc(int gfv, int year, string periodCode)
        {
            var gf = IdHelperCore.GetGF(gfv);
            // This is resolved before the early exits below, so an absent variants list throws on
            // enumeration even when the period code is unknown.
            var variants = classification.GetFormat(gf).Variants
                ?? throw new InvalidOperationException(string.Format("Variants not found for: '{0}'", gf));

            var foundSimplePeriod = TryConvertToSimplePeriod(gfv, year, periodCode);
            if (foundSimplePeriod == null)
            {
                yield break;
            }

            var previousSimplePeriod = foundSimplePeriod.GetPrevious();

            var recieveDescriptor = TryConvertToDescriptor(gfv, periodCode);
            if (recieveDescriptor == null)
            {
                yield break;
            }

            // The received code's modifiers, less the three excluded flags, are the basis for
            // matching codes of the previous period.
            var recieveDescriptorPeriodModifires = recieveDescriptor.PeriodModifiers
                .Exclude(PeriodModifiersEnum.Reorganization)
                .Exclude(PeriodModifiersEnum.IntermidiateOrFinal)
                .Exclude(PeriodModifiersEnum.LastPeriodForLikvidation);

            foreach (var variant in variants)
            {
                var variantPeriodModifiers = classification.GetForm(variant).GetPeriodModifiers();

                var codes = GetCodesWithDescriptor(variant, previousSimplePeriod);

                foreach (var code in codes)
                {
                    // A code is kept only when its modifiers exactly equal the received modifiers
                    // intersected with those of the variant's form; a code with fewer or extra
                    // flags is skipped.
                    var codeIntersect = recieveDescriptorPeriodModifires.Intersect(variantPeriodModifiers);
                    if (code.Descriptor.PeriodModifiers != codeIntersect)
                    {
                        continue;
                    }

                    // The year is taken from the previous period, not from the year argument.
                    yield return new ClassificationGfvYearCode(code.Gfv, previousSimplePeriod.Year, code.PeriodCode);
                }
            }
        }

        /// <summary>
        /// Interdoc counterpart of GetPreviousCodes: it takes the previous period over every
        /// variant of the format, minus the three excluded modifier kinds.
        /// </summary>
        public IEnumerable<ClassificationGfvYearCode> GetPreviousCodesForInterdoc(int gfv, SimplePeriod simplePeriod)
        {
            var previousSimplePeriod = simplePeriod.GetPrevious();

            return GetCodesForInterdoc(IdHelperCore.GetGF(gfv), previousSimplePeriod);
        }
    }
}
