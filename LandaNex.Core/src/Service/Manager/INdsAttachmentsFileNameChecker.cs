/*
 * Declares a void filename check over attachment files paired with their ReportAttachmentType; a
 * sequence of pairs, unlike a dictionary, may repeat a type.
 */
using System.Collections.Generic;
using System.Collections;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface INdsAttachmentsFileNameChecker
    {
        void Check(IEnumerable<KeyValuePair<ReportAttachmentType, IFileDocumentProxy>> attachs);
    }
}
