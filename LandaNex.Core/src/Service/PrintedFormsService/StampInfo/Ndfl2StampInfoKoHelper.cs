/*
 * Handles NDFL-2 result documents for FNS stamps. It finds the result document in a circulation,
 * tells whether a document is one of the NDFL-2 result types, and maps such a document to a
 * protocol status. Fns534ReportStampInfoKoCreator uses it as its last search fallback and for
 * status.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class Ndfl2StampInfoKoHelper : INdfl2StampInfoKoHelper
    {
        public IDocument FindResultDocument([NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            // The documents are sorted and materialised once, so all three searches reuse one
            // time-ordered array.
            IDocument[] documents = dc.GetDocuments().OrderBy(document => document.CreateTime).ToArray();
            // Priority is by type, not by time: the latest error message wins over any acceptance
            // protocol, which wins over any error notification. The result is null if none of the
            // three types is present.
            var result = documents.LastOrDefault(d => d.GetType() == typeof(ErrorMessageDocument)) ??
                         documents.LastOrDefault(d => d.GetType() == typeof(AcceptanceResult2NdflProtocolDocument)) ??
                         documents.LastOrDefault(d => d.GetType() == typeof(ErrorNotificationDocument));
            return result;
        }

        public ProtocolStatus GetProtocolStatus([NotNull] IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            if(document is AcceptanceResult2NdflProtocolDocument)
                return ProtocolStatus.Positive;
            if(document is ErrorMessageDocument || document is ErrorNotificationDocument)
                return ProtocolStatus.Negative;
            // Unknown covers every type outside the three NDFL-2 result types.
            return ProtocolStatus.Unknown;
        }

        public bool DocumentIsNdfl2ResultDocument([NotNull] IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));
            return ndfl2ResultDocumentGroup.Contains(document.GetType());
        }

        private readonly Type[] ndfl2ResultDocumentGroup =
            {
                typeof(AcceptanceResult2NdflProtocolDocument),
                typeof(ErrorMessageDocument),
                typeof(ErrorNotificationDocument),
            };
    }
}
