using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
	/// <summary>
	/// Instance state: indexes built by CreateIndex live here, so GetNodeByKey, GetIndexKeys and
	/// GetKeysSources only see indexes built on the same instance.
	/// </summary>
	public class Extensions
	{
        private readonly Dictionary<string, Dictionary<string, XPathNavigator[]>> indexes = new Dictionary<string, Dictionary<string, XPathNavigator[]>>();
        
        public static string GetDateTimeNow(string format)
		{
			return DateTime.Now.ToString(format);
		}

		public static string NewGuid()
		{
			return Guid.NewGuid().ToString();
		}

		public static bool RegExMatch(string str, string pattern)
		{
			return new Regex(pattern).IsMatch(str);
		}
		
		/// <summary>
		/// Indexes every element under each input node, including the node itself, by the value of
		/// attribute keyName. Elements without that attribute land in the "" bucket. Rebuilding
		/// with the same keyName replaces the earlier index. Returns "" so it can be called where a
		/// string result is expected.
		/// </summary>
		public object CreateIndex(string keyName, XPathNodeIterator input) 
		{
			var index = new Dictionary<string, List<XPathNavigator>>();

			while (input.MoveNext())
            {
				var iterator = input.Current?.Select("descendant-or-self::*");

				if(iterator == null)
					throw new Exception();

                while (iterator.MoveNext())
                {
	                var node = iterator.Current;
                    // GetAttribute returns "" for a missing attribute, so the "" key collects
                    // every element lacking keyName.
                    var key = node?.GetAttribute(keyName, "") ?? "";
                    List<XPathNavigator> bucket;
                    if (!index.TryGetValue(key, out bucket))
                        index.Add(key, bucket = new List<XPathNavigator>());
                    // A clone is stored because the iterator's Current navigator moves on with the
                    // next MoveNext.
                    bucket.Add(node?.Clone());
                }
            }

			// Remove-then-Add makes the last call win instead of throwing on a duplicate key.
			if (indexes.ContainsKey(keyName))
				indexes.Remove(keyName);
			
			indexes.Add(keyName, index.ToDictionary(p => p.Key, p => p.Value.ToArray()));
		    return "";
		}

		/// <summary>
		/// Throws KeyNotFoundException if no index was built for keyName. An unknown key yields an
		/// empty array, not null.
		/// </summary>
		public XPathNavigator[] GetNodeByKey(string keyName, string key)
		{				
			XPathNavigator[] bucket;
			return !indexes[keyName].TryGetValue(key, out bucket) ? new XPathNavigator[0] : bucket;
		}

		// ReSharper disable once CoVariantArrayConversion
		public XPathNavigator[] GetUniqueNamesElements(XPathNodeIterator input)
		{
			var localDocForCreatingElements = new XmlDocument();

			var uniqueNodes = new List<XPathNavigator>(input.Count);
			
			while(input.MoveNext())
			{
				// ReSharper disable once AccessToModifiedClosure
				if(uniqueNodes.Any(x => x.GetAttribute("name", "") == input.Current.LocalName))
					continue;

				var setElem = localDocForCreatingElements.CreateElement("set");

				setElem.SetAttribute("name", input.Current.LocalName);

				uniqueNodes.Add(setElem.CreateNavigator());
			}

			return uniqueNodes.ToArray();
		}

		// ReSharper disable once CoVariantArrayConversion
		public XPathNavigator[] GetIndexKeys(string keyName)
		{
			Dictionary<string, XPathNavigator[]>.KeyCollection keys = indexes[keyName].Keys;
			var nodes = new List<XPathNavigator>(keys.Count);

			var d = new XmlDocument();

			foreach(string key in keys)
			{
				XmlElement xmlElement = d.CreateElement("key");
				xmlElement.SetAttribute("key", key);
				nodes.Add(xmlElement.CreateNavigator());
			}

			return nodes.ToArray();
		}

		public static string GetLastNodeName(string path)
		{
			// With no '/', LastIndexOf gives -1, so the whole path is returned. "a/b/c" gives "c".
			int indexForCutNew = path.LastIndexOf('/');
            
			return path.Substring(indexForCutNew + 1);
		}

		// ReSharper disable once SuggestBaseTypeForParameter
		public static string GetParentPath(string path, string name)
		{
			string nodeName = "/" + name;
			// Returns the path minus a trailing "/name", or "" when it does not end that way.
			// Example: ("/a/b", "b") gives "/a"; ("/a/b", "c") gives "".
			return path.Substring(Math.Max(0, path.Length - nodeName.Length)).Equals(nodeName) ? path.Substring(0, (path.Length - nodeName.Length)) : "";
		}

		public static string CleanName(string name)
		{
			// name must be non-empty; name[0] throws on "".
			switch(name[0])
			{
				case '@':
					return name.Substring(1);
				case '%':
					// Keeps the '$' itself in the result. Without a '$', LastIndexOf is -1 and
					// Substring throws.
					return name.Substring(name.LastIndexOf('$'));
				default:
					return name;
			}
		}
		
		/// <summary>
		/// Inverse of SayType: attributes get "@", a null name becomes "%" plus the type.
		/// </summary>
		public static string ConstructName(string name, string type)
		{
			return name != null
				? (type == "attribute" ? "@" : "") + name
				: "%" + type;
		}
		
		public static string SayType(string name)
		{
			switch(name[0])
			{
				case '@':
					return "attribute";
				case '%':
					return name.Substring(1);
				default:
					return "element";
			}
		}
		
		/// <summary>
		/// Longest shared prefix of whole '/'-separated segments. Example: "/a/b/c" and "/a/b/d"
		/// give "/a/b". With leading slashes the first segment is "" and always matches, so "/x"
		/// and "/y" give "" through the levelForCut&gt;0 branch only when the first segments
		/// differ.
		/// </summary>
		private static string GetCommonRootPath(string path1, string path2)
		{
			string[] splitPath1 = path1.Split('/');
			string[] splitPath2 = path2.Split('/');

			int levelForCut = 0;
			for(int staticCounter = 0; staticCounter < splitPath1.Length && staticCounter < splitPath2.Length && splitPath1[staticCounter].Equals(splitPath2[staticCounter]); staticCounter++)
				levelForCut = staticCounter + 1;
            
			return levelForCut > 0 ? string.Join("/", splitPath1, 0, levelForCut) : "";
		}

		/// <summary>
		/// Запускается после getKeysSources
		/// Находит корень элемента seekRoot, чей path совпадает с path sourceessa + первоначальный path элемента
		/// Ex. Есть path sourceessa /F_2000/Налоговая_база/Письму_ФНС_РФ_от_28_11_09_ММ_3_1_669/Прибыль_с_НБПП/Налог_к_уплате/Сумма; Есть seekRoot /-145737529/.../ет_14850
		/// то начиная с seekRoot будем подниматься к Налог_к_уплате, так как выше уже нет совпадений
		/// так как смотрим(сейчас) только на последние записи в path - Налог_к_уплате
		/// </summary>
		public static string SaySeekIdForBubble(XPathNavigator seekRoot, string searchPath)
		{
			string elemPath = seekRoot.GetAttribute("path", "");
			string match = GetCommonRootPath(elemPath, searchPath);
            
			// The path is spliced into the XPath literal, so a path containing an apostrophe
			// breaks the expression.
			XPathNodeIterator commonRootIterator = seekRoot.Select(XPathExpression.Compile("./ancestor-or-self::*[@path='" + match + "']"));

			// If no ancestor has the common path, Current stays on seekRoot itself, and its id is
			// returned.
			commonRootIterator.MoveNext();

			return commonRootIterator.Current.GetAttribute("id", "");
		}

		public static String GetNodeValue(XPathNavigator node)
		{
			// For "attribute" elements with no text content, the value comes from their "value"
			// attribute. Other nodes use their string value.
			return node.LocalName != "attribute" || node.ToString() != string.Empty ? node.ToString() : node.GetAttribute("value", "");
		}

		/// <summary>
		/// проходимся по всем ключам, пытаемся найти sourceessy, убедившись, что у нас что-то есть в пришедшем valueses
		/// public.mapping().getKeysSources(sourcesN, keyN, resultSets);  Таблица соответствий, не важно
		///parameters: sourcePath - адрес источника, по факту path инпута.
		///keys - все ключи которые есть,
		///roots - все sources, что мы заполняли блоками в xml мапинга, нужно убедиться что эти sourcesы привязаны не к "пустоте"
		//mappingSet - мапинг, который мы грузили, как обычно public.mapping())
		/// </summary>
		public XPathNavigator[] GetKeysSources(string sourcePath, XPathNodeIterator keys, XPathNodeIterator roots, XPathNavigator mappingSet)
		{
			// Starts from all roots. Each key narrows the list to holders that still satisfy it,
			// so key order matters and an empty result sticks.
			var source = new List<XPathNavigator>();

			while (roots.MoveNext())
				source.Add(roots.Current);

			while (keys.MoveNext())
            {
                var key = keys.Current;
				var path = key.GetAttribute("path", "");
				var value = key.GetAttribute("value", "");
				
				if(!string.IsNullOrEmpty(path)) // Если ключ указывает на элемент верстки
				{
					// Ищем всех известных кандидатов
					XPathNodeIterator sourceCandidateNodeses =
						string.IsNullOrEmpty(sourcePath)
							? mappingSet.Select("./keys/key[@path = '" + path + "']/source")
							: mappingSet.Select("./keys/key[@path = '" + path + "']/source[starts-with('" + sourcePath +
												"', concat(@path, '/')) or ('" + sourcePath + "' = @path)]");

					// A key with no mapping candidates is skipped and leaves the current source
					// list unchanged, rather than emptying it.
					if(sourceCandidateNodeses.Count == 0)
						continue;

					var currentSourceessa = new List<XPathNavigator>(source.Capacity);

					while(sourceCandidateNodeses.MoveNext())
					{	// блок sourceessy
						XPathNavigator source1 = sourceCandidateNodeses.Current;
						var relativePath = source1.GetAttribute("path", ""); // "panes;0;tables;2" 
						var candidateKeyPath = relativePath + "/" + source1.GetAttribute("name", ""); // "panes;0;tables;2;rows;2;cells;6" Ячейка таблички Сведения о доходах из наименования организации
						// Relies on an index named "path" already built by CreateIndex;
						// GetNodeByKey throws otherwise.
						XPathNavigator[] candidateHolders = GetNodeByKey("path", candidateKeyPath); // Ищем все "блоки с ячейками с указанным path" - для листов ЛицевойСчёт может быть штук 12, т.к. у них строка заложена на AutoIncrement, всегда = удаляемая строка. Только для нумерации.
						foreach(XPathNavigator candidateNode1 in candidateHolders)
                        {	// нода
							string nodeValue = GetNodeValue(candidateNode1);
							if(nodeValue != value)
								continue;

							XPathNodeIterator v = candidateNode1.SelectAncestors(XPathNodeType.Element, false);
							// v is positioned on the nearest element ancestor. A node with no
							// element ancestor leaves Current on the node itself.
							v.MoveNext();
							if(v.Current.GetAttribute("path", "") != relativePath) // Проверка реально ли это "холдер" для источника ключей - у строк ячеек есть id!
								continue;

                            var match = false;

                            foreach (XPathNavigator possibleHolder in source)
                            {
								// Clone keeps v on the nearest ancestor, which is what gets added.
								// The clone walks further up looking for a surviving holder.
								XPathNodeIterator iterator = v.Clone();

                                do
                                {
                                    if (iterator.Current.ComparePosition(possibleHolder) == XmlNodeOrder.Same)
                                    {
										currentSourceessa.Add(v.Current.Clone());
                                        match = true;
                                        break;
                                    }
                                } while (iterator.MoveNext());

                                if (match)
                                    break;
                            }
                        }
                    }

					source = currentSourceessa;
				}
				else // ключ к разметке
				{
					var root = key.GetAttribute("root", "");
					XPathNodeIterator iterator = mappingSet.Select("./keys/key[@root = '" + root + "']/source");

					if(iterator.Count == 0)
						continue;

					var currentSourceessa = new List<XPathNavigator>(source.Capacity);

					// Needs an "id" index. [0] throws when no element has that id.
					XPathNavigator historyNode = GetNodeByKey("id", value)[0];
					string root1 = historyNode.GetAttribute("path", "");
					while(iterator.MoveNext())
					{
						var item = iterator.Current.GetAttribute("path", "");
						if(root1 != item)
							continue;

						XPathNodeIterator possibleChildAncestors = historyNode.SelectAncestors(XPathNodeType.Element, true);

						bool matched = false;
						// Adds historyNode at most once per matching source entry once any of its
						// ancestors, itself included, is still in source.
						while (!matched && possibleChildAncestors.MoveNext())
							// ReSharper disable once AccessToModifiedClosure
							if (source.Any(resNode => possibleChildAncestors.Current.ComparePosition(resNode) == XmlNodeOrder.Same))
							{
								currentSourceessa.Add(historyNode.Clone());
								matched = true;
							}
					}

					source = currentSourceessa;
				}
            }
            return source.ToArray();
		}

        /// <summary>
        /// Shared static document used only as a factory for detached nodes. Nodes created here are
        /// never appended to it.
        /// </summary>
        private static readonly XmlDocument doc = new XmlDocument();

        // По сути проверяет, что отобранные ключи, представителем которых выступает node, действительно составляют путь от заполненного холдера к самому node.
		/* sourceNode - лист откуда тянем значения;
		 * targetPath - адрес листа;
		 * keys - ключи разметки
		 * keyRoots - источники ключей
		 * inputWithPathsSet - набор sourceов*/
		public static XPathNavigator[] PrepareKeys(XPathNavigator sourceNode, string targetPath, XPathNavigator[] keys, XPathNavigator[] keyRoots, XPathNavigator inputWithPathsSet)
        {
	        // Result is the given keys followed by one new key per keyRoot, in keyRoots order.
	        var keysToKeep = new List<XPathNavigator>(keys.Length * 2);

	        keysToKeep.AddRange(keys);

			foreach (XPathNavigator keyRoot in keyRoots)
			{
				var path = keyRoot.GetAttribute("path", "");
				var root = keyRoot.GetAttribute("root", "");
				var keyValue = "";
				
                var node = doc.CreateElement("key");

				if(path != string.Empty) // Это ключ к верстке
				{
					var sourceNodePath = sourceNode.GetAttribute("path", "");
					// Rebases path from the key root onto the source node. Example: root "/r",
					// path "/r/x/y", node path "/s" give "/s/x/y". path must start with root, else
					// Substring misaligns or throws.
					var origPath = sourceNodePath + path.Substring(root.Length);

					XPathNodeIterator exactMatch = sourceNode.Select(".//*[@path = '" + origPath + "']");

					if(exactMatch.Count != 0) // источник идёт "вверх" по иерархии
					{
						exactMatch.MoveNext();

						keyValue = GetNodeValue(exactMatch.Current);
					}
					else // источник указывает на "холдер"
					{
						XPathNodeIterator sourceIt = keyRoot.Select("./source[starts-with('" + sourceNodePath + "', concat(@path, '/'))]");
						// Assumes a matching source exists; otherwise Current stays on keyRoot and
						// the attributes read below are "".
						sourceIt.MoveNext();
						
						var s = sourceIt.Current;
						var sPath = s.GetAttribute("path", "");
						var relativePath = sPath + "/" + s.GetAttribute("name", "");

						XPathNodeIterator subManifestIt = inputWithPathsSet.Select(".//*[(@path = '" + sPath + "') and descendant-or-self::*[@id = '" + sourceNode.GetAttribute("id", "") + "']]/*[@path = '" + relativePath + "']");

						// If nothing matches, Current stays on inputWithPathsSet, whose string
						// value becomes the key value.
						subManifestIt.MoveNext();

						keyValue = GetNodeValue(subManifestIt.Current);
					}
                    
                    node.SetAttribute("path", "", path);
				}
				else // ключ к истории
				{
					keyValue = sourceNode.GetAttribute("id", "");
					node.SetAttribute("root", "", root);
				}
                
                node.SetAttribute("value", "", keyValue);
                keysToKeep.Add(node.CreateNavigator());
			}

            return keysToKeep.ToArray();
		}

        private static readonly XPathExpression instanceXpr = XPathExpression.Compile(".//instance");

		/// <summary>
		/// Only allValues is used. Returns the first instance for each distinct "value", in
		/// first-seen order.
		/// </summary>
		public static XPathNavigator[] FindKeyValues(XPathNavigator key, XPathNavigator[] keys, XPathNavigator allValues)
		{
			var values = new Dictionary<string, XPathNavigator>();

			XPathNodeIterator iterator = allValues.Select(instanceXpr);

			foreach (XPathNavigator instance in iterator)
			{
				string v = instance.GetAttribute("value", "") ?? "";

				if(!values.ContainsKey(v))
					values.Add(v, instance);
			}

			return values.Values.ToArray();
		}

		// По уникальным значениям ключей (уникальным в своём поддереве. Сет, который мрём в итоге в каждую строку ячейки, уникален глобально)
		/* Вернём набор уникальных значений в разрезе 1 ключа */
		public static XPathNavigator[] PrepareSets(XPathNavigator[] keysValues)
        {
	        var output = new List<XPathNavigator>();

	        foreach (XPathNavigator key in keysValues)
            {
				var keyPath = key.GetAttribute("path", "");
                
                XPathNodeIterator iterator = key.Select(instanceXpr);

                foreach (XPathNavigator instance in iterator)
                {
                    var value = instance.GetAttribute("value", "");
                   
                    var wrapper = doc.CreateElement("set");
                    var keyNode = doc.CreateElement("key");
                    wrapper.AppendChild(keyNode);
                    
                    keyNode.SetAttribute("path", keyPath);
                    keyNode.SetAttribute("value", value);
                   
                    output.Add(wrapper.CreateNavigator());
                }
            }

            return output.ToArray();
		}
		
		/// <summary>
		/// Преобразует формат 3.11 к формату 3.01
		/// Метод копипаста из CF7::NormalizeFormat3
		/// </summary>
		public static XPathNavigator GetNormalizeFormat3(XPathNavigator input, XPathNavigator structureFufXml)
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(structureFufXml.OuterXml);

			var xDocument = XDocument.Parse(input.OuterXml);
			XDocument xDocumentRes = NormalizeFormat3.GetSortingContent(xDocument, xmlDocument);
			return xDocumentRes.CreateNavigator();
		}
	}
}
