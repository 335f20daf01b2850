/*
 * Requisite reader that stops parsing once the element path reaches one of the stop paths the
 * classification lists for the given form id. This spares reading the rest of the document.
 */
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Trash;

namespace TelnoVik.Formats
{
	internal class XmlRequisiteReaderV2 : XmlRequisiteReaderBase
	{
		private readonly IClassificationTrash classificationTrash;
		private readonly string[] stoppedPaths;

		public XmlRequisiteReaderV2(XmlReader xmlReader, IClassificationTrash classificationTrash, int gfv)
			: base(xmlReader)
		{
			this.classificationTrash = classificationTrash;
			stoppedPaths = GetStoppedPaths(gfv);
		}

		public XmlRequisiteReaderV2(XmlReader xmlReader, int maxParentTagsInPath, IClassificationTrash classificationTrash, int gfv)
			: base(xmlReader, maxParentTagsInPath)
		{
			this.classificationTrash = classificationTrash;
			stoppedPaths = GetStoppedPaths(gfv);
		}

		protected override bool StopRead()
		{
			// Compares the full path from the root, such as "A/B", for exact equality, not a
			// suffix or prefix.
			var path = string.Join("/", pathList.ToArray());
			return stoppedPaths.Any(p => p == path);
		}

		private string[] GetStoppedPaths(int gfv)
		{
			return classificationTrash.GetStoppedPathsForPropertiesReader(gfv);
		}
	}
}
