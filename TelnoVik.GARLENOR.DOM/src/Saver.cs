/*
 * Base for savers that write a data tree as lines of text in code page 866. Subclasses supply the
 * traversal through CreateWalk and the line layout through FormatString. Save sets the shared
 * StreamWriter field before the walk and every callback writes to it, so callbacks must run inside
 * Save. The default data walk visits every node, writing one line per saveable io entry on entry
 * and the io ending on leave.
 */
using System.IO;
using System.Text;
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
	public abstract class Saver : ISaver
	{
		protected StreamWriter fileStreamWriter;

		protected abstract Step CreateWalk();
		
		public void Save(DataTreeNode dataTreeNode, string filename)
		{
			// Disposing the writer at the end of the using also closes the file.
			using (fileStreamWriter = new StreamWriter(filename, false, Encoding.GetEncoding(866)))
				CreateWalk().Do(dataTreeNode);
		}
		public void Save(DataTreeNode dataTreeNode, Stream stream)
		{
			// The caller's stream is flushed and the writer dropped without disposing, so the
			// stream stays open.
			fileStreamWriter = new StreamWriter(stream, Encoding.GetEncoding(866));
			CreateWalk().Do(dataTreeNode);
			fileStreamWriter.Flush();
			fileStreamWriter = null;
		}

		public string GetCorrectFileName(DataTreeNode dataTreeNode)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// A node is written unless its io formula evaluates to false; a missing schema node, io
		/// node or formula allows it. The result is cast to bool, so the formula must yield a
		/// boolean.
		/// </summary>
		protected virtual bool AllowNode(DataTreeNode dataTreeNode)
		{
			var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
			if (schemaTreeNode == null)
				return true;
			var ionode = schemaTreeNode.GetSingleNode("io");
			if (ionode == null)
				return true;
			var formula = ionode.GetAttribute("formula");
			if (formula == "")
				return true;
			DataTree dataTree = dataTreeNode.DataTree;
			return (bool)dataTree.Calculator.Calculate(dataTreeNode, null, dataTree.Settings, formula);
		}

		protected virtual string FormatString(string lexeme, string value)
		{
			// Subclasses override this; the base writes an empty line for each entry.
			return "";
		}

		protected virtual string GetSavingLexeme(string lexeme, bool multiple)
		{
			return lexeme;
		}

		protected RecursiveStep CreateDataWalk()
		{
			return new RecursiveStep("*", OnEnterDataNode, OnLeaveDataNode);
		}

		protected virtual void OnEnterDataNode(DataTreeNode dataTreeNode)
		{
			var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
			// Per io entry the lexeme comes from the lexeme attribute, adjusted by GetSavingLexeme
			// for multiple nodes, and is replaced entirely by a saving_lexeme formula when one
			// exists. Nothing is written if the result is empty or AllowNode refuses.
			foreach (var ionode in schemaTreeNode.GetNodeList("io").Where(NeedSave))
			{
				var lexeme = ionode.GetAttribute("lexeme");

				if (!string.IsNullOrEmpty(lexeme))
					lexeme = GetSavingLexeme(lexeme, "true" == schemaTreeNode.GetAttribute("multiple"));

				var savingLexemeNode = ionode.GetSingleNode("saving_lexeme");
				if (savingLexemeNode != null)
					lexeme = new SavingLexemeFormula(savingLexemeNode).CalculateLexeme(dataTreeNode);

				if (!string.IsNullOrEmpty(lexeme) && AllowNode(dataTreeNode))
					fileStreamWriter.WriteLine(FormatString(lexeme, dataTreeNode.Value));
			}
		}

		protected void OnLeaveDataNode(DataTreeNode dataTreeNode)
		{
			// Only the first io node supplies the ending, written after all children have been
			// visited.
			var ionode = dataTreeNode.CorrespondingSchemaTreeNode.GetSingleNode("io");
			if (ionode == null)
				return;
			string ending = ionode.GetAttribute("ending");
			if (!string.IsNullOrEmpty(ending))
				fileStreamWriter.WriteLine(ending);
		}

		protected static bool NeedSave(Storage.Schema.SchemaTreeNode schemaTreeNode)
		{
			var category = schemaTreeNode.Category;
			// Only io entries of Syntax or Common category are written by the data walk.
			return category == Category.Syntax || category == Category.Common;
		}
	}

	/// <summary>
	/// Writes every node of the tree as lexeme:value lines.
	/// </summary>
	public class SaverAllForms : Saver
	{
		protected override Step CreateWalk()
		{
			return CreateDataWalk();
		}

		protected override string FormatString(string lexeme, string value)
		{
			return lexeme + ":" + value;
		}
	}
}
