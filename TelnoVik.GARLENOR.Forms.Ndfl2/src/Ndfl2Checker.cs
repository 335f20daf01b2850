/*
 * Runs the fast check of an НДФЛ-2 report, either from a raw stream or from a prior load result.
 * It then adds a cross-certificate warning about differing agent identifiers.
 */
using System;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.FastChecker;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
	public static class Ndfl2Checker
	{
		public static FastCheckResult Check(Stream source)
		{
            return Check(new Loader().Load(source));
		}
		
        public static FastCheckResult Check(Ndfl2LoadResult loadResult)
		{
			// Any Error-level entry from loading returns the load log as is, and no checks run on
			// the data tree.
			if (loadResult.ErrorLog.CreateGroupByLevelSet()[ErrorLevel.Error].Count > 0)
                return new FastCheckResult(loadResult.ErrorLog, loadResult.PropertiesCollection);
			var dataTree = loadResult.DataTree;
			// Errors from the two checks below are collected between StartErrorLog and
			// StopErrorLog, so the two calls must stay paired around them.
			var errorLog = dataTree.StartErrorLog();
		    CheckTrinity(dataTree.RootNode);
		    new Checker().Check(dataTree.RootNode, Category.Common, true);
		    dataTree.StopErrorLog(errorLog);
            return new FastCheckResult(errorLog, loadResult.PropertiesCollection);
		}


        public static void CheckTrinity(DataTreeNode root)
        {
            if (root == null)
                return;

            var infos = root.SelectNodeList("//ИстДох");
            if (infos.Count < 2)
                return;

            var firstTrinity = GetTrinity(infos[0]);
            // Every ИстДох is compared with the first one. A single mismatch adds one warning on
            // the root.
            if (!infos.TrueForAll(info=>GetTrinity(info) == firstTrinity))
                root.AddError("В отчете присутствуют справки с разными значениями ИНН+КПП+ОКАТО налогового агента", ErrorLevel.Warning);
        }

        private static string GetTrinity(DataTreeNode node)
        {
            // ИННЮЛ and ИННФЛ are joined without a separator. For example, ИННЮЛ "A", no ИННФЛ,
            // КПП "B" and ОКАТО "C" give "A-B-C". Missing elements count as empty strings.
            return GetValue(node, ".//ИННЮЛ") +
                   GetValue(node, ".//ИННФЛ") + "-" +
                   GetValue(node, ".//КПП") + "-" +
                   GetValue(node, ".//ОКАТО");
        }

        private static string GetValue(DataTreeNode parent, string name)
        {
            var node = parent.GetSingleNode(name);
            return node == null ? "" : node.Value;
        }
    }
}
