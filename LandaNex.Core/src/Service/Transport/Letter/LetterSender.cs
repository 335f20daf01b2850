/*
 * Sends letter packages through the SOAP Format4 sender base class, supplying only the web-service
 * call that transmits the package bytes.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
	public class LetterSender : PackageFormat4Sender_Soap, ILetterSender
	{
		public LetterSender(IDCManager dcManager, IReceivedPackageManager receivedPackageManager, [NotNull] IWebTransportFactory webTransportFactory)
			: base(dcManager, receivedPackageManager, webTransportFactory)
		{
		}

		/// <summary>
		/// The sender subject is unused; the bytes go to the letter endpoint and its response is
		/// returned as is.
		/// </summary>
		protected override SendPackageFormat4Response SendPackage(IKEWebService webService, byte[] data, ISubject sender)
		{
			return webService.SendLetterPackage(data);
		}
	}
}
