/*
 * Pairs a fixed document-group name with a function from document to status, and builds a new
 * StatusInfo on each GetStatus call. The constant-status constructor wraps its value in a function
 * that ignores the document.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class StatusInfoProvider<TStatus> where TStatus : struct, IComparable
    {
        public StatusInfoProvider(TStatus status, string documentGroup)
            : this(_ => status, documentGroup)
        {
        }

        public StatusInfoProvider(Func<IDocument, TStatus> getStatus, string documentGroup)
        {
            this.getStatus = getStatus;
            this.documentGroup = documentGroup;
        }

        public StatusInfo<TStatus> GetStatus(IDocument document)
        {
            var status = getStatus(document);
            return new StatusInfo<TStatus>(documentGroup, status);
        }

        private readonly string documentGroup;
        private readonly Func<IDocument, TStatus> getStatus;
    }
}
