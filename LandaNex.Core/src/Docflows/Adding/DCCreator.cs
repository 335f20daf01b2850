/*
 * Builds document circulations of several kinds (FNS reports and submissions, ION, FSS, PFR, SFR,
 * statistics) by handing each request to the matching utility, and sometimes picks an account for
 * the new object. After every creation attempt the result goes to the background task manager that
 * records circulations added offline. Most public methods run their work through
 * CreateWithOfflineAddingLog, which records even when creation throws and then rethrows. The PFR
 * overload with reassign records on its own and also removes the new circulation if subject
 * assignment fails. The constructor rejects null for each dependency, so the fields are never null
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;
using File = TelnoVik.GARLENOR.Core.File;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public class DCCreator : IDCCreator
    {
        public DCCreator([NotNull] IFns534ReportDCUtility fns534ReportDcUtility,
                         [NotNull] IFns534SubmissionUtility submissionUtility,
                         [NotNull] IFssDCUtility fssDcUtility,
                         [NotNull] IFnsIonDCUtility fnsIonDcUtility,
                         [NotNull] IPFRReportUtility pfrReportUtility,
                         [NotNull] ISfrReportUtility sfrReportUtility,
                         [NotNull] IStatDCUtility statDcUtility,
                         [NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            if (fns534ReportDcUtility == null)
                throw new ArgumentNullException(nameof(fns534ReportDcUtility));
            this.fns534ReportDcUtility = fns534ReportDcUtility;

            if (submissionUtility == null)
                throw new ArgumentNullException(nameof(submissionUtility));
            this.submissionUtility = submissionUtility;

            if (fssDcUtility == null)
                throw new ArgumentNullException(nameof(fssDcUtility));
            this.fssDcUtility = fssDcUtility;

            if (fnsIonDcUtility == null)
                throw new ArgumentNullException(nameof(fnsIonDcUtility));
            this.fnsIonDcUtility = fnsIonDcUtility;

            if (pfrReportUtility == null)
                throw new ArgumentNullException(nameof(pfrReportUtility));
            this.pfrReportUtility = pfrReportUtility;

            if (sfrReportUtility == null)
                throw new ArgumentNullException(nameof(sfrReportUtility));
            this.sfrReportUtility = sfrReportUtility;

            if (statDcUtility == null)
                throw new ArgumentNullException(nameof(statDcUtility));
            this.statDcUtility = statDcUtility;

            if (sessionContainerFactory == null)
                throw new ArgumentNullException(nameof(sessionContainerFactory));
            this.sessionContainerFactory = sessionContainerFactory;
        }

        /// <summary>
        /// Unlike the overload without userId, this one creates the circulation for the given user
        /// and does not call GetSuitableAccount afterwards.
        /// </summary>
        public IFns534ReportDC CreateFns(FnsDCCreationParams fnsDCCreationParams, Guid? userId)
        {
            if (fnsDCCreationParams == null)
                throw new ArgumentNullException(nameof(fnsDCCreationParams));
            return CreateWithOfflineAddingLog(() => CreateFnsDC(fnsDCCreationParams, userId));
        }

        public IFns534ReportDC CreateFns(FnsDCCreationParams fnsDCCreationParams)
        {
            if (fnsDCCreationParams == null)
                throw new ArgumentNullException(nameof(fnsDCCreationParams));
            return CreateWithOfflineAddingLog(() =>
                {
                    var dc = CreateFnsDC(fnsDCCreationParams);
                    // The account is picked inside the wrapped function, so a failure here is also
                    // reported after the record call gets the default value.
                    fns534ReportDcUtility.GetSuitableAccount(dc, false);
                    return dc;
                });
        }

        public IFnsIonDC CreateIon(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            return CreateWithOfflineAddingLog(() =>
                {
                    // The file is wrapped as a File, with both other creation parameters null, and
                    // the account lookup runs right after creation.
                    var dc = fnsIonDcUtility.Create(new FnsDCCreationParams(new File(filename), null, null));
                    fnsIonDcUtility.GetAccount(dc);
                    return dc;
                });
        }

        public IFns534SubmissionDC CreateSubmission(Fns534SubmissionDCCreationParams fnsDCCreationParams)
        {
            if (fnsDCCreationParams == null)
                throw new ArgumentNullException(nameof(fnsDCCreationParams));
            return CreateWithOfflineAddingLog(() =>
                {
                    var dc = submissionUtility.CreateDC(fnsDCCreationParams);
                    submissionUtility.GetSuitableAccount(dc);
                    return dc;
                });
        }

        public IFssDC CreateFss(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            return CreateWithOfflineAddingLog(() => fssDcUtility.Create(new File(filename)));
        }

        public IPFRReportDC CreatePfr([NotNull] IEnumerable<IDocumentProxy> bunches, [NotNull] IEnumerable<IFileDocumentProxy> attachments, bool reassign)
        {
            if (bunches == null)
                throw new ArgumentNullException(nameof(bunches));
            if (attachments == null)
                throw new ArgumentNullException(nameof(attachments));

            // This call is outside the wrapper, so if creation throws, nothing is recorded and the
            // exception propagates directly.
            var dc = Create(bunches, attachments);
            if (!reassign)
            {
                CountDCIfOffline(dc);
                return dc;
            }

            // The assignment error is held back so the circulation is recorded before the code
            // removes it and rethrows.
            Exception exception = null;
            try
            {
                pfrReportUtility.AssignSubjectsOrThrowExceptionFor(dc);
            }
            catch (Exception e)
            {
                exception = e;
            }

            CountDCIfOffline(dc);

            if (exception != null)
            {
                // Removal runs only after recording, so a circulation whose subjects could not be
                // assigned is still counted once before it is discarded.
                pfrReportUtility.Remove(dc);
                throw exception;
            }

            return dc;
        }

        public IPFRReportDC CreatePfr(IDocumentProxy[] bunches, IDocumentProxy[] protocols, IEnumerable<IFileDocumentProxy> attachments)
        {
            // The wrapper has no null checks on the arrays, so a null array fails inside it, and
            // that failure is also recorded before it is rethrown.
            return CreateWithOfflineAddingLog(() =>
                {
                    // The two arrays are paired by index, so unequal lengths are rejected before
                    // any pair is built.
                    if (bunches.Length != protocols.Length)
                        throw new ApplicationException("Количество пачек и протоколов локальной проверки не совпадает.");

                    var pairs = new LandaNexTuple<IDocumentProxy, IDocumentProxy>[bunches.Length];
                    // With three bunches and three protocols, pairs becomes (b0,p0), (b1,p1),
                    // (b2,p2) in input order.
                    for (var i = 0; i < bunches.Length; i++)
                    {
                        pairs[i] = new LandaNexTuple<IDocumentProxy, IDocumentProxy>(bunches[i], protocols[i]);
                    }

                    return pfrReportUtility.Create(pairs, attachments);
                });
        }

        public ISfrReportDC CreateSfr(IDocumentProxy document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            return CreateWithOfflineAddingLog(() => sfrReportUtility.Create(document));
        }

        public IStatReportDC CreateStat(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));
            return CreateWithOfflineAddingLog(() => statDcUtility.Create(new File(filename)));
        }

        /// <summary>
        /// Public so callers outside the wrapper can record a circulation. The manager comes from a
        /// fresh committed session container, which is disposed straight after SaveOrUpdateFor.
        /// </summary>
        public void CountDCIfOffline(IDC dc)
        {
            using (var sessionContainer = sessionContainerFactory.GetSessionCommitedContainer(false))
            {
                sessionContainer.Get<IOfflineDCAddingMetricSendingBackgroundTaskManager>().SaveOrUpdateFor(dc);
            }
        }

        [NotNull]
        private IPFRReportDC Create([NotNull] IEnumerable<IDocumentProxy> bunches, [NotNull] IEnumerable<IFileDocumentProxy> attachments)
        {
            // Each bunch is paired with a null protocol, which is the form the other CreatePfr
            // overload fills with real protocols.
            return pfrReportUtility.Create(bunches.Select(proxy => new LandaNexTuple<IDocumentProxy, IDocumentProxy>(proxy, null)).ToArray(), attachments);
        }

        private IFns534ReportDC CreateFnsDC(FnsDCCreationParams fnsDCCreationParams, Guid? userId = null)
        {
            // Creation time is measured under the name CreateFnsDC. The default null userId lets
            // the parameterless overload reuse this helper.
            using (Performance.Logger(nameof(CreateFnsDC)).Measure())
                return fns534ReportDcUtility.Create(fnsDCCreationParams, userId);
        }

        /// <summary>
        /// The result is always recorded, whether creation succeeded or threw, and then any caught
        /// exception is rethrown.
        /// </summary>
        private T CreateWithOfflineAddingLog<T>(Func<T> createFunction)
            where T : IDC
        {
            // If createFunction throws, dc stays default(T), and that value is what gets recorded.
            var dc = default(T);
            Exception exception = null;
            try
            {
                dc = createFunction();
            }
            catch (Exception e)
            {
                exception = e;
            }

            CountDCIfOffline(dc);

            if (exception != null)
                throw exception;

            return dc;
        }

        #region Dependencies

        private readonly IFns534ReportDCUtility    fns534ReportDcUtility;
        private readonly IFns534SubmissionUtility  submissionUtility;
        private readonly IFssDCUtility             fssDcUtility;
        private readonly IFnsIonDCUtility          fnsIonDcUtility;
        private readonly IPFRReportUtility         pfrReportUtility;
        private readonly ISfrReportUtility         sfrReportUtility;
        private readonly IStatDCUtility            statDcUtility;
        private readonly ISessionContainerFactory  sessionContainerFactory;

        #endregion
    }
}
