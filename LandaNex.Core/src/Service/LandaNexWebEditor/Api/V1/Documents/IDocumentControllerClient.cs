/*
 * Declares the V1 web editor calls for documents: posting a request body and fetching a document
 * by id, each on behalf of an account.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;
using Document = TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs.Document;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents
{
    public interface IDocumentControllerClient
    {
        Document Post(IAccount account, DocumentPostingRequestBody requestBody);
        
        Document Get(IAccount account, Guid id);
    }
}
