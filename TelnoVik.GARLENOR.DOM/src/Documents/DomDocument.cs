/*
 * Base for documents whose values live in a DataTree. A derived class must set dataTree before any
 * getter runs. Values are then read by path as a string, as an int, or through the Return helper.
 */
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM.Documents
{
    public abstract class DomDocument
    {
        protected DataTree dataTree;

        protected string GetStringValue(string path)
        {
            return dataTree.RootNode.GetSingleNode(path).Value;
        }

        protected internal string FindStringValue(string path)
        {
            return dataTree.RootNode.GetSingleNode(path).Return(treeNode => treeNode.Value);
        }

        protected internal int GetIntValue(string path)
        {
            return dataTree.RootNode.GetSingleNode(path).IntValue;
        }
    }
}
