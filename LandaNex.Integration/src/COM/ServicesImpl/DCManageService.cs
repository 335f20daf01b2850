/*
 * Forwards archive, unarchive and removal requests for a DC, and the removability check, from COM
 * callers to the wrapped core service, identified by a string id, with arguments and results
 * unchanged.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("ED142ACA-3E4C-48ec-901D-054006324DF6"), ClassInterface(ClassInterfaceType.None)]
    public class DCManageService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IDCManageService
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.IDCManageService sourceService;

        private DCManageService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IDCManageService sourceService)
        {
            this.sourceService = sourceService;
        }

        [NotNull]
        public string ServiceName { 
            get { return sourceService.ServiceName; }
        }

        public void MoveToArchive([NotNull] string id)
        {
            sourceService.MoveToArchive(id);
        }

        public void MoveFromArchive([NotNull] string id)
        {
            sourceService.MoveFromArchive(id);
        }

        public void Remove([NotNull] string id)
        {
            sourceService.Remove(id);
        }

        public bool CanRemove([NotNull] string id)
        {
            // Returns the core answer unchanged, which lets a COM caller check an id before
            // calling Remove.
            return sourceService.CanRemove(id);
        }

        internal static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IDCManageService Create([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IService sourceService)
        {
            // The cast throws InvalidCastException when the given service is not the core DC
            // management service; because the constructor is private, this method is the way to
            // build an instance from outside the class.
            return new DCManageService((TelnoVik.GARLENOR.LandaNex.Integration.Services.IDCManageService)sourceService);
        }
    }
}
