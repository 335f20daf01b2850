/*
 * Updates a typed IFns534DC's contents from checked documents and names the document types and
 * warrant type it targets.
 */
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    /// <summary>
    /// The in modifier makes TFns534DC contravariant, so an updater for IFns534DC also serves
    /// derived DC types.
    /// </summary>
    public interface IDocumentsContentsUpdater<in TFns534DC> where TFns534DC : IFns534DC
    {
        void UpdateContentsFor(TFns534DC dc, Dictionary<CheckDocument, IDataWithSize> checkedDocs, NeedWarrantFlag needWarrantFlag);
        string[] TargetDocumentTypes { get; }
        string TargetWarrantType { get; }
    }
}
