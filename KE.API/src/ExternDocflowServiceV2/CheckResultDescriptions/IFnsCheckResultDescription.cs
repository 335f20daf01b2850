using KE.API.ExternDocflowServiceV2.TransportObjects;

namespace KE.API.ExternDocflowServiceV2.CheckResultDescriptions
{
    /// <summary>
    /// The result of checking an FNS docflow: whether it needs a warrant, when the check found out.
    /// </summary>
    public interface IFnsCheckResultDescription : ICheckResultDescription
    {
        CheckWarrantOption? NeedWarrantFlag { get; }
    }
}
