/*
 * Holds a check's outcome: the checked documents, protocols keyed by Guid, and optional free-form
 * string metadata.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public class LandaNexCheckResultInfo
    {
        [NotNull]
        public LandaNexCheckDocument[] Documents { get; set; }
        [NotNull]
        public IDictionary<Guid, LandaNexCheckProtocol> CheckProtocols { get; set; }
        [CanBeNull]
        public IDictionary<string, string> MetaInfo { get; set; }
    }
}
