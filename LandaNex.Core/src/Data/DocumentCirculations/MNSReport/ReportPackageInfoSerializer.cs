/*
 * XML contract for a reportInfo element that holds an optional list of attachments. Each
 * attachment is described by id, type and filename attributes. Its serializer is built on
 * DocumentSerializer with a null base argument.
 */
using System.Xml.Serialization;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
	public class ReportPackageInfoSerializer : DocumentSerializer<ReportPackageInfo>
	{
		public ReportPackageInfoSerializer()
			: base(null)
		{
		}
	}

	[XmlRoot("reportInfo")]
	public class ReportPackageInfo
	{
		// ReSharper disable UnusedAutoPropertyAccessor.Global
		[XmlArray("attachments"), XmlArrayItem("attachment")]
		[CanBeNull]
		public ReportAttachmentInfo[] Attachments { get; set; }
		// ReSharper restore UnusedAutoPropertyAccessor.Global
	}

	public class ReportAttachmentInfo
	{
		// ReSharper disable UnusedAutoPropertyAccessor.Global
		[XmlAttribute("id")]
		public string Id { get; set; }

		[XmlAttribute("type")]
		public string Type { get; set; }

		[XmlAttribute("filename")]
		public string Filename { get; set; }
		// ReSharper restore UnusedAutoPropertyAccessor.Global
	}
}
