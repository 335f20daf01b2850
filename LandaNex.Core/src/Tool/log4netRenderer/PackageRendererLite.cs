/*
 * Shortens PackageRenderer's output by replacing full XML and byte content with the placeholders
 * <XmlElement> and <BinaryData>, while null values still print <null>.
 */
using System.Xml;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.log4netRenderer
{
	public class PackageRendererLite : PackageRenderer
	{
		protected override string Dump(XmlElement xml)
		{
			if(xml == null)
				return "<null>";

			return "<XmlElement>";
		}

		protected override string Dump(byte[] data)
		{
			if(data == null)
				return "<null>";

			return "<BinaryData>";
		}
	}
}
