/*
 * Edits a signer-info structure that a native decoder has filled into an owned buffer.
 * ChangeDigest rebuilds the authenticated attributes around a new message-digest value, and
 * ChangeSignature replaces the signature. Both write new structures over fields of that buffer.
 * Every byte array and attribute array they write comes from Allocate and is recorded. Attribute
 * structures are also recorded, so Dispose can release what their marshaling created.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi.CryptMessages
{
	/// <summary>
	/// A CMSG_CMS_SIGNER_INFO read from a message. Changes are written into its buffer; the memory
	/// they point at lives until Dispose, so dispose only after the signer is back in the message.
	/// </summary>
	internal class CryptMessageSignerInfo : IDisposable
	{
		public CryptMessageSignerInfo([NotNull] SafePointer buffer, int index)
		{
			this.buffer = buffer;
			Index = index;
		}

		public int Index { get; private set; }

		public IntPtr Handle { get { return buffer.Handle; } }

		/// <summary>
		/// Sets the message-digest authenticated attribute to the DER-encoded digest, adding it and
		/// the content-type attribute where the signer has none.
		/// </summary>
		public void ChangeDigest([NotNull] byte[] encodedDigest)
		{
			var info = (Api.CMSG_CMS_SIGNER_INFO)Marshal.PtrToStructure(Handle, typeof(Api.CMSG_CMS_SIGNER_INFO));
			var attributes = new List<Api.CRYPT_ATTRIBUTE>();
			var hasContentType = false;
			var attributeSize = Marshal.SizeOf(typeof(Api.CRYPT_ATTRIBUTE));
			// Attribute i is read at rgAttr + i * attributeSize; for example the third one (i = 2)
			// is at rgAttr + 2 * attributeSize. The old digest is skipped so that the new one
			// appears exactly once, at the end of the list.
			for(var i = 0; i < info.AuthAttrs.cAttr; i++)
			{
				var attribute = (Api.CRYPT_ATTRIBUTE)Marshal.PtrToStructure(new IntPtr(info.AuthAttrs.rgAttr.ToInt64() + i * attributeSize), typeof(Api.CRYPT_ATTRIBUTE));
				if(attribute.pszObjId == OID_MESSAGE_DIGEST)
					continue;
				if(attribute.pszObjId == OID_CONTENT_TYPE)
					hasContentType = true;
				attributes.Add(attribute);
			}
			// Authenticated attributes must carry a content type alongside the message digest, so
			// the data content type is added only when the loop found none.
			if(!hasContentType)
				attributes.Add(CreateAttribute(OID_CONTENT_TYPE, EncodedDataContentType));
			attributes.Add(CreateAttribute(OID_MESSAGE_DIGEST, encodedDigest));

			var array = Allocate(attributeSize * attributes.Count);
			for(var i = 0; i < attributes.Count; i++)
			{
				var address = new IntPtr(array.ToInt64() + i * attributeSize);
				// fDeleteOld is false because the target is fresh memory. Each address is kept so
				// Dispose can free the native copies of the OID strings that this marshaling
				// creates.
				Marshal.StructureToPtr(attributes[i], address, false);
				structures.Add(address);
			}
			var authAttrs = new Api.CRYPT_ATTRIBUTES {cAttr = attributes.Count, rgAttr = array};
			// Overwrites only the AuthAttrs member in place and leaves the rest of the signer as
			// it was; the previous attribute array is not freed here.
			Marshal.StructureToPtr(authAttrs, FieldAddress("AuthAttrs"), false);
		}

		public void ChangeSignature([NotNull] byte[] signature)
		{
			// The signature bytes are copied into owned memory, so the caller's array may change
			// afterwards without affecting the signer.
			var blob = new CommonApi.CRYPT_BLOB {dataSize = signature.Length, data = Copy(signature)};
			Marshal.StructureToPtr(blob, FieldAddress("EncryptedHash"), false);
		}

		/// <summary>
		/// Structures are destroyed before the memory that holds them is freed, and the decoded
		/// buffer is released last.
		/// </summary>
		public void Dispose()
		{
			foreach(var address in structures)
				Marshal.DestroyStructure(address, typeof(Api.CRYPT_ATTRIBUTE));
			structures.Clear();
			foreach(var allocation in allocations)
				Marshal.FreeHGlobal(allocation);
			allocations.Clear();
			buffer.Dispose();
		}

		private Api.CRYPT_ATTRIBUTE CreateAttribute(string oid, byte[] value)
		{
			var blob = new Api.CRYPT_ATTR_BLOB {cbData = (uint)value.Length, pbData = Copy(value)};
			// The value blob needs its own allocation because CRYPT_ATTRIBUTE refers to its values
			// only by pointer.
			var blobAddress = Allocate(Marshal.SizeOf(typeof(Api.CRYPT_ATTR_BLOB)));
			Marshal.StructureToPtr(blob, blobAddress, false);
			return new Api.CRYPT_ATTRIBUTE {pszObjId = oid, cValue = 1, rgValue = blobAddress};
		}

		private IntPtr FieldAddress(string field)
		{
			return new IntPtr(Handle.ToInt64() + Marshal.OffsetOf(typeof(Api.CMSG_CMS_SIGNER_INFO), field).ToInt64());
		}

		private IntPtr Copy(byte[] data)
		{
			// At least one byte is requested so an empty array still gets a valid pointer of its
			// own; Marshal.Copy then copies nothing.
			var address = Allocate(Math.Max(data.Length, 1));
			Marshal.Copy(data, 0, address, data.Length);
			return address;
		}

		private IntPtr Allocate(int size)
		{
			var address = Marshal.AllocHGlobal(size);
			allocations.Add(address);
			return address;
		}

		private const string OID_CONTENT_TYPE = "1.2.840.113549.1.9.3";
		private const string OID_MESSAGE_DIGEST = "1.2.840.113549.1.9.4";

		/// <summary>
		/// DER of the OID 1.2.840.113549.1.7.1 (PKCS #7 data).
		/// </summary>
		private static readonly byte[] EncodedDataContentType = {0x06, 0x09, 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x07, 0x01};

		private readonly SafePointer buffer;
		private readonly List<IntPtr> allocations = new List<IntPtr>();
		private readonly List<IntPtr> structures = new List<IntPtr>();
	}
}
