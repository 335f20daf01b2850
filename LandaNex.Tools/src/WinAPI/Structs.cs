/*
 * Interop structures for Windows API calls. DataBlob pairs a byte count with an unmanaged HGlobal
 * buffer. CreateForReading copies a string or byte array into newly allocated memory, while
 * CreateForWriting starts empty so that a native call can fill it. GetData copies size bytes back
 * into a managed array, and Release frees the buffer. Copies of the struct share the same pointer,
 * so Release must run once per allocation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.WinAPI
{
    public static class Structs
    {
        public struct DataBlob
        {
            private DataBlob(int size, IntPtr buffer)
            {
                this.size = size;
                this.buffer = buffer;
            }

            public static DataBlob CreateForWriting()
            {
                return new DataBlob(0, IntPtr.Zero);
            }

            public static DataBlob CreateForReading(string text)
            {
                // Size is the character count, which equals the byte count in a single-byte ANSI
                // code page; the terminating null that StringToHGlobalAnsi writes is not counted.
                return new DataBlob(text.Length, Marshal.StringToHGlobalAnsi(text));
            }

            public static DataBlob CreateForReading(byte[] data)
            {
                var pbData = new IntPtr();
                // An empty array allocates nothing and leaves a zero pointer, so Release skips it
                // and GetData returns an empty array.
                if(data.Length != 0)
                {
                    pbData = Marshal.AllocHGlobal(data.Length);
                    // Bytes are copied one at a time; a three-byte array gives size 3 and writes
                    // offsets 0 to 2.
                    for(var i = 0; i < data.Length; i++)
                        Marshal.WriteByte(pbData, i, data[i]);
                }                
                return new DataBlob(data.Length, pbData);
            }

            public void Release()
            {
                // A zero pointer means nothing was allocated, as with CreateForWriting or empty
                // input.
                if(buffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(buffer);
            }

            public byte[] GetData()
            {
                var output = new List<byte>();
                // Reads exactly size bytes from buffer, so the struct's size must match the memory
                // it points to.
                for(var i = 0; i < size; i++)
                    output.Add(Marshal.ReadByte(buffer, i));
                return output.ToArray();
            }

            private readonly int size;
            private readonly IntPtr buffer;
        }

        public struct BlendFunctionStruct
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        public struct HDITEM
        {
            public Int32 mask;
            public Int32 cxy;

            /// <summary>
            /// Marshalled as a pointer to a platform-dependent character string.
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)] public String pszText;
            public IntPtr hbm;
            public Int32 cchTextMax;
            public Int32 fmt;
            public Int32 lParam;
            public Int32 iImage;
            public Int32 iOrder;
        }

        public struct MSG 
        { 
            public IntPtr hwnd; 
            public int message; 
            public IntPtr wParam; 
            public IntPtr lParam; 
            public int time; 
            public int pt_x; 
            public int pt_y; 
        }

        public struct PointStruct
        {
            public int X;
            public int Y;
        }

        public struct SizeStruct
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct THUMBBUTTON
        {
            public Enums.THUMBBUTTONMASK dwMask;
            public UInt32 iId;
            public UInt32 iBitmap;
            public IntPtr hIcon;

            /// <summary>
            /// A fixed inline buffer of 260 characters; a longer tooltip is cut off when
            /// marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szTip;

            public Enums.THUMBBUTTONFLAGS dwFlags;
        }
    }
}
