using System;
using System.ComponentModel;
using System.IO;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	/// <summary>
	/// A CryptoAPI hash object of the given provider. The provider must stay open while the hash is used.
	/// </summary>
	public class Hash : IDisposable
	{
		private Hash(IntPtr handle)
		{
			this.handle = handle;
		}

		[NotNull]
		public static Hash CreateHash([NotNull] CryptoProvider provider, int algId)
		{
			var handle = IntPtr.Zero;
			if(!Api.CryptCreateHash(provider.Handle, algId, IntPtr.Zero, 0, ref handle))
				throw new Win32Exception();
			return new Hash(handle);
		}

		public IntPtr Handle { get { return handle; } }

		/// <summary>
		/// Hashes the stream from its current position to its end.
		/// </summary>
		public void HashData([NotNull] Stream stream)
		{
			var buffer = new byte[BlockSize];
			int read;
			while((read = stream.Read(buffer, 0, buffer.Length)) > 0)
				AddData(buffer, read);
		}

		/// <summary>
		/// Adds the bytes as they are to the hashed data.
		/// </summary>
		public void AddPureHashData([NotNull] byte[] data)
		{
			AddData(data, data.Length);
		}

		[NotNull]
		public byte[] GetValue()
		{
			uint size = 0;
			if(!Api.CryptGetHashParam(handle, HP_HASHVAL, null, ref size, 0))
				throw new Win32Exception();
			var value = new byte[size];
			if(!Api.CryptGetHashParam(handle, HP_HASHVAL, value, ref size, 0))
				throw new Win32Exception();
			if(size != value.Length)
				Array.Resize(ref value, (int)size);
			return value;
		}

		public void Dispose()
		{
			if(handle != IntPtr.Zero)
				Api.CryptDestroyHash(handle);
			handle = IntPtr.Zero;
		}

		private void AddData(byte[] data, int count)
		{
			using(var pin = new PinHandle(data))
			{
				if(!Api.CryptHashData(handle, pin.GetAddress(), count, 0))
					throw new Win32Exception();
			}
		}

		private const uint HP_HASHVAL = 2;
		private const int BlockSize = 0x10000;

		private IntPtr handle;
	}
}
