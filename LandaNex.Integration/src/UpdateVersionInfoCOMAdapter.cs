/*
 * Read-only COM view of an UpdateVersionInfo that exposes its update URL and version status.
 * LandaNexCoreCOMAdapter.GetUpdateVersionInfo builds one with an empty URL and Actual status.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("F11906A4-B700-4d9c-9D69-A121A57E184E")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class UpdateVersionInfoCOMAdapter : _UpdateVersionInfo
    {
        private readonly UpdateVersionInfo info;

        private UpdateVersionInfoCOMAdapter(UpdateVersionInfo info)
        {
            this.info = info;
        }

        public string UpdateUrl
        {
            get { return info.UpdateUrl; }
        }

        public UpdateVersionInfo.VersionStatusType VersionStatus
        {
            get { return info.VersionStatus; }
        }

        internal static UpdateVersionInfoCOMAdapter Create(UpdateVersionInfo info)
        {
            // A null info gives a null adapter.
            return info == null ? null : new UpdateVersionInfoCOMAdapter(info);
        }
    }
}
