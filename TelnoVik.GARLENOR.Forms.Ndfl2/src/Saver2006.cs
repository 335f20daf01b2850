/*
 * Writes a data tree as a windows-1251 XML file and stores the file's name in the root's ИдФайл
 * attribute. Save first renumbers the tree's Справка nodes in place. It then mirrors the tree into
 * an XmlDocument through the recursive SaveNode and writes the result to the target directory,
 * overwriting any file with the same name.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
	public class Saver2006
	{
		/// <summary>
		/// finishNumber is the next unused number. With startingNumber 5 and three Справка nodes,
		/// the nodes get 5, 6 and 7 and finishNumber is 8, so a later call can continue from there.
		/// The name uses today's date and a new GUID, so each call produces a new file.
		/// </summary>
		public static FileInfo Save(DataTree formatDataTree, string инн, string кпп, string идПол, DirectoryInfo targetDirectory, int startingNumber, out int finishNumber)
		{
			string fileName = GetFileName(инн, кпп, идПол, DateTime.Today, Guid.NewGuid().ToString());
			finishNumber = RenumberPersonalNodes(formatDataTree, startingNumber);
			var doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "windows-1251", ""));
			doc.AppendChild(doc.CreateElement(formatDataTree.RootNode.Name));
			doc.DocumentElement.SetAttribute("noNamespaceSchemaLocation",
			                                 "http://www.w3.org/2001/XMLSchema-instance",
			                                 "ДОХОД_2НДФЛ_02.xsd");
			doc.DocumentElement.SetAttribute("ВерсФорм", "4.00001");
			doc.DocumentElement.SetAttribute("ВерсПрог", "ЭКСПРЕСС-ОТЧЕТ, 6.0");
			doc.DocumentElement.SetAttribute("ИдФайл", fileName);
			SaveNode(formatDataTree.RootNode, doc.DocumentElement);
			var result = new FileInfo(Path.Combine(targetDirectory.FullName, fileName + ".xml"));
			using (var stream = new StreamWriter(result.FullName, false, Encoding.GetEncoding(1251)))
				doc.Save(stream);
			return result;
		}

		/// <summary>
		/// Gives the same name Save builds, but for a date and GUID chosen by the caller, with the
		/// .xml extension added.
		/// </summary>
		public string GenerateShortFilename(string инн, string кпп, string идПол, DateTime date, string guid)
		{
			return GetFileName(инн, кпп, идПол, date, guid) + ".xml";
		}

		/// <summary>
		/// The value becomes a text node only when it is non-empty, so an empty-valued node turns
		/// into an empty element. Children are mirrored in the order GetNodeList returns them.
		/// </summary>
		private static void SaveNode(DataTreeNode sourceNode, XmlElement destinationElement)
		{
			if (!string.IsNullOrEmpty(sourceNode.Value))
				destinationElement.AppendChild(destinationElement.OwnerDocument.CreateTextNode(sourceNode.Value));
			foreach (DataTreeNode childNode in sourceNode.GetNodeList("child::*"))
			{
				var element = destinationElement.OwnerDocument.CreateElement(childNode.Name);
				destinationElement.AppendChild(element);
				SaveNode(childNode, element);
			}
		}

		/// <summary>
		/// With идПол A, инн B and кпп C the result is ДОХОД_2НДФЛ_A_BC_, then the date as eight
		/// yyyyMMdd digits, an underscore and the GUID. инн and кпп are joined with no separator.
		/// </summary>
		private static string GetFileName(string инн, string кпп, string идПол, DateTime date, string guid)
		{
			return string.Format("ДОХОД_2НДФЛ_{0}_{1}{2}_{3:yyyyMMdd}_{4}", идПол, инн, кпп, date, guid);
		}

		/// <summary>
		/// Every Справка needs an ОбщСвИЧ/НомСпр node for this to succeed. The numbers are written
		/// as decimal strings.
		/// </summary>
		private static int RenumberPersonalNodes(DataTree dataTree, int startingNumber)
		{
			var personalNodes = dataTree.RootNode.GetNodeList("Справка");
			for (int i = 0; i < personalNodes.Count; i++)
				personalNodes[i].GetSingleNode("ОбщСвИЧ/НомСпр").Value = (startingNumber + i).ToString();
			return startingNumber + personalNodes.Count;
		}
	}
}
