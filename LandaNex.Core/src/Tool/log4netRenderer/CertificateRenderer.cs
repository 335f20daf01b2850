/*
 * Renders an ICertificate for log4net as a "Certificate:" header followed by the owner name,
 * serial number and validity dates, each indented on its own line. Any other object makes the cast
 * throw.
 */
using System.IO;

using log4net.ObjectRenderer;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.log4netRenderer
{
	public class CertificateRenderer : IObjectRenderer
	{
		#region IObjectRenderer Members

		public void RenderObject(RendererMap rendererMap, object obj, TextWriter writer)
		{
			var certificate = (ICertificate) obj;
			writer.WriteLine("Certificate:");
			writer.WriteLine("  ownerName = " + certificate.OwnerName);
			writer.WriteLine("  serialNumber = " + certificate.SerialNumber);
			writer.WriteLine(string.Format("  validFrom = {0}", certificate.ValidFrom));
			writer.WriteLine(string.Format("  validTo = {0}", certificate.ValidTo));
		}

		#endregion
	}
}
