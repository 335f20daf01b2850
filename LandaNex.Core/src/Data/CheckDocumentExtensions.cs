/*
 * Classifies check documents by their nullable error and warning counts and sums those counts
 * across a circulation's check documents. A document counts as checked only when both counts are
 * present, and any missing count makes the total null.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class CheckDocumentExtensions
    {
        public static bool HasErrors(this ICheckDocument checkDocument)
        {
            // Both counts must be present, so a document with null warnings is not reported as
            // erroneous even if Errors is positive.
            return checkDocument.IsErrorsAndWarningsDetected() &&
                   checkDocument.Errors > 0;
        }

        public static bool IsOK(this ICheckDocument checkDocument)
        {
            // Both counts must be present and not positive; a document with a null count is
            // neither OK nor erroneous.
            return checkDocument.IsErrorsAndWarningsDetected() &&
                   checkDocument.Errors <= 0 &&
                   checkDocument.Warnings <= 0;
        }

        public static bool IsErrorsAndWarningsDetected(this ICheckDocument checkDocument)
        {
            return checkDocument.Errors.HasValue && checkDocument.Warnings.HasValue;
        }

        [CanBeNull]
        public static int? GetErrors(this IDC dc)
        {
            return GetErrors(dc.CheckDocuments);
        }

        [CanBeNull]
        public static int? GetErrors(this IEnumerable<ICheckDocument> checkDocuments)
        {
            return GetTotalCount(checkDocuments, result => result.Errors);
        }

        [CanBeNull]
        public static int? GetWarnings(this IDC dc)
        {
            return GetWarnings(dc.CheckDocuments);
        }

        [CanBeNull]
        public static int? GetWarnings(this IEnumerable<ICheckDocument> checkDocuments)
        {
            return GetTotalCount(checkDocuments, result => result.Warnings);
        }

        [CanBeNull]
        private static int? GetTotalCount([NotNull] IEnumerable<ICheckDocument> checkDocuments, [NotNull] Func<ICheckDocument, int?> getParamValue)
        {
            // Example: counts 2 and 3 give 5; counts 2 and null return null at once; an empty
            // sequence gives 0.
            var totalCount = 0;
            foreach (var result in checkDocuments)
            {
                var count = getParamValue(result);
                if (count == null)
                {
                    return null;
                }
                totalCount += count.Value;
            }
            return totalCount;
        }
    }
}
