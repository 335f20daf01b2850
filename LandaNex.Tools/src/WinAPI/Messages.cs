/*
 * Collects Win32 message, notification, flag and command constants for sending or handling window
 * messages, several of them derived from a range base.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.WinAPI
{
    public static class Messages
    {
        public const int WM_USER = 0x0400;
        public const int LVM_FIRST = 0x1000; // List view messages
        public const int HDM_FIRST = 0x1200;  // Header messages

        public const int HDI_FORMAT = 0x0004;

        public const int HDF_SORTUP = 0x0400;
        public const int HDF_SORTDOWN = 0x0200;

        /// <summary>
        /// These are derived from their range bases: LVM_GETHEADER is 0x1000 + 31 = 0x101F,
        /// HDM_GETITEM is 0x120B and HDM_SETITEM is 0x120C.
        /// </summary>
        public const int LVM_GETHEADER = LVM_FIRST + 31;
        public const int HDM_GETITEM = HDM_FIRST + 11;
        public const int HDM_SETITEM = HDM_FIRST + 12;

        public const int WM_SETREDRAW = 0x000B;
        public const int PM_REMOVE = 0x0001;
        public const int WM_PAINT = 0x000F;

        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_NOTIFY = 0x4E;

        public const int NM_FIRST = 0;
        /// <summary>
        /// Notification codes are negative offsets from NM_FIRST, so NM_RCLICK is -5 and
        /// HDN_ITEMCHANGED is -321.
        /// </summary>
        public const int NM_RCLICK = NM_FIRST - 5;

        public const int HDN_ITEMCHANGED = -300 - 21;

        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_CHAR = 0x0102;
        public const int WM_SYSCHAR = 0x0106;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_IME_CHAR = 0x0286;
        public const int WM_PASTE = 0x0302;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_NCLBUTTONDBLCLK = 0x00A3;
        public const int WM_SYSCOMMAND = 0x0112;

        public const int WM_HSCROLL = 0x0114;
        public const int WM_VSCROLL = 0x0115;


        /// <summary>
        /// This sits 100 above WM_USER, at 0x0464, inside the range kept for private window-class
        /// messages.
        /// </summary>
        public const int WM_DRAWEMPTYMESSAGE = WM_USER + 100;


        /// <summary>
        /// This adds 0x2000 to WM_NOTIFY, giving 0x204E, so it stays distinct from plain WM_NOTIFY.
        /// </summary>
        public const int WM_REFLECTNOTIFY = 0x2000 + WM_NOTIFY;


        public const int NM_CUSTOMDRAW = NM_FIRST - 12;

        public const int ECM_FIRST = 0x1500;

        /// <summary>
        /// EM_SETCUEBANNER works out to 0x1501, while its combo-box counterpart is a fixed 0x1703.
        /// </summary>
        public const int EM_SETCUEBANNER = ECM_FIRST + 1;
        public const int CB_SETCUEBANNER = 0x1703;

        public const int SC_MINIMIZE = 0xf020;
        public const int SC_MAXIMIZE = 0xf030;
        public const int SC_RESTORE = 0xf120;
    }
}
