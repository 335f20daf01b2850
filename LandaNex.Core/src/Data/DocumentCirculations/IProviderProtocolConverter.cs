/*
 * Turns a sequence of CheckDocument transport objects into one error-log string. Document type
 * names are mapped through the supplied string-to-string converter.
 */
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;

    public interface IProviderProtocolConverter
    {
        string SerializeToErrorLog(IEnumerable<KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument> checkDocuments, ExternParamsConverter<string, string> documentTypeConverter);
    }
}
