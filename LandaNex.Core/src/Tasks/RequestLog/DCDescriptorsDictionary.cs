/*
 * Looks up descriptors by circulation id. Init calls the supplied loader with the NHibernate
 * service and the package groups, then indexes what it returns. FindDescriptor answers from that
 * index afterwards. Init must run before FindDescriptor, and each Init replaces the previous index
 * completely.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public class DCDescriptorsDictionary<TDCDescriptor> : IDCDescriptorsDictionary<TDCDescriptor>
        where TDCDescriptor : DCDescriptor
    {
        public DCDescriptorsDictionary([NotNull] Func<INHibernateService, IList<PackageInfoDCGroup>, List<TDCDescriptor>> getDescriptors)
        { 
            // The loader is required up front because Init calls it without checking.
            if(getDescriptors == null)
                throw new ArgumentNullException("getDescriptors");
            this.getDescriptors = getDescriptors;
        }

        public void Init(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            var descriptors = getDescriptors(hibernateService, packageInfoDcGroups);
            dictionary = new Dictionary<Guid, TDCDescriptor>();
            // Duplicate ids do not throw; the indexer keeps the last descriptor returned for that
            // id.
            foreach(var descriptor in descriptors)
                dictionary[descriptor.Id] = descriptor;
        }

        [CanBeNull]
        public TDCDescriptor FindDescriptor(Guid dcId)
        {
            // Calling this before Init throws ArgumentNullException.
            if(dictionary == null)
                throw new ArgumentNullException("dictionary");
            TDCDescriptor descriptor;
            // Returns null for any id the loader did not return.
            return dictionary.TryGetValue(dcId, out descriptor) ? descriptor : null;
        }

        [NotNull]
        private readonly Func<INHibernateService, IList<PackageInfoDCGroup>, List<TDCDescriptor>> getDescriptors;

        [CanBeNull]
        private Dictionary<Guid, TDCDescriptor> dictionary;
    }
}
