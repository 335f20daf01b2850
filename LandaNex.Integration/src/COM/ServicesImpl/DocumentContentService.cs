/*
 * Passes requests to save a document's content to a file path through to the wrapped core service
 * and adds nothing of its own.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true), Guid("3063789E-B41C-4ddb-9598-3EEBF3612CAF"), ClassInterface(ClassInterfaceType.None)]
    public class DocumentContentService : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IDocumentContentService
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Integration.Services.IDocumentContentService sourceService;

        private DocumentContentService([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IDocumentContentService sourceService)
        {
            this.sourceService = sourceService;
        }

        public void SaveContentToFile(string id, string path)
        {
            // Both strings reach the core service unchanged, so any check on the id or the path
            // happens there.
            sourceService.SaveContentToFile(id, path);
        }

        #region Implementation of IService

        public string ServiceName
        {
            get { return sourceService.ServiceName; }
        }

        #endregion

        public static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IDocumentContentService Create(TelnoVik.GARLENOR.LandaNex.Integration.Services.IService sourceService)
        {
            // The cast throws InvalidCastException for a service of any other type; this factory
            // is public and has no null annotation on its parameter.
            return new DocumentContentService((TelnoVik.GARLENOR.LandaNex.Integration.Services.IDocumentContentService)sourceService);
        }
    }
}
