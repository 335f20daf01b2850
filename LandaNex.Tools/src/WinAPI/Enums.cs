using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.WinAPI
{
    public static class Enums
    {
        /// <summary>
        /// Flags values combine with bitwise OR, so each must stay a distinct bit.
        /// </summary>
        [Flags]
        public enum CryptProtectFlags
        {
            // for remote-access situations where ui is not an option
            // if UI was specified on protect or unprotect operation, the call
            // will fail and GetLastError() will indicate ERROR_PASSWORD_RESTRICTION
            UiForbidden = 0x1,
            /// <summary>
            /// Value 0x2 is skipped, so keep LocalMachine at 0x4.
            /// </summary>
            LocalMachine = 0x4,
        }

        public enum STPFLAG
        {
            STPF_NONE = 0x0,
            STPF_USEAPPTHUMBNAILALWAYS = 0x1,
            STPF_USEAPPTHUMBNAILWHENACTIVE = 0x2,
            STPF_USEAPPPEEKALWAYS = 0x4,
            STPF_USEAPPPEEKWHENACTIVE = 0x8,
        }

        public enum THUMBBUTTONFLAGS
        {
            /// <summary>
            /// Enabled is zero, so it cannot be tested as a bit; it means no other flags are set.
            /// </summary>
            THBF_ENABLED = 0x0,
            THBF_DISABLED = 0x1,
            THBF_DISMISSONCLICK = 0x2,
            THBF_NOBACKGROUND = 0x4,
            THBF_HIDDEN = 0x8,
            THBF_NONINTERACTIVE = 0x10,
        }

        public enum THUMBBUTTONMASK
        {
            THB_BITMAP = 0x1,
            THB_ICON = 0x2,
            THB_TOOLTIP = 0x4,
            THB_FLAGS = 0x8
        }

        /// <summary>
        /// Progress states are single bits; NoProgress is zero and clears the bar.
        /// </summary>
        public enum TBPFLAG
        {
            NoProgress = 0,

            Indeterminate = 0x1,

            Normal = 0x2,

            Error = 0x4,

            Paused = 0x8,
        }
    }
}
