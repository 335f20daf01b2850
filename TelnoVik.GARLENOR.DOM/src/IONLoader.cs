/*
 * Builds a DataTree for the request format from an embedded XML schema and a form's req/field
 * elements. The constructor flattens those elements into AllformsData under "name/row" keys,
 * renaming each name through the supplied map. GetDataTree creates the root and two subtrees, then
 * fills them in three steps. First, nodes are matched against data paths. Next, repeated СвНал
 * rows are added, and only the ТребУслуг branch chosen by ВидУсл is kept. Last, choice and
 * optional branches whose leaves are all empty are removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class IONLoader
	{
		private readonly TelnoVik.GARLENOR.DOM.Storage.Schema.Schema formatSchema;
		private readonly AllformsData allformsData;
		/// <summary>
		/// Maps a ВидУсл value to the one ТребУслуг child that FillТребУслуг keeps; every other
		/// child is removed.
		/// </summary>
		private readonly StringDictionary требУслуг = new StringDictionary {
			{"1", "УслВыбПолУсл"},
			{"2", "УслФорВып"},
			{"3", "УслВыбДек"},
			{"4", "АктСверк"},
			{"5", "УслИспОбяз"}
		};

		[Obsolete("Используйте конструктор с Dictionary<string, string>")]
		public IONLoader(XmlElement formDataNode, Hashtable ioHashtable)
		{
			formatSchema = LoadSchemaFromResources();
			// Each entry is cast to string, so a non-string key or value throws.
			var requisites = ioHashtable.Cast<DictionaryEntry>()
				.ToDictionary(entry => (string)entry.Key, entry => (string)entry.Value);
			allformsData = new AllformsData(
				formDataNode.SelectNodes("//req"),
				formDataNode.SelectNodes("//field"),
				requisites);
		}

		public IONLoader(XmlElement formDataNode, Dictionary<string, string> ioDictionary)
		{
			formatSchema = LoadSchemaFromResources();
			allformsData = new AllformsData(
				formDataNode.SelectNodes("//req"),
				formDataNode.SelectNodes("//field"),
				ioDictionary);
		}

		public DataTree GetDataTree(Settings settings)
		{
			var dataTree = new DataTree(formatSchema, settings);
			var rootNode = dataTree.CreateRootNode();
			// These subtrees are created before filling so that FillDataTree can find their nodes,
			// including ИнфЧаст.
			rootNode.CreateSubtree("СлЧаст");
			rootNode.CreateSubtree("ИнфЧаст");
			FillDataTree(rootNode);
			CleanUpDataTree(dataTree);
			return dataTree;
		}

		private void FillDataTree(DataTreeNode rootNode)
		{
			RecursivelyFillNode(rootNode);
			FillСвНал(rootNode.GetSingleNode("ИнфЧаст"));
			FillТребУслуг(rootNode);
		}

		private void FillСвНал(DataTreeNode parentNode)
		{
			// Rows are counted from 1 and stop at the first row where neither КБК nor ОКАТО
			// exists. With rows 1, 2 and 4, only two СвНал nodes are created.
			for (int i = 1; allformsData.ContainsKey("КБК", i) || allformsData.ContainsKey("ОКАТО", i); i++)
			{
				var treeNode = parentNode.CreateSubtree("СвНал");
				// StringDictionary returns null for a missing key, so a row that has only one of
				// the two values leaves the other node null.
				treeNode.GetSingleNode("КБК").Value = allformsData.GetValue("КБК", i);
				treeNode.GetSingleNode("ОКАТО").Value = allformsData.GetValue("ОКАТО", i);
			}
		}

		private void FillТребУслуг(DataTreeNode rootNode)
		{
			var presentator = allformsData.GetValue("П000010000202");
			DataTreeNode presentatorNode = null;
			var serviceId = rootNode.GetSingleNode("ИнфЧаст/ВидУсл").Value;
			foreach (var node in rootNode.GetNodeList("ИнфЧаст/ТребУслуг/child::*")) {
				// StringDictionary gives null for an unknown service id, so no child matches and
				// every child is removed.
				if (node.Name == требУслуг[serviceId]) presentatorNode = node;
				else node.Remove();
			}
			// For service "5" the value goes one level down, into ПредстСпр, and АдрПрСпр is
			// removed when the value is "1".
			if (serviceId == "5" && presentatorNode != null)
			{
				if (presentator == "1") presentatorNode.GetSingleNode("АдрПрСпр").Remove();
				presentatorNode = presentatorNode.GetSingleNode("ПредстСпр");
			}
			if (presentatorNode != null) presentatorNode.Value = presentator;
		}

		/// <summary>
		/// When a node's path has a value, that node is filled and its children are not visited;
		/// otherwise the search goes down to each child.
		/// </summary>
		private void RecursivelyFillNode(DataTreeNode treeNode)
		{
			var value = FindValue(treeNode);
			if (value == null) //не нашли просто значение
			{
				foreach (var child in treeNode.GetNodeList("child::*")) 
					RecursivelyFillNode(child);
			}
			else SetValue(treeNode, value);
		}

		/// <summary>
		/// Builds suffixes of the node's path from the node upward and returns the first one found,
		/// so the shortest match wins. For ВидУсл under ИнфЧаст under root R it tries "ВидУсл",
		/// then "ИнфЧаст/ВидУсл", then "R/ИнфЧаст/ВидУсл", each looked up with row 0.
		/// </summary>
		private string FindValue(DataTreeNode treeNode)
		{
			var path = "";
			for (var node = treeNode; node != null; node = node.Parent) 
			{
				path = node.Name + path; //накручиваем путь
				if (allformsData.ContainsKey(path)) return allformsData.GetValue(path); //ищем значение по получившемуся пути
				path = "/" + path; //накручиваем слэш. Если верхний узел не найден то ищем снова
			}
			return null; //узел не найден => совпадающего пути вообще нет в данных - идем рекурсивно дальше
		}

		private static void SetValue(DataTreeNode treeNode, string value)
		{
			var childs = treeNode.GetNodeList("child::*");
            if (childs.Count > 0) SplitValue(treeNode, value);
            else treeNode.Value = value;
		}

		private static void SplitValue(DataTreeNode rootNode, string value)
		{
			// The comma-separated parts are given to the children by position. With "a,b,c" and
			// two children, the children get "a" and "b" and "c" is dropped. With fewer parts than
			// children, the remaining children are not changed.
			var splittedValue = value.Split(',');
			var childs = rootNode.GetNodeList("child::*");
			for (var i = 0; i < Math.Min(splittedValue.Length, childs.Count); i++) childs[i].Value = splittedValue[i];
		}

		private static void CleanUpDataTree(DataTree dataTree)
		{
			// A node that is both a choice and optional goes through both cleanups, choice first.
			foreach (var node in dataTree.RootNode.GetNodeList("//*"))
			{
				if (node.CorrespondingSchemaTreeNode.TypeOfNode == "sys:choice")
					CleanUpChoiceNode(node);
				if (node.CorrespondingSchemaTreeNode.Optional)
					CleanUpOptionalNode(node);
			}
		}

		private static void CleanUpChoiceNode(DataTreeNode dataTreeNode)
		{
			// Removes each alternative under a choice whose leaves are all null or empty, and
			// keeps the ones that carry data.
			var areAllLeafsEmpty = dataTreeNode.GetNodeList("child::*")
				.Where(n => n.GetNodeList("descendant-or-self::*[not(child::*)]").All(leaf => string.IsNullOrEmpty(leaf.Value)));
			foreach (var node in areAllLeafsEmpty) node.Remove();
		}

		private static void CleanUpOptionalNode(DataTreeNode dataTreeNode)
		{
			if (dataTreeNode.GetNodeList("descendant-or-self::*[not(child::*)]").All(leaf => string.IsNullOrEmpty(leaf.Value)))
				dataTreeNode.Remove();
		}

		private TelnoVik.GARLENOR.DOM.Storage.Schema.Schema LoadSchemaFromResources()
		{
			using (Stream manifestResourceStream = GetType().Assembly.GetManifestResourceStream("TelnoVik.GARLENOR.DOM.ion_format.xml")) {
				XmlDocument formatDocument = new XmlDocument();
				formatDocument.Load(manifestResourceStream);
				return new TelnoVik.GARLENOR.DOM.Storage.Schema.Schema(formatDocument.DocumentElement, "ИОН запрос");
			}
		}

		/// <summary>
		/// Flat lookup of form values keyed as "name/row"; requisites always use row 0.
		/// </summary>
		private class AllformsData
		{
			private readonly StringDictionary data;

			public AllformsData(XmlNodeList requisiteNodes, XmlNodeList activityNodes, Dictionary<string, string> ioHashtable)
			{
				data = new StringDictionary();
				foreach (XmlElement reqElement in requisiteNodes)
					AddRequisite(reqElement.GetAttribute("name"), reqElement.GetAttribute("value"), ioHashtable);
				foreach (XmlElement activityElement in activityNodes)
					AddActivity(activityElement.GetAttribute("code"), activityElement.GetAttribute("value"), ioHashtable);
			}

			public bool ContainsKey(string name)
			{
				return ContainsKey(name, 0);
			}

			public bool ContainsKey(string name, int row)
			{
				return data.ContainsKey(GetFullName(name, row.ToString()));
			}

			public string GetValue(string name)
			{
				return GetValue(name, 0);
			}

			public string GetValue(string name, int row)
			{
				// Returns null when the key is absent.
				return data[GetFullName(name, row.ToString())];
			}

			private void AddActivity(string code, string value, Dictionary<string, string> ioHashtable)
			{
				var partedCode = code.Split('/');
				var requisiteName = partedCode[0];
				if (ioHashtable.ContainsKey(requisiteName)) requisiteName = ioHashtable[requisiteName];
				// A code in "name/page/row" form takes its third part as the row; a code with no
				// slashes uses row 0.
				var row = partedCode.Length == 3 ? partedCode[2] : "0";
				// StringDictionary.Add throws ArgumentException on a duplicate key, and its keys
				// are case-insensitive, so two names differing only in case collide.
				data.Add(GetFullName(requisiteName, row), value);
			}

			private void AddRequisite(string name, string value, Dictionary<string, string> ioHashtable)
			{
				if (ioHashtable.ContainsKey(name)) name = ioHashtable[name];
				data.Add(GetFullName(name, "0"), value);
			}
			
			private static string GetFullName(string name, string row)
			{
				return name + "/" + row;
			}
		}
	}
}
