using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi.CryptMessages
{
	/// <summary>
	/// A message encoded or decoded in streaming mode: the data is fed in blocks by Inflate, and the
	/// output goes to the adapter's stream. Decoding an enveloped message finds the recipient and
	/// sets the decryption key as soon as the recipients are known.
	/// </summary>
	internal class StreamCryptMessage : IDisposable
	{
		private StreamCryptMessage([NotNull] CryptMessageStreamAdapter adapter, [CanBeNull] IDisposable encodeInfo, bool supressGui,
		                           bool enveloped, [CanBeNull] IList<Store> stores)
		{
			this.adapter = adapter;
			this.encodeInfo = encodeInfo;
			this.supressGui = supressGui;
			this.enveloped = enveloped;
			this.stores = stores;
			streamInfo = ObjectPinner.PinStruct(adapter.StreamInfo);
		}

		[NotNull]
		public static StreamCryptMessage OpenToEncode([NotNull] CryptMessageStreamAdapter adapter, CommonApi.CMSG_ENVELOPED_ENCODE_INFO encryptInfo, bool supressGui)
		{
			var pinnedInfo = ObjectPinner.PinStruct(encryptInfo);
			var message = new StreamCryptMessage(adapter, pinnedInfo, supressGui, false, null);
			return message.OpenToEncode(0, Api.CMSG_ENVELOPED, pinnedInfo.GetAddress());
		}

		/// <summary>
		/// A message that is not attached carries no content: a detached signature.
		/// </summary>
		[NotNull]
		public static StreamCryptMessage OpenToEncode([NotNull] CryptMessageStreamAdapter adapter, CommonApi.CMSG_SIGNED_ENCODE_INFO signInfo, bool supressGui, bool attached)
		{
			var pinnedInfo = ObjectPinner.PinStruct(signInfo);
			var message = new StreamCryptMessage(adapter, pinnedInfo, supressGui, false, null);
			return message.OpenToEncode(attached ? 0 : Api.CMSG_DETACHED_FLAG, Api.CMSG_SIGNED, pinnedInfo.GetAddress());
		}

		/// <summary>
		/// An enveloped message is decrypted with a key of its recipients found in the stores; any
		/// other message is read as a detached signature, fed before its content.
		/// </summary>
		[NotNull]
		public static StreamCryptMessage OpenToDecode([NotNull] CryptMessageStreamAdapter adapter, bool supressGui, bool enveloped, [CanBeNull] IList<Store> stores)
		{
			var message = new StreamCryptMessage(adapter, null, supressGui, enveloped, stores);
			message.handle = CommonApi.CryptMsgOpenToDecode(MSG_ENCODING_TYPE, enveloped ? 0 : Api.CMSG_DETACHED_FLAG, 0,
			                                                IntPtr.Zero, IntPtr.Zero, message.streamInfo.GetAddress());
			return message.CheckOpened();
		}

		public IntPtr MessageHandle { get { return handle; } }

		/// <summary>
		/// Feeds the stream from its position to its end; the last block is marked final.
		/// </summary>
		public void Inflate([NotNull] Stream inStream, [CanBeNull] Certificate recipientCertificate, bool disableCertificateLookup)
		{
			var current = new byte[BlockSize];
			var next = new byte[BlockSize];
			var currentLength = ReadBlock(inStream, current);
			while(true)
			{
				var nextLength = ReadBlock(inStream, next);
				var final = nextLength == 0;
				Update(current, currentLength, final, recipientCertificate, disableCertificateLookup);
				if(final)
					break;
				var swap = current;
				current = next;
				next = swap;
				currentLength = nextLength;
			}
			if(enveloped && !decrypted)
				throw new DecryptionException("Не удалось прочитать получателей зашифрованного сообщения");
		}

		public void Dispose()
		{
			if(handle != IntPtr.Zero)
				Api.CryptMsgClose(handle);
			handle = IntPtr.Zero;
			streamInfo.Dispose();
			if(encodeInfo != null)
				encodeInfo.Dispose();
			if(decryptionProvider != null)
				decryptionProvider.Dispose();
			GC.KeepAlive(adapter);
		}

		private StreamCryptMessage OpenToEncode(int flags, int messageType, IntPtr encodeInfoAddress)
		{
			handle = CommonApi.CryptMsgOpenToEncode(MSG_ENCODING_TYPE, flags, messageType, encodeInfoAddress, null,
			                                        streamInfo.GetAddress());
			return CheckOpened();
		}

		private StreamCryptMessage CheckOpened()
		{
			if(handle != IntPtr.Zero)
				return this;
			var exception = new Win32Exception();
			Dispose();
			throw exception;
		}

		/// <summary>
		/// Until the key is set, an enveloped message is fed in small slices, so that the key is set
		/// right after its recipients are read and before its content.
		/// </summary>
		private void Update(byte[] data, int length, bool final, Certificate recipientCertificate, bool disableCertificateLookup)
		{
			var offset = 0;
			using(var pin = new PinHandle(data))
			{
				while(enveloped && !decrypted && length - offset > HeaderSliceSize)
				{
					if(!Api.CryptMsgUpdate(handle, pin.GetAddress() + offset, HeaderSliceSize, false))
						throw new DecryptionException(new Win32Exception());
					offset += HeaderSliceSize;
					TrySetDecryptionKey(recipientCertificate, disableCertificateLookup);
				}
				if(!Api.CryptMsgUpdate(handle, pin.GetAddress() + offset, length - offset, final))
					throw new Win32Exception();
			}
			if(enveloped && !decrypted && !final)
				TrySetDecryptionKey(recipientCertificate, disableCertificateLookup);
		}

		private void TrySetDecryptionKey(Certificate recipientCertificate, bool disableCertificateLookup)
		{
			var countSize = Marshal.SizeOf(typeof(int));
			using(var countBuffer = new SafePointer(countSize))
			{
				// Fails until the decoder has read the recipients.
				if(!CommonApi.CryptMsgGetParam(handle, CMSG_RECIPIENT_COUNT_PARAM, 0, countBuffer.Handle, ref countSize))
					return;
			}

			var recipientFound = false;
			using(var recipients = CertInfo.GetAllRecipientInfoParam(handle))
			{
				for(var index = 0; index < recipients.Count; index++)
				{
					var certificate = FindRecipientCertificate(recipients[index], recipientCertificate, disableCertificateLookup);
					if(certificate == null)
						continue;
					recipientFound = true;
					int keySpec;
					var provider = CryptoProvider.InitializePrivateContainerSafety(certificate.CertificateWithPrivateKey ?? certificate, supressGui, out keySpec);
					if(provider == null)
						continue;
					var decryptPara = new CommonApi.CMSG_CTRL_DECRYPT_PARA
						{
							cbSize = Marshal.SizeOf(typeof(CommonApi.CMSG_CTRL_DECRYPT_PARA)),
							hCryptProv = provider.Handle,
							dwKeySpec = keySpec,
							dwRecipientIndex = index
						};
					using(var pinnedPara = ObjectPinner.PinStruct(decryptPara))
					{
						if(!CommonApi.CryptMsgControl(handle, 0, CMSG_CTRL_DECRYPT, pinnedPara.GetAddress()))
						{
							var exception = new Win32Exception();
							provider.Dispose();
							throw new DecryptionException(exception);
						}
					}
					decryptionProvider = provider;
					decrypted = true;
					return;
				}
			}
			if(recipientFound)
				throw new PrivateKeyNotFoundException("Не найден закрытый ключ ни одного из получателей сообщения");
			throw new WrongRecipientException("Не найден сертификат ни одного из получателей сообщения");
		}

		/// <summary>
		/// The given certificate is taken when it is the recipient; else, unless lookup is disabled,
		/// the recipient's certificate is searched in the stores, preferring one with a private key.
		/// </summary>
		[CanBeNull]
		private Certificate FindRecipientCertificate(CertInfo recipient, Certificate recipientCertificate, bool disableCertificateLookup)
		{
			if(recipientCertificate != null)
			{
				using(recipientCertificate.GetHandle())
				{
					if(CommonApi.CertCompareCertificate(MSG_ENCODING_TYPE, recipient.CertInfoPtr, recipientCertificate.GetCertificateContext().certificateInformation))
						return recipientCertificate;
				}
			}
			if(disableCertificateLookup || stores == null)
				return null;
			Certificate found = null;
			foreach(var store in stores)
			{
				using(var storeHandle = store.GetHandle())
				{
					var context = CommonApi.CertGetSubjectCertificateFromStore((IntPtr)storeHandle, MSG_ENCODING_TYPE, recipient.CertInfoPtr);
					if(context == IntPtr.Zero)
						continue;
					var certificate = new Certificate(context);
					CommonApi.CertFreeCertificateContext(context);
					if(certificate.HasPrivateKey())
						return certificate;
					if(found == null)
						found = certificate;
				}
			}
			return found;
		}

		private static int ReadBlock(Stream stream, byte[] buffer)
		{
			var total = 0;
			int read;
			while(total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
				total += read;
			return total;
		}

		private const int MSG_ENCODING_TYPE = 0x10001;
		private const int CMSG_RECIPIENT_COUNT_PARAM = 17;
		private const int CMSG_CTRL_DECRYPT = 2;
		private const int BlockSize = 0x10000;
		private const int HeaderSliceSize = 16;

		private readonly CryptMessageStreamAdapter adapter;
		private readonly IDisposable encodeInfo;
		private readonly PinStruct<CommonApi.CMSG_STREAM_INFO> streamInfo;
		private readonly bool supressGui;
		private readonly bool enveloped;
		private readonly IList<Store> stores;
		private IntPtr handle;
		private bool decrypted;
		private CryptoProvider decryptionProvider;
	}
}
