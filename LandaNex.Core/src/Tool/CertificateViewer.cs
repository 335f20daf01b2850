/*
 * Shows a certificate's display dialog and logs any Win32Exception it raises. An error code equal
 * to WIN32_USER_CANCELED is then swallowed, and any other is rethrown after logging.
 */
using System.ComponentModel;
using System.Windows.Forms;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
	public class CertificateViewer
	{
		private const int WIN32_USER_CANCELED = unchecked((int)0x80004005);

		public void Show(Cryptography.Certificate certificate, IWin32Window parentWindow, string title)
		{
			try
			{
				certificate.Display(parentWindow, title);
			}
			catch(Win32Exception e)
			{
				log.Error("Ошибка при попытке отображения сертификата", e);
				if(e.ErrorCode != WIN32_USER_CANCELED)
					throw;
			}
		}

		private static readonly ILog log = LogManager.GetLogger("");
	}
}
