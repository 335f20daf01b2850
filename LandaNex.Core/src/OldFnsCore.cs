/*
 * Handles MNSReportDC docflows directly. Lookups and creation go through a new MNSReportDCUtility
 * on each call, while immediate check and send build jobs and push them through the
 * JobQueueManager. FnsCore decides whether a check is allowed and builds the send job.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class OldFnsCore
    {
        public OldFnsCore(FnsCore fnsCore, JobQueueManager jobQueueManager)
        {
            this.fnsCore = fnsCore;
            this.jobQueueManager = jobQueueManager;
        }

        public MNSReportDC FindDC(Guid dcId)
        {
            return new MNSReportDCUtility().Find(dcId);
        }

        public ICollection<MNSReportDC> GetActiveDCs()
        {
            return new MNSReportDCUtility().GetActive();
        }

        public bool CheckReportImmediate(MNSReportDC mnsReportDC)
        {
            if(!fnsCore.CanCheck(mnsReportDC))
                throw new Exception("Данный документооборот нельзя послать на проверку");
            var job = new CheckReportApiV2Job(mnsReportDC);
            // && short-circuits, so MoveTo runs only after AddJob returns true; if either returns
            // false, the method returns false.
            return jobQueueManager.AddJob(job) && jobQueueManager.MoveTo(job);
        }

        public bool SendReportImmediate(MNSReportDC mnsReportDC)
        {
            // No AddJob call is made here; a null job from CreateSendJob yields false without
            // touching the queue.
            var job = fnsCore.CreateSendJob(mnsReportDC, false);
            return job != null && jobQueueManager.MoveTo(job);
        }

        public MNSReportDC CreateDC(byte[] reportContent)
        {
            return new MNSReportDCUtility().Create(reportContent);
        }

        public MNSReportDC CreateDCFromFile(string path)
        {
            // The length check runs before the file is read, and the file's content bytes then go
            // through CreateDC.
            DocumentFileLengthChecker.Check(path);
            return CreateDC(new File(path).Content.Data);
        }

        private readonly FnsCore fnsCore;
        private readonly JobQueueManager jobQueueManager;
    }
}
