/*
 * Saves a data tree node to a file or a stream, and supplies a file name for it.
 */
using System.IO;

namespace TelnoVik.GARLENOR.DOM
{
	public interface ISaver
	{
		void Save(DataTreeNode dataTreeNode, string filename);
		void Save(DataTreeNode dataTreeNode, Stream stream);
		string GetCorrectFileName(DataTreeNode dataTreeNode);
	}
}
