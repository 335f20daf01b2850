/*
 * Exposes the core bad DC service to COM callers by forwarding calls to a wrapped core instance.
 * Returned bad DC infos and jobs are converted into COM descriptors and handed back in a
 * CollectionWrapper.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("715546D9-DFDE-4688-AA2A-C9FF06C3F7A7"), ClassInterface(ClassInterfaceType.None)]
    public class BadDCService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IBadDCService
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.IBadDCService sourceService;

        private BadDCService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IBadDCService sourceService)
        {
            this.sourceService = sourceService;
        }

        [NotNull]
        public string ServiceName { 
            get { return sourceService.ServiceName; }
        }

        [NotNull]
        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections.ICollectionWrapper GetAllBadDCInfos()
        {
            // Each record is converted with BadDCInfoDescriptor.Create, and ToList builds the list
            // eagerly, so the core enumeration runs once, inside this call.
            return new TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections.CollectionWrapper(
                sourceService.GetAllBadDCInfos().Select(badDC => COM.DescriptorsImpl.BadDCInfoDescriptor.Create(badDC)).ToList());
        }

        public void RemoveBadDCInfo([NotNull] string id)
        {
            sourceService.RemoveBadDCInfo(id);
        }

        public COM.Collections.ICollectionWrapper CreateRequestBadDocumentsJobs([NotNull] string id)
        {
            // A fresh token is made on every call and passed to the core service with the id, so
            // two calls for the same id never share a token.
            var token = Guid.NewGuid();
            return new TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections.CollectionWrapper(
                sourceService.CreateRequestBadDocumentsJobs(id, token).Select(job => COM.DescriptorsImpl.JobDescriptor.Create(job)).ToList());
        }

        internal static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IBadDCService Create([NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the given service is not the core bad DC
            // service.
            return new BadDCService((TelnoVik.GARLENOR.LandaNex.Integration.Services.IBadDCService)sourceService);
        }
    }
}
