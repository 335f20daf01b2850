/*
 * XML contract for an Info element with PfrCode and RegNumber child elements, plus a serializer
 * for it derived from DocumentSerializer with a null base argument.
 */
using System.Xml.Serialization;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
	public class PfrLetterInfoSerializer : DocumentSerializer<PfrLetterInfo>
	{
		public PfrLetterInfoSerializer()
			: base(null)
		{
		}
	}

	[XmlRoot("Info")]
	public class PfrLetterInfo
	{
		[UsedImplicitly]
		public PfrLetterInfo()
		{
		}

		[UsedImplicitly]
		[XmlElement("PfrCode")]
		public string PfrCode { get; set; }

		[XmlElement("RegNumber")]
		[UsedImplicitly]
		public string RegNumber { get; set; }
	}
}
