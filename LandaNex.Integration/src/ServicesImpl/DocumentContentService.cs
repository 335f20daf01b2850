/*
 * Copies a stored document's content to a file. The id string is parsed to a Guid, the document is
 * fetched from IDCCommonCore, and its content stream is written to the given path.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class DocumentContentService : IDocumentContentService
    {
        private readonly IDCCommonCore dcCommonCore;

        public DocumentContentService(IDCCommonCore dcCommonCore)
        {
            this.dcCommonCore = dcCommonCore;
        }

        #region IDocumentContentService Members

        public void SaveContentToFile(string id, string path)
        {
            IntergationInvoker.Invoke(() =>
            {
                // new Guid(id) throws FormatException for a malformed id and ArgumentNullException
                // for null; the using block disposes the stream even if writing fails.
                using(Stream documentContentStream = dcCommonCore.GetDocumentById(new Guid(id)).GetDocumentContent().GetData().GetStream())
                    documentContentStream.WriteToFile(path);
            });
        }

        [NotNull]
        public string ServiceName
        {
            // ServiceManager keys services by this name, so it must stay unique among services.
            get { return "DocumentContentService"; }
        }

        #endregion
    }
}
