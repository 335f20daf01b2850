/*
 * Declares posting a web editor document built from a DC whose type must offer both a main
 * document and organization inspection subjects, and fetching a web editor document by account and
 * id; both return non-null.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;
using Document = TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs.Document;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor
{
    public interface IKELiteWebEditorService
    {
        [NotNull]
        Document PostDocument<TDC>([NotNull] TDC dc) where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider;
        
        [NotNull]
        Document GetDocument([NotNull] IAccount account, Guid id);
    }
}
