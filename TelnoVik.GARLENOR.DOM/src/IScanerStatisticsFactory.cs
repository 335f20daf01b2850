/*
 * Supplies a SchemaFactory. It also builds a StatisticsActivityTypeResolver from token schema
 * nodes and a TypesBase, and creates a scanner over a form's XML element.
 */
using System.Collections.Generic;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public interface IScanerStatisticsFactory
	{
		SchemaFactory SchemaFactory { get; }
		StatisticsActivityTypeResolver CreateTypeResolver(IEnumerable<SchemaTreeNode> tokenNodesList, TypesBase typesBase);
		IScaner CreateSenderInfoScaner(XmlElement formElement);
	}
}
