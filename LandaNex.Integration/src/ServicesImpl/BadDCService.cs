/*
 * Lets integration clients list bad-DC records, delete one by id, and queue jobs that request a
 * record's documents. Reads come from IBadDCCore, and CreateRequestBadDocumentsJobs also passes
 * the new jobs to IJobQueueManager. That method describes each job through the DC that
 * IDCCommonCore finds for it. String ids are parsed into Guid before they reach the core.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class BadDCService : IBadDCService
    {
        public BadDCService([NotNull] IBadDCCore badDCCore, IDCCommonCore dcCommonCore, IJobQueueManager jobQueueManager)
        {
            this.badDCCore = badDCCore;
            this.dcCommonCore = dcCommonCore;
            this.jobQueueManager = jobQueueManager;
        }

        [NotNull]
        public ICollection<IBadDCInfoDescriptor> GetAllBadDCInfos()
        {
            // Returns what GetSuitable yields, converted to descriptors and materialised before
            // Invoke returns.
            return IntergationInvoker.Invoke(() => badDCCore.GetSuitable().Select(BadDCInfoDescriptor.Create).ToList());
        }

        public void RemoveBadDCInfo([NotNull] string id)
        {
            // new Guid throws FormatException for a malformed id and ArgumentNullException for
            // null, both before the core is called.
            IntergationInvoker.Invoke(() => { badDCCore.Remove(new Guid(id)); });
        }

        [NotNull]
        public ICollection<IJobDescriptor> CreateRequestBadDocumentsJobs([NotNull] string id, Guid metricsEventId)
        {
            return IntergationInvoker.Invoke(() =>
                {
                    var jobs = badDCCore.CreateRequestPackageJobs(new Guid(id), metricsEventId);
                    // Jobs are queued before any descriptor is built, so the descriptors returned
                    // describe jobs that are already in the queue.
                    jobQueueManager.AddJobs(jobs);
                    // Each descriptor pairs a job with the DC descriptor that FindDCDescriptor
                    // looks up through dcCommonCore.
                    return jobs.Select(job => JobDescriptor.Create(job, job.FindDCDescriptor(dcCommonCore))).ToList();
                });
        }

        public string ServiceName => "BadDCService";

        private readonly IBadDCCore badDCCore;
        private readonly IDCCommonCore dcCommonCore;
        private readonly IJobQueueManager jobQueueManager;
    }
}
