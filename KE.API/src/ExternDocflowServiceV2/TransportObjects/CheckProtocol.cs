using System.Collections.Generic;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A protocol of one check of a document: counts of errors and warnings and their records.
    /// </summary>
    public class CheckProtocol
    {
        public string Type { get; set; }

        public int Errors { get; set; }

        public int Warnings { get; set; }

        public List<CheckLog> Logs { get; set; } = new List<CheckLog>();
    }
}
