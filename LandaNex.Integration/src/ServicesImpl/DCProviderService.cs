/*
 * Exposes DC records held by IDCCommonCore as descriptors through three queries: a total count,
 * one page of descriptors, and a lookup by string id. The count and page queries run inside
 * IntergationInvoker.Invoke. GetDCs builds a new descriptor factory backed by an organizations
 * storage on every call. FindDCById reuses the factory created in the constructor, which has no
 * such storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using IJobDescriptor = TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IJobDescriptor;
using IDCDescriptor = TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IDCDescriptor;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;
using IDCProviderService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IDCProviderService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    /// <summary>
    /// Сервис для получения информации о ДО из DCProvider
    /// </summary>
    [ComVisible(false)]
    public class DCProviderService : IDCProviderService, IService
    {
        public DCProviderService([NotNull] IDCCommonCore dcCommonCore, IAccountCore accountCore)
        {
            this.dcCommonCore = dcCommonCore;
            // Factory built without an organizations storage. Only FindDCById uses it.
            dcDescriptorFactory = new DCDescriptorFactory();
            this.accountCore = accountCore;
        }

        public int GetAllDCsCount()
        {
            return IntergationInvoker.Invoke(() => { return dcCommonCore.GetTotalCount(); });
        }

        [NotNull]
        public ICollection<IDCDescriptor> GetDCs(int start, int count)
        {
            // The storage is created from accountCore outside the Invoke wrapper, so an exception
            // here reaches the caller unwrapped.
            IOrganizationsStorage organizationsStorage = OrganizationsStorage.Create(accountCore);
            DCDescriptorFactory cachedDCDescriptorFactory = new DCDescriptorFactory(organizationsStorage);
            // ToList forces the lazy query to run inside Invoke. Descriptors that come back null
            // are dropped, so the list can hold fewer than count items.
            return IntergationInvoker.Invoke(
                () => dcCommonCore
                          .GetDCPortion(start, count)
                          .Select(cachedDCDescriptorFactory.CreateDCDescriptor)
                          .Where(dc => dc != null).ToList());
        }

        [CanBeNull]
        public IDCDescriptor FindDCById([NotNull] string id)
        {
            // Both the Guid parse and FindDC run before CreateSafely is entered. A malformed id
            // therefore throws FormatException straight to the caller.
            return
                DescriptorsFactory.CreateSafely<IDC, IDCDescriptor>(
                    dcCommonCore.FindDC(new Guid(id)),
                    dc => dcDescriptorFactory.CreateDCDescriptor(dc));
        }

        [NotNull]
        public string ServiceName
        {
            get { return "DCProviderService"; }
        }

        private readonly IDCCommonCore dcCommonCore;
        private readonly DCDescriptorFactory dcDescriptorFactory;
        private readonly IAccountCore accountCore;
    }
}
