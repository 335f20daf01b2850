/*
 * Creates 534 submission circulations and looks up the account and organization that suit one.
 * Each method opens its own session container and fetches the submission circulation manager from
 * it. It returns what that manager gives back before the container is disposed. Creation supplies
 * a fresh id and the current UTC time, and this method itself makes no warrant or creator calls.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class Fns534SubmissionUtility : DCUtility<IFns534SubmissionDC>, IFns534SubmissionUtility
    {
        public IFns534SubmissionDC CreateDC(Fns534SubmissionDCCreationParams creationParams)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionCommitedContainer(true))
            {
                var docId = Guid.NewGuid();
                var postingDate = DateTime.UtcNow;
                var dcManager = sessionContainer.Get<IFns534SubmissionDCManager>();
                // The id and posting date are generated here and passed in together with the
                // creation parameters.
                return dcManager.CreateNew(docId, creationParams, postingDate);
            }
        }

        public AccountAndOrganization<IOrganization> GetSuitableAccount(IFns534SubmissionDC dc)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                // Only the INN/KPP pair from the submission goes into the selector; no Knd is
                // passed, unlike the 534 report lookup.
                var param = new FnsAccountSelectorParams(dc.GetSubmission().GetInnKpp());
                var dcManager = sessionContainer.Get<IFns534SubmissionDCManager>();
                return dcManager.GetSuitableAccount(param);
            }
        }

        protected override IDCManager<IFns534SubmissionDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<IFns534SubmissionDCManager>();
        }
    }
}
