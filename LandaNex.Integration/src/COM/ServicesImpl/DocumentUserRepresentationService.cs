/*
 * COM wrapper for a service that returns a user representation for a given id. Both methods pass
 * the id straight to the integration service and return its bool or string unchanged, with no
 * conversion.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("20BA7F68-9F44-47c4-B74E-444FA3259E06")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DocumentUserRepresentationService : COM.Services.IDocumentUserRepresentationService
    {
        /// <summary>
        /// The integration service that both methods and ServiceName delegate to.
        /// </summary>
        private readonly Integration.Services.IDocumentUserRepresentationService sourceService;

        private DocumentUserRepresentationService([NotNull] Integration.Services.IDocumentUserRepresentationService sourceService)
        {
            this.sourceService = sourceService;
        }

        [NotNull]
        public string ServiceName
        {
            get { return sourceService.ServiceName; }
        }

        public bool CanGetUserRepresentation([NotNull] string id)
        {
            // This is a separate query. GetUserRepresentation does not call it first, so the
            // wrapper does not enforce that order.
            return sourceService.CanGetUserRepresentation(id);
        }

        [NotNull]
        public string GetUserRepresentation([NotNull] string id)
        {
            return sourceService.GetUserRepresentation(id);
        }

        internal static COM.Services.IDocumentUserRepresentationService Create([NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the service does not implement the
            // integration IDocumentUserRepresentationService.
            return new DocumentUserRepresentationService((Integration.Services.IDocumentUserRepresentationService)sourceService);
        }
    }
}
