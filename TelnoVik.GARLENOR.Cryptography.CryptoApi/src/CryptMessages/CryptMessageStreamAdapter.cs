/*
 * Wraps an optional stream as a CryptoAPI message streaming callback: the constructor fills
 * CMSG_STREAM_INFO, and each output block is copied from unmanaged memory and written to the
 * stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Copypasted.JetBrains.Annotations;
using static TelnoVik.GARLENOR.Cryptography.CommonApi;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi.CryptMessages
{
	internal class CryptMessageStreamAdapter
	{
		[CanBeNull]
		private readonly Stream outStream;

		public CryptMessageStreamAdapter([CanBeNull] Stream outStream, int cbContent = -1)
		{
			this.outStream = outStream;
			StreamInfo = new CMSG_STREAM_INFO
				{
					cbContent = cbContent,
					pfnStreamOutput = StreamOutputCallback
				};
		}

		public CMSG_STREAM_INFO StreamInfo { get; private set; }

		private bool StreamOutputCallback(IntPtr arguments, IntPtr pointerToData, int sizeOfData, bool finalCall)
		{
			// With no stream or an empty block, nothing is written, but returning true still lets
			// processing continue.
			if (outStream == null || sizeOfData == 0)
				return true;
			var bytes = new byte[sizeOfData];
			Marshal.Copy(pointerToData, bytes, 0, sizeOfData);
			outStream.Write(bytes, 0, sizeOfData);
			return true;
		}
	}
}
