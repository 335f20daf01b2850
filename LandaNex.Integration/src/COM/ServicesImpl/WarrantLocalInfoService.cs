/*
 * Lets COM callers list, find, set and remove local warrant records held by the core service, each
 * keyed by account id, Inn and Kpp. Records come back as WarrantLocalInfo objects, either singly
 * or inside a CollectionWrapper. Content sent from COM arrives as an untyped enumerable.
 * ComContentDeserializer turns it into an array before the core call.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("42DFB6A8-9FA3-4984-8A0E-7C2BD384325E"), ClassInterface(ClassInterfaceType.None)]
    public class WarrantLocalInfoService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IWarrantLocalInfoService
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.IWarrantLocalInfoService sourceService;

        private WarrantLocalInfoService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IWarrantLocalInfoService sourceService)
        {
            this.sourceService = sourceService;
        }

        [NotNull]
        public string ServiceName { 
            get { return sourceService.ServiceName; }
        }

        [NotNull]
        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections.ICollectionWrapper GetAll()
        {
            return new TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections.CollectionWrapper(
                sourceService.GetAll().Select(info => WarrantLocalInfo.Create(info)).ToList());
        }

        [CanBeNull]
        public TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IWarrantLocalInfo Find([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp)
        {
            // The core result may be null and goes straight to WarrantLocalInfo.Create, which
            // routes it through CreateSafely.
            return WarrantLocalInfo.Create(sourceService.Find(accountId, inn, kpp));
        }

        public void Set([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp, bool needWarrant, [MarshalAs(UnmanagedType.AsAny), NotNull] IEnumerable warrantContent)
        {
            // ToArray runs the whole deserialization first, so any error it raises surfaces before
            // the core Set is called and no partial content is handed over.
            var content = ComContentDeserializer.GetContent(warrantContent).ToArray();
            sourceService.Set(accountId, inn, kpp, needWarrant, content);
        }

        public void SetFromFile([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp, bool needWarrant, [CanBeNull] string warrantInfoFileName)
        {
            // The file name is passed unchanged and may be null, as its annotation says; reading
            // the file is left to the core service.
            sourceService.SetFromFile(accountId, inn, kpp, needWarrant, warrantInfoFileName);
        }

        public void Remove([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp)
        {
            sourceService.Remove(accountId, inn, kpp);
        }

        internal static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IWarrantLocalInfoService Create([NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the given service is not the core warrant
            // local info service.
            return new WarrantLocalInfoService((TelnoVik.GARLENOR.LandaNex.Integration.Services.IWarrantLocalInfoService)sourceService);
        }
    }
}
