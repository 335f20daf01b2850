/*
 * The FNS submission check result, which tells whether the docflow needs a warrant.
 */
using KE.API.ExternDocflowServiceV2.TransportObjects;

namespace KE.API.ExternDocflowServiceV2.CheckResultDescriptions
{
    public class Fns534SubmissionCheckResultDescription : IFnsCheckResultDescription
    {
        public CheckWarrantOption? NeedWarrantFlag { get; set; }
    }
}
