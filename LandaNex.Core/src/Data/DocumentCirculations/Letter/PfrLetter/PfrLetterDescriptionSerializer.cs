/*
 * XML contract for a PFR letter description with Russian element names, and a serializer for it
 * built on DocumentSerializer with a null base argument. The description holds the topic, send
 * time, letter id, optional parent letter id and category, the letter body and a list of
 * attachments. The body and each attachment carry a document id and their signatures.
 */
using System;
using System.Xml.Serialization;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
	public class PfrLetterDescriptionSerializer : DocumentSerializer<PfrLetterDescription>
	{
		public PfrLetterDescriptionSerializer()
			: base(null)
		{
		}
	}

	[XmlRoot("описаниеПисьма")]
	public class PfrLetterDescription
	{
		[XmlElement("тема")]
		public string Topic { get; set; }

		[XmlElement("датаВремяОтправки")]
		public DateTime SendDateTime { get; set; }

		[XmlElement("идентификаторПисьма")]
		public string Id { get; set; }

		/// <summary>
		/// Optional; marked as possibly null when the letter answers no earlier letter.
		/// </summary>
		[CanBeNull]
		[XmlElement("ответНаПисьмо")]
		public string ParentLetterId { get; set; }

		[CanBeNull]
		[XmlElement("категорияПисьма")]
		public string Category { get; set; }

		[XmlElement("телоПисьма")]
		public PfrLetterBody Body { get; set; }

		/// <summary>
		/// Written as a списокПриложений wrapper containing one приложение element per attachment.
		/// </summary>
		[XmlArray("списокПриложений"), XmlArrayItem("приложение")]
		public PfrLetterAttachment[] Attachments { get; set; }
	}

	public class PfrLetterBody
	{
		[XmlElement("идентификаторДокумента")]
		public string Id { get; set; }

		[XmlArray("подписи"), XmlArrayItem("подпись")]
		public PfrLetterSignature[] Signatures { get; set; }
	}

	public class PfrLetterSignature
	{
		/// <summary>
		/// The letter service document factory uses this constructor. The private parameterless
		/// constructor serves XmlSerializer, which needs one to create instances when reading.
		/// </summary>
		public PfrLetterSignature(byte[] content, string role)
		{
			Content = content;
			Role = role;
		}

		[UsedImplicitly]
		private PfrLetterSignature()
		{
		}

		/// <summary>
		/// The signature bytes are written as base64 text of the element, and the role is written
		/// as an attribute.
		/// </summary>
		[XmlText(DataType = "base64Binary")]
		public byte[] Content { get; set; }

		[XmlAttribute("роль")]
		public string Role { get; set; }
	}

	public class PfrLetterAttachment
	{
		[XmlElement("идентификаторДокумента")]
		public string Id { get; set; }

		[XmlElement("имяФайла")]
		public string FileName { get; set; }

		[XmlArray("подписи"), XmlArrayItem("подпись")]
		public PfrLetterSignature[] Signatures { get; set; }
	}
}
