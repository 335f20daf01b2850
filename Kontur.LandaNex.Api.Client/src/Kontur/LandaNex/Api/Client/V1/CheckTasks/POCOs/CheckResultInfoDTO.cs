using System;
using System.Collections.Generic;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    /// <summary>
    /// The documents as checked (maybe mended) and the protocol of each, by document id.
    /// </summary>
    public class CheckResultInfoDTO
    {
        public CheckDocumentDTO[] Documents { get; set; }

        public Dictionary<Guid, CheckProtocolDTO> CheckProtocols { get; set; }

        public Dictionary<string, string> MetaInfo { get; set; }
    }
}
