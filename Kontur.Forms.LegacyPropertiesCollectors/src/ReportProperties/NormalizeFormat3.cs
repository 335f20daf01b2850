/*
 * Reorders a flat linear form (a file root of node and ending elements like those
 * TransformTxtToXml builds) into the order a structure document gives. GetBlocks splits the
 * children into loose requisites and blocks of coded fields. SortedBlocks groups the blocks by
 * structure path and orders them. SortedFields then orders each block's fields by the attributes
 * of its structure element. The result lists the requisites first, then the ordered fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Newtonsoft.Json;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
	public static class NormalizeFormat3
	{
		public static XDocument GetSortingContent(XDocument inputContent, XmlDocument structureFufXml)
		{
			List<XElement> reqs;
			List<BlockDataTxtFuf> blocks;
			GetBlocks(XDocument.Parse(inputContent.ToString()), XDocument.Load(structureFufXml.CreateNavigator().ReadSubtree()), out reqs, out blocks);
			return NormalizeBlocks(blocks, reqs, XDocument.Load(structureFufXml.CreateNavigator().ReadSubtree()));
		}

		private static void GetBlocks(XNode linearForm, XNode structureFufXml, out List<XElement> reqs, out List<BlockDataTxtFuf> blocks)
		{
			blocks = new List<BlockDataTxtFuf>();
			reqs = new List<XElement>();
			var identifierList = new List<XElement>();
			var identifierRegex = new Regex(@"^Ï\d{12}$");
			var index = 0;
			var elements = linearForm.XPathSelectElements("/file/*").ToList();
			var elementsLength = elements.Count;
			foreach(var element in elements)
			{
				index++;
				// Ending elements have only a value attribute. Lexemes of one fixed character plus
				// twelve digits join the current block, other nodes become requisites, and endings
				// are dropped.
				var value = element.Attribute("lexeme") != null ? element.Attribute("lexeme").Value : element.Attribute("value").Value;
				if(identifierRegex.IsMatch(value))
					identifierList.Add(element);
				else if(element.Name != "ending")
					reqs.Add(element);
				// Only a ### ending or the last element closes a block, and only when fields were
				// collected; @@@ and === endings do not close it.
				if((value == "###" || index == elementsLength) && identifierList.Any())
				{
					// The first field's lexeme names the block. KeyBlock means the structure
					// element owning that attribute has no multiple attribute. Identifier is the
					// path of the first container whose child owns it, and InnerIdentifier is the
					// path of that container's first child.
					var identifier = identifierList.First().Attribute("lexeme").Value;
					var multiple = structureFufXml.XPathSelectElement("//element[attribute/@name = '" + identifier + "']").Attribute("multiple") == null;
					var path = structureFufXml.XPathSelectElement("//element[element/attribute/@name = '" + identifier + "']").Attribute("path").Value;
					var innerPath = structureFufXml.XPathSelectElement("//element[element/attribute/@name = '" + identifier + "']/element").Attribute("path").Value;
					blocks.Add(new BlockDataTxtFuf(identifierList, multiple, path, innerPath));
					// The block copies this list, so clearing it starts the next block without
					// changing the stored one.
					identifierList.Clear();
				}
			}
		}

		private static XDocument NormalizeBlocks(List<BlockDataTxtFuf> blocks, List<XElement> requsitiesBlock, XNode structureFufXml)
		{
			var elementss = new List<XElement> { new XElement("node") };
			var sortedBlocks = SortedBlocks(blocks, structureFufXml);
			var normalizeFields = SortedFields(sortedBlocks, structureFufXml);
			// With neither requisites nor fields, the root still gets one empty node element.
			if(!requsitiesBlock.Any() && !normalizeFields.Any())
				return new XDocument(
					new XElement("file",
						elementss
					));
			return new XDocument(
				new XElement("file",
					requsitiesBlock,
					normalizeFields
				)
			);
		}

		private static IEnumerable<ContainerWithBlocks> SortedBlocks(List<BlockDataTxtFuf> blocks, XNode structureFufXml)
		{
			var orderMetaBlocks = new List<KeyValuePair<string, List<string>>>();
			// Each structure container whose children carry attributes adds its path and its child
			// paths in document order. These fix the container order of the result and the block
			// order inside a container.
			foreach(var element in structureFufXml.XPathSelectElements("//element[@name = 'Äîêóìåíò']//element[element/attribute]"))
			{
				var path = element.Attribute("path").Value;
				var orderFieldsInBlock = element.Elements().Select(e => e.Attribute("path").Value).ToList();
				orderMetaBlocks.Add(new KeyValuePair<string, List<string>>(path, orderFieldsInBlock));
			}

			var temporaryStorage = new List<ContainerWithBlocks>();
			var containersWithSortedBlocks = new List<ContainerWithBlocks>();
			var index = 0;
			foreach(var block in blocks)
			{
				index++;
				var blockIdentifier = block.Identifier;
				// The working list holds at most one container per identifier, since one is added
				// only when none exists or right after the old one is removed.
				var commonContainer = containersWithSortedBlocks.SingleOrDefault(b => b.ContainerIdentifier == blockIdentifier);
				if(commonContainer == null)
				{
					containersWithSortedBlocks.Add(new ContainerWithBlocks(new List<BlockDataTxtFuf>() { block }, blockIdentifier));
				}
				else if(!block.KeyBlock)
				{
					commonContainer.BlocksDataTxtFuf.Add(block);
				}
				else if(commonContainer.BlocksDataTxtFuf.Any(b => b.KeyBlock))
				{
					// A second key block on the same path closes the container: its key block goes
					// first, then the other blocks in arrival order, and it is stored unsorted
					// while the new key block opens a fresh container. For K1, N1, K2, N2, the
					// blocks K1 and N1 are stored and K2, N2 stay open.
					var innerKeyBlock = commonContainer.BlocksDataTxtFuf.SingleOrDefault(b => b.KeyBlock);
					var innerNoKeyBlock = commonContainer.BlocksDataTxtFuf.Where(b => !b.KeyBlock).ToList();
					innerNoKeyBlock.Insert(0, innerKeyBlock);
					temporaryStorage.Add(new ContainerWithBlocks(innerNoKeyBlock, blockIdentifier));
					containersWithSortedBlocks.Remove(commonContainer);
					containersWithSortedBlocks.Add(new ContainerWithBlocks(new List<BlockDataTxtFuf> { block }, blockIdentifier));
				}
				else
				{
					commonContainer.BlocksDataTxtFuf.Add(block);
				}

				// After the last block, open containers are sorted by their listed child paths,
				// and blocks whose InnerIdentifier is not listed are left out. An empty block list
				// never reaches this point.
				if(index != blocks.Count)
					continue;
				foreach(var container in containersWithSortedBlocks)
				{
					var globalIdentifier = container.ContainerIdentifier;
					var normalBlocks = new List<BlockDataTxtFuf>();
					foreach(var innerIdentifier in orderMetaBlocks.Where(b => b.Key == globalIdentifier).SelectMany(orderBlock => orderBlock.Value))
						normalBlocks.AddRange(container.BlocksDataTxtFuf.Where(b => b.InnerIdentifier == innerIdentifier));

					temporaryStorage.Add(new ContainerWithBlocks(normalBlocks, container.ContainerIdentifier));
				}
				containersWithSortedBlocks.Clear();
			}
			// Containers come out in structure order; one whose identifier has no structure entry
			// is not returned.
			return orderMetaBlocks.SelectMany(id => temporaryStorage.Where(c => c.ContainerIdentifier == id.Key)).ToList();
		}

		private static List<XElement> SortedFields(IEnumerable<ContainerWithBlocks> containersWithSortedBlocks, XNode structureFufXml)
		{
			var result = new List<XElement>();
			foreach(var container in containersWithSortedBlocks)
			{
				// Fields not allowed in their own block are pooled per container, so another block
				// of the same container whose structure lists them can take them.
				var nonExistentFields = new List<XElement>();
				foreach(var block in container.BlocksDataTxtFuf)
				{
					// The first field's lexeme, not InnerIdentifier, picks the structure element
					// whose attribute names are allowed.
					var innerIdentifier = block.FieldsInBlock.First().Attribute("lexeme").Value;
					var allEtalonFields = structureFufXml.XPathSelectElements("//element[attribute/@name = '" + innerIdentifier + "']/attribute").Select(e => e.Attribute("name").Value).ToList();
					nonExistentFields.AddRange(block.FieldsInBlock.Where(elementInBlock => !allEtalonFields.Contains(elementInBlock.Attribute("lexeme").Value)));
				}
				foreach(var block in container.BlocksDataTxtFuf)
				{
					var innerIdentifier = block.FieldsInBlock.First().Attribute("lexeme").Value;
					var allEtalonFields = structureFufXml.XPathSelectElements("//element[attribute/@name = '" + innerIdentifier + "']/attribute").Select(e => e.Attribute("name").Value).ToList();
					foreach(var etalonField in allEtalonFields)
					{
						// Each allowed name takes the block's first matching field; otherwise it
						// takes one pooled field and removes it so that field is placed once.
						// Names found in neither place are skipped. Example: block one has a, z
						// and allows a, b, while block two has y and allows y, z. The pool holds
						// z, and the output is a, y, z.
						var field = block.FieldsInBlock.FirstOrDefault(e => e.Attribute("lexeme").Value == etalonField);
						if(field != null)
						{
							result.Add(field);
							continue;
						}

						if(!nonExistentFields.Select(e => e.Attribute("lexeme").Value).Contains(etalonField))
							continue;
						var nonExistenField = nonExistentFields.FirstOrDefault(e => e.Attribute("lexeme").Value == etalonField);
						result.Add(nonExistenField);
						nonExistentFields.Remove(nonExistenField);
					}
				}
			}
			return result;
		}

		private class BlockDataTxtFuf
		{
			public BlockDataTxtFuf(IEnumerable<XElement> fieldsInBlock, bool keyBlock, string identifier, string innerIdentifier)
			{
				InnerIdentifier = innerIdentifier;
				FieldsInBlock = new List<XElement>(fieldsInBlock);
				KeyBlock = keyBlock;
				Identifier = identifier;
			}

			public string InnerIdentifier { get; }
			public List<XElement> FieldsInBlock { get; }
			public bool KeyBlock { get; }
			public string Identifier { get; }
		}

		private class ContainerWithBlocks
		{
			public ContainerWithBlocks(List<BlockDataTxtFuf> blocksDataTxtFuf, string containerIdentifier)
			{
				// The list is kept, not copied, so later Add calls through BlocksDataTxtFuf change
				// it.
				BlocksDataTxtFuf = blocksDataTxtFuf;
				ContainerIdentifier = containerIdentifier;
			}

			public List<BlockDataTxtFuf> BlocksDataTxtFuf { get; }
			public string ContainerIdentifier { get; }
		}
	}
}
