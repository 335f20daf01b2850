/*
 * Creates new docflows of each supported kind: FNS report, ION, submission, FSS, PFR, SFR and
 * statistics. Some kinds start from a file name, others from creation parameters or document
 * proxies. Each method returns a non-null interface for its kind.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;
using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public interface IDCCreator
    {
        /// <summary>
        /// This overload takes a nullable Guid for the user; the one-argument overload below has no
        /// user parameter.
        /// </summary>
        [NotNull]
        IFns534ReportDC CreateFns([NotNull] FnsDCCreationParams fnsDCCreationParams, [CanBeNull] Guid? userId);

        [NotNull]
        IFns534ReportDC CreateFns([NotNull] FnsDCCreationParams fnsDCCreationParams);

        [NotNull]
        IFnsIonDC CreateIon([NotNull] string filename);

        [NotNull]
        IFns534SubmissionDC CreateSubmission([NotNull] Fns534SubmissionDCCreationParams fnsDCCreationParams);

        [NotNull]
        IFssDC CreateFss([NotNull] string filename);

        /// <summary>
        /// Two PFR overloads. This one takes the bunches as sequences together with a reassign
        /// flag; the next takes bunches and protocols as arrays and has no flag.
        /// </summary>
        [NotNull]
        IPFRReportDC CreatePfr([NotNull] IEnumerable<IDocumentProxy> bunches, [NotNull] IEnumerable<IFileDocumentProxy> attachments, bool reassign);

        [NotNull]
        IPFRReportDC CreatePfr([NotNull] IDocumentProxy[] bunches, [NotNull] IDocumentProxy[] protocols, [NotNull] IEnumerable<IFileDocumentProxy> attachments);

        [NotNull]
        ISfrReportDC CreateSfr([NotNull] IDocumentProxy document);

        [NotNull]
        IStatReportDC CreateStat([NotNull] string filename);
    }
}
