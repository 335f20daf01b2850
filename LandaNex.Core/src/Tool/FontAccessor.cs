/*
 * Loads a font from raw bytes or an embedded resource into a private font collection and exposes
 * its first family. Fonts are created in pixel units. The unmanaged copy of the bytes stays
 * allocated for the object's lifetime and is freed by the finalizer. The accessor also registers
 * as a remoting lease sponsor of the family, renewing it a minute at a time.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool {
    public class FontAccessor : IFontAccessor, ISponsor {
        public FontAccessor([NotNull] Type type, [NotNull] string fontFilename)
            : this(GetResourceData(type, fontFilename)) {
        }

        public FontAccessor(byte[] fontBytes) {
            // AddMemoryFont takes an unmanaged pointer, so the bytes are first copied into
            // CoTaskMem.
            var fontPtr = Marshal.AllocCoTaskMem(fontBytes.Length);
            Marshal.Copy(fontBytes, 0, fontPtr, fontBytes.Length);
            // Create a new font collection from the unmanaged memory    
            var fontCollection = new PrivateFontCollection();
            fontCollection.AddMemoryFont(fontPtr, fontBytes.Length);
            // The collection keeps using this memory, so it is freed by the finalizer.
            _fontPtr = fontPtr;
            // Only the first family of the collection is exposed.
            FontFamily = fontCollection.Families[0];

            // Renews the family's lease for one minute and registers this object as its sponsor,
            // so Renewal is asked for further one-minute extensions.
            var f = (ILease)FontFamily.InitializeLifetimeService();
            f.Renew(new TimeSpan(0, 1, 0));
            f.Register(this);
        }

        public Font GetFont(float size) {
            return GetFont(size, FontStyle.Regular);
        }

        public Font GetFont(float size, FontStyle fontStyle) {
            // Size is interpreted in pixels, not points.
            return new Font(FontFamily, size, fontStyle, GraphicsUnit.Pixel);
        }

        public FontFamily FontFamily { get; private set; }

        private IntPtr _fontPtr;

        #region ISponsor Members
        public TimeSpan Renewal(ILease lease) {
            return new TimeSpan(0, 1, 0);
        }
        #endregion

        public override int GetHashCode() {
            if(FontFamily == null) {
                return 0;
            }
            return FontFamily.GetHashCode();
        }

        private static byte[] GetResourceData([NotNull] Type type, [NotNull] string fontFilename) {
            // The type's namespace scopes the resource name. A missing resource throws a plain
            // Exception naming the file.
            var resource = type.Module.Assembly.GetManifestResourceStream(type, fontFilename);
            if(resource == null) {
                throw new Exception("Resource \"" + fontFilename + "\" not found");
            }
            var mywFont = new byte[resource.Length];
            resource.Read(mywFont, 0, (int)resource.Length);
            return mywFont;
        }

        /// <summary>
        /// Unregisters the sponsor before releasing the memory the font collection was reading.
        /// </summary>
        ~FontAccessor() {
            var f = FontFamily == null ? null : (ILease)FontFamily.GetLifetimeService();
            if(f != null) {
                f.Unregister(this);
            }
            Marshal.FreeCoTaskMem(_fontPtr);
        }
    }
}
