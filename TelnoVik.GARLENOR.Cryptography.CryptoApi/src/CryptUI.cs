/*
 * Shows certificate selection windows, and each one first checks that the calling thread is STA.
 * SelectCertificateFromFile reads the chosen file's bytes into a Certificate.
 * SelectCertificateFromList copies the given certificates into a temporary in-memory store, shows
 * the CryptUI dialog over that store, and maps the chosen context back to one of the caller's
 * instances where it can. Both methods return null when the user cancels.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	/// <summary>
	/// Certificate selection windows: a file dialog, and the CryptUI list of given certificates.
	/// </summary>
	public static class CryptUI
	{
		public static void AssertThreadIsSTA()
		{
			// Any non-STA thread gets an InvalidOperationException before a window is created.
			if(Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
				throw new InvalidOperationException("Окна выбора сертификата можно показывать только из STA-потока");
		}

		/// <summary>
		/// Returns null if the user cancels the dialog.
		/// </summary>
		[CanBeNull]
		public static Certificate SelectCertificateFromFile([CanBeNull] IWin32Window parentWindow, [NotNull] string description)
		{
			AssertThreadIsSTA();
			using(var dialog = new OpenFileDialog
				{
					Title = description,
					Filter = "Сертификаты (*.cer;*.crt;*.der;*.pem)|*.cer;*.crt;*.der;*.pem|Все файлы (*.*)|*.*",
					CheckFileExists = true
				})
			{
				if(dialog.ShowDialog(parentWindow) != DialogResult.OK)
					return null;
				return new Certificate(File.ReadAllBytes(dialog.FileName));
			}
		}

		/// <summary>
		/// Shows the certificates in the CryptUI selection list and returns the chosen one of them,
		/// or null if the user cancels.
		/// </summary>
		[CanBeNull]
		public static Certificate SelectCertificateFromList([CanBeNull] IWin32Window parentWindow, [NotNull] string description, [NotNull] Certificate[] certificates)
		{
			AssertThreadIsSTA();
			// The memory-provider store starts empty, and the finally block closes it on every
			// path, including a throw or a cancel.
			var store = CommonApi.CertOpenStore(new IntPtr(CERT_STORE_PROV_MEMORY), 0, IntPtr.Zero, 0, IntPtr.Zero);
			if(store == IntPtr.Zero)
				throw new Win32Exception();
			try
			{
				foreach(var certificate in certificates)
				{
					using(var handle = certificate.GetHandle())
					{
						var added = IntPtr.Zero;
						// ADD_ALWAYS adds every certificate, even one equal to a certificate
						// already added. The context copy returned in added is freed right away.
						if(!CommonApi.CertAddCertificateContextToStore(store, (IntPtr)handle, CERT_STORE_ADD_ALWAYS, ref added))
							throw new Win32Exception();
						CommonApi.CertFreeCertificateContext(added);
					}
				}
				var selected = CommonApi.CryptUIDlgSelectCertificateFromStore(
					store, parentWindow == null ? IntPtr.Zero : parentWindow.Handle, description, null, 0, 0, IntPtr.Zero);
				if(selected == IntPtr.Zero)
					return null;
				var chosen = new Certificate(selected);
				CommonApi.CertFreeCertificateContext(selected);
				// If a given certificate Equals the chosen one, the caller's own instance is
				// returned. Otherwise the Certificate built from the dialog's context is returned.
				foreach(var certificate in certificates)
				{
					if(certificate.Equals(chosen))
						return certificate;
				}
				return chosen;
			}
			finally
			{
				CommonApi.CertCloseStore(store, 0);
			}
		}

		private const int CERT_STORE_PROV_MEMORY = 2;
		private const int CERT_STORE_ADD_ALWAYS = 4;
	}
}
