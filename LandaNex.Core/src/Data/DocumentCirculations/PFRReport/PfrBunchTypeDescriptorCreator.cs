/*
 * Reduces the descriptors of all bunches in one document circulation to a single summary
 * descriptor. When any bunch is in RsvFamily or Szv6Family, the correction and form type are
 * derived jointly from the RSV correction number and the SZV-6 form types. Otherwise the first Szv
 * bunch, or failing that the first bunch, is normalized and used alone. Normalization swaps form
 * type and correction type when they sit in each other's place, and turns the correction type into
 * a display value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PfrBunchTypeDescriptorCreator : IPfrBunchTypeDescriptorCreator
    {
        /// <summary>
        /// Fallback shown when a correction or form type is missing or not recognized.
        /// </summary>
        private const string Indefinite = "Не указан";

        private const string Initial = "Исходная";
        private const string Corrective = "Корректирующая";
        private const string Additional = "Дополняющая";
        private const string Abrogative = "Отменяющая";
        private const string Mixed = "Смешанная";
        private const string PensionAssignment = "Назначение пенсии";
        private const string Special = "Особая";

        public IPfrBunchTypeDescriptor GetDCSummaryTypeDescriptor(IPFRBunchDocument[] bunchDocuments)
        {
            if (bunchDocuments == null) throw new ArgumentNullException(nameof(bunchDocuments));
            // An empty array passes the null check here and is then rejected by the list overload.
            return GetDCSummaryTypeDescriptor(bunchDocuments.Select(b => new PfrBunchTypeDescriptor(b)).Cast<IPfrBunchTypeDescriptor>().ToList());
        }

        public IPfrBunchTypeDescriptor GetDCSummaryTypeDescriptor(List<IPfrBunchTypeDescriptor> bunchTypeDescriptors)
        {
            if (bunchTypeDescriptors == null) throw new ArgumentNullException(nameof(bunchTypeDescriptors));
            if (!bunchTypeDescriptors.Any()) throw new ArgumentException(nameof(bunchTypeDescriptors));
            // A single RsvFamily or Szv6Family bunch switches the whole circulation to the joint
            // rule, whatever the other bunches are.
            if (bunchTypeDescriptors.Select(bunch => bunch.PfrBunchType)
                .Any(x => PfrBunchTypeSets.RsvFamily.Contains(x) || PfrBunchTypeSets.Szv6Family.Contains(x)))
                return GetDCSummaryRsvSzv6TypeDescriptor(bunchTypeDescriptors);

            var sourceBunchTypeDescriptor = bunchTypeDescriptors.FirstOrDefault(bunch => bunch.PfrBunchType == PfrBunchType.Szv) ?? bunchTypeDescriptors.First();
            var correctedBunchTypeDescriptor = GetCorrectedDescriptor(sourceBunchTypeDescriptor);
            // The form name is taken from all bunches, not only from the one chosen above.
            var formName = PfrReportDCFormKindDetector.GetFormName(bunchTypeDescriptors);
            return new PfrBunchTypeDescriptor(correctedBunchTypeDescriptor.PfrBunchType, correctedBunchTypeDescriptor.FormType, correctedBunchTypeDescriptor.CorrectionType, formName);
        }

        private static IPfrBunchTypeDescriptor GetDCSummaryRsvSzv6TypeDescriptor(List<IPfrBunchTypeDescriptor> bunchTypeDescriptors)
        {
            int? rsvCorrectionNumber = null;
            var formTypesSet = new HashSet<string>();

            foreach (var bunch in bunchTypeDescriptors)
            {
                var bunchType = bunch.PfrBunchType;

                if (PfrBunchTypeSets.Szv6Family.Contains(bunchType))
                {
                    var correctedBunchTypeDescriptor = GetCorrectedDescriptor(bunch);
                    formTypesSet.Add(correctedBunchTypeDescriptor.FormType ?? string.Empty);
                }

                if (PfrBunchTypeSets.RsvFamily.Contains(bunchType))
                {
                    // Each RsvFamily bunch overwrites the number, so with several of them the last
                    // one in list order wins.
                    rsvCorrectionNumber = GetRsvCorrectionNumber(bunch);
                }
            }

            string correctionType;
            string formType;

            // Here at least one Szv6Family bunch exists, so the set is never empty. Example: two
            // bunches with form type "Исходная" give Initial; one "Исходная" and one
            // "Корректирующая" give Mixed.
            if (rsvCorrectionNumber == null)
            {
                correctionType = Mixed;
                if (formTypesSet.Count != 0)
                {
                    if (AllIsString(formTypesSet, Initial))
                    {
                        correctionType = Initial;
                    }
                    else if (AllIsString(formTypesSet, Corrective))
                    {
                        correctionType = Corrective;
                    }
                }

                formType = Indefinite;
            }
            else if (rsvCorrectionNumber == 0)
            {
                // All is true on an empty set, so an RSV number of 0 with no Szv6Family bunches
                // yields Initial and form type "0". With any Szv6Family bunch, the form type
                // becomes Indefinite.
                correctionType = AllIsString(formTypesSet, Initial) ? Initial : Mixed;
                formType = formTypesSet.Count == 0 ? rsvCorrectionNumber.ToString() : Indefinite;
            }
            else
            {
                correctionType = AllIsString(formTypesSet, Corrective) ? Corrective : Mixed;
                // Example: CorrectionType "3" on the RSV bunch gives form type "3". The correction
                // type is Corrective only if every SZV-6 form type is Corrective or there are
                // none.
                formType = rsvCorrectionNumber.ToString();
            }

            var formFilename = PfrReportDCFormKindDetector.GetFormName(bunchTypeDescriptors);
            return new PfrBunchTypeDescriptor(PfrBunchType.Unknown, correctionType, formType, formFilename);
        }

        private static bool AllIsString(IEnumerable<string> set, string value)
        {
            return set.All(v => v.EqualsIgnoreCase(value));
        }

        private static int GetRsvCorrectionNumber(IPfrBunchTypeDescriptor descriptor)
        {
            int result;
            // Empty or non-numeric text counts as 0, so "abc" takes the same branch as "0".
            return int.TryParse(descriptor.CorrectionType, out result) ? result : 0;
        }

        private static IPfrBunchTypeDescriptor GetCorrectedDescriptor(IPfrBunchTypeDescriptor inputDescriptor)
        {
            // With both values empty the descriptor is returned untouched, so its correction type
            // stays empty instead of becoming Indefinite.
            if (string.IsNullOrEmpty(inputDescriptor.FormType) && string.IsNullOrEmpty(inputDescriptor.CorrectionType)) return inputDescriptor;

            // Example: FormType "1" with CorrectionType "Исходная" is swapped, because "1" is not
            // a displayed form type. The result has form type "Исходная" and correction type "1".
            var isFormType = IsFormType(inputDescriptor.FormType);
            var formType = isFormType
                ? inputDescriptor.FormType
                : inputDescriptor.CorrectionType;
            var correctionType = isFormType
                ? inputDescriptor.CorrectionType
                : inputDescriptor.FormType;

            return new PfrBunchTypeDescriptor(inputDescriptor.PfrBunchType, formType, GetCorrectionTypeUserFriendly(correctionType), inputDescriptor.FormName);
        }

        private static string GetCorrectionTypeUserFriendly(string correctionType)
        {
            if (string.IsNullOrEmpty(correctionType))
                return Indefinite;

            // Unlike IsFormType, this comparison is case-sensitive, so "исходная" fails the
            // numeric check and ends as Indefinite. Additional and the other form-type names also
            // end as Indefinite.
            if (correctionType == Initial || correctionType == Corrective || correctionType == Indefinite)
                return correctionType;

            int number;
            if (int.TryParse(correctionType, out number))
                return number.ToString();

            return Indefinite;
        }

        /// <summary>
        /// Mixed and Indefinite are absent, so a FormType holding either of them counts as
        /// misplaced and is swapped.
        /// </summary>
        private static readonly ISet<string> displayedFormTypes = new HashSet<string>
            {
                Initial,
                Additional,
                Corrective,
                Abrogative,
                PensionAssignment,
                Special
            };

        private static bool IsFormType(string formType)
        {
            if (string.IsNullOrEmpty(formType))
                return false;

            return displayedFormTypes.Contains(formType, new StringIgnoreCaseComparer());
        }
    }
}
