using System.Collections.Generic;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// The result of a check: the checked documents with their protocols, and what the check found about the
    /// docflow as a whole.
    /// </summary>
    public class DocflowCheckResult
    {
        public ICheckResultDescription TDescription { get; set; }

        public List<CheckDocument> Documents { get; set; } = new List<CheckDocument>();
    }
}
