/*
 * Looks up a box by its identifier and posts a set of file documents from one box to another.
 */
using System.Collections.Generic;

using Diadoc.Api.Proto;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
    public interface IDiadocClient
    {
        Box GetBox(string boxId);
        void PostMessage(IEnumerable<IFileDocumentProxy> docs, string fromBoxId, string toBoxId);
    }
}
