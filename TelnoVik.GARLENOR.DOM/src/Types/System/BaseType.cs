using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Base of the node types named by the "type" attribute of a format schema node (see
	/// TypesCollection) or by an input format element (see CheckUpTypesCollection).
	/// </summary>
	public abstract class BaseType
	{
		private readonly string defaultValue;

		protected BaseType(SchemaTreeNode schemaTreeNode)
		{
			SchemaTreeNode = schemaTreeNode;
			CanBeEmpty = schemaTreeNode.CanBeEmpty;
			defaultValue = schemaTreeNode.DefaultValue;
		}

		protected BaseType(TypeDescription typeDescription)
		{
			CanBeEmpty = typeDescription.CanBeEmpty;
		}

		public SchemaTreeNode SchemaTreeNode { get; private set; }

		public bool CanBeEmpty { get; private set; }

		/// <summary>
		/// The schema's defaultValue attribute, or the type's own default when there is none.
		/// </summary>
		public string DefaultValue
		{
			get { return defaultValue ?? TypeDefaultValue; }
		}

		protected virtual string TypeDefaultValue
		{
			get { return ""; }
		}

		public virtual List<CheckResult> Check(DataTreeNode dataTreeNode)
		{
			return Check(dataTreeNode.Value);
		}

		public virtual List<CheckResult> Check(string value)
		{
			return CheckResults(new CheckResult());
		}

		protected static List<CheckResult> CheckResults(params CheckResult[] checkResults)
		{
			return checkResults.ToList();
		}

		protected static bool MatchRegExp(string value, string pattern)
		{
			return value != null && Regex.IsMatch(value, pattern);
		}

		/// <summary>
		/// A missing node gives an empty string.
		/// </summary>
		protected static string GetValueIfExists(DataTreeNode dataTreeNode, string xPath)
		{
			var node = dataTreeNode.GetSingleNode(xPath);
			return node == null ? string.Empty : node.Value;
		}

		/// <summary>
		/// A missing node or a value that is not a number gives 0.
		/// </summary>
		protected static int GetIntValueIfExists(DataTreeNode dataTreeNode, string xPath)
		{
			int result;
			int.TryParse(GetValueIfExists(dataTreeNode, xPath), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
			return result;
		}

		/// <summary>
		/// A missing node or a value that is not a number gives 0.
		/// </summary>
		protected static decimal GetDecimalValueIfExists(DataTreeNode dataTreeNode, string xPath)
		{
			var node = dataTreeNode.GetSingleNode(xPath);
			return node == null ? 0m : node.DecimalValue;
		}
	}
}
