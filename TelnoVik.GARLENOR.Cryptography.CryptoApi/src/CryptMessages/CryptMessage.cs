/*
 * Wraps a CryptoAPI message handle decoded from an encoded signed message: OpenExisting decodes
 * the bytes, GetSignerInfo and GetHashToSign read parameters, ReplaceSigner edits the signer list,
 * and Encode returns the re-encoded bytes. Every parameter read goes through GetParam's two calls,
 * first asking for the size and then filling a buffer of that size. The instance owns the handle
 * and must be disposed; Dispose zeroes it so a second call does nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi.CryptMessages
{
	/// <summary>
	/// An encoded signed message opened for changes to its signers and encoded again.
	/// </summary>
	internal class CryptMessage : IDisposable
	{
		private CryptMessage(IntPtr handle)
		{
			this.handle = handle;
		}

		[NotNull]
		public static CryptMessage OpenExisting([NotNull] byte[] encodedMessage, bool supressGui)
		{
			var handle = CommonApi.CryptMsgOpenToDecode(MSG_ENCODING_TYPE, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			if(handle == IntPtr.Zero)
				throw new Win32Exception();
			var message = new CryptMessage(handle);
			// The true flag passes the whole message in one update; on failure the exception is
			// built before Dispose so it keeps the update's error code, which closing the handle
			// could overwrite, and no handle is left open.
			if(!Api.CryptMsgUpdate(handle, encodedMessage, encodedMessage.Length, true))
			{
				var exception = new Win32Exception();
				message.Dispose();
				throw exception;
			}
			return message;
		}

		public IntPtr Handle { get { return handle; } }

		[NotNull]
		public CryptMessageSignerInfo GetSignerInfo(int index)
		{
			return new CryptMessageSignerInfo(GetParam(CMSG_CMS_SIGNER_INFO_PARAM, index), index);
		}

		/// <summary>
		/// Removes the signer at signerInfo.Index and adds signerInfo, changes included, as the last signer.
		/// </summary>
		public void ReplaceSigner([NotNull] CryptMessageSignerInfo signerInfo)
		{
			// The delete control takes a pointer to the signer's index, not the index itself; the
			// using scope ends right after that call.
			using(var index = ObjectPinner.PinStruct(signerInfo.Index))
			{
				if(!CommonApi.CryptMsgControl(handle, 0, CMSG_CTRL_DEL_SIGNER, index.GetAddress()))
					throw new Win32Exception();
			}
			if(!CommonApi.CryptMsgControl(handle, 0, CMSG_CTRL_ADD_CMS_SIGNER_INFO, signerInfo.Handle))
				throw new Win32Exception();
		}

		/// <summary>
		/// The DER encoding (SET OF) of the first signer's authenticated attributes: the bytes whose
		/// hash the signer signs.
		/// </summary>
		[NotNull]
		public byte[] GetHashToSign()
		{
			using(var attributes = GetParam(CMSG_SIGNER_AUTH_ATTR_PARAM, 0))
			{
				var size = 0;
				// The first call with a null buffer only reports the needed size; the second
				// encodes, and size then holds the actual length, which may be smaller, hence the
				// resize.
				if(!CommonApi.CryptEncodeObject(MSG_ENCODING_TYPE, new IntPtr(PKCS_ATTRIBUTES), attributes.Handle, null, ref size))
					throw new Win32Exception();
				var encoded = new byte[size];
				if(!CommonApi.CryptEncodeObject(MSG_ENCODING_TYPE, new IntPtr(PKCS_ATTRIBUTES), attributes.Handle, encoded, ref size))
					throw new Win32Exception();
				Array.Resize(ref encoded, size);
				return encoded;
			}
		}

		[NotNull]
		public byte[] Encode()
		{
			int size;
			using(var encoded = GetParam(CMSG_ENCODED_MESSAGE, 0, out size))
			{
				var result = new byte[size];
				// The encoded bytes are copied out of the unmanaged buffer before the using block
				// disposes it.
				Marshal.Copy(encoded.Handle, result, 0, size);
				return result;
			}
		}

		public void Dispose()
		{
			if(handle != IntPtr.Zero)
				Api.CryptMsgClose(handle);
			handle = IntPtr.Zero;
		}

		[NotNull]
		private SafePointer GetParam(int paramType, int index)
		{
			int size;
			return GetParam(paramType, index, out size);
		}

		[NotNull]
		private SafePointer GetParam(int paramType, int index, out int size)
		{
			size = 0;
			if(!CommonApi.CryptMsgGetParam(handle, paramType, index, IntPtr.Zero, ref size))
				throw new Win32Exception();
			var buffer = new SafePointer(size);
			if(!CommonApi.CryptMsgGetParam(handle, paramType, index, buffer.Handle, ref size))
			{
				var exception = new Win32Exception();
				buffer.Dispose();
				throw exception;
			}
			return buffer;
		}

		private const int MSG_ENCODING_TYPE = 0x10001;
		private const int CMSG_SIGNER_AUTH_ATTR_PARAM = 9;
		private const int CMSG_ENCODED_MESSAGE = 29;
		private const int CMSG_CMS_SIGNER_INFO_PARAM = 39;
		private const int CMSG_CTRL_DEL_SIGNER = 7;
		private const int CMSG_CTRL_ADD_CMS_SIGNER_INFO = 20;
		private const int PKCS_ATTRIBUTES = 22;

		private IntPtr handle;
	}
}
