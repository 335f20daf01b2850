/*
 * Does two jobs: derives a type string for a domain IDocument, and tests a LandaNexDocument
 * against each docflow kind, with one boolean check per kind.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Detectors
{
    public interface IDocumentTypeDetector
    {
        [NotNull]
        string DetectFor([NotNull] IDocument document);

        bool IsFns534ReportDocument([NotNull] LandaNexDocument document);

        bool IsStatDocument([NotNull] LandaNexDocument document);

        bool IsFssDocument([NotNull] LandaNexDocument document);

        bool IsFns534IonDocument([NotNull] LandaNexDocument document);

        bool IsFns534SubmissionDocument([NotNull] LandaNexDocument document);

        bool IsSfrReportDocument([NotNull] LandaNexDocument document);

        /// <summary>
        /// The checks are separate methods, so nothing here makes them mutually exclusive; one
        /// document may pass several.
        /// </summary>
        bool IsPfrDocument([NotNull] LandaNexDocument document);
    }
}
