/*
 * Merges a set of paths into one tree of element nodes that share common prefixes. Each node
 * records the inner-text, attribute and existence paths that end there. Once all paths are added,
 * nodes from the root down a chain of single children are marked for execution.
 */
using System.Collections.Generic;
using System.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal class CompileTreeBuilder : ICompileTreeBuilder
    {

        public CompileTreeBuilder(IPathTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        public CompileTreeNode Build(IEnumerable<string> usedPath)
        {
            var result = new CompileTreeNode {FullName = "", RelativePath = ""};
            foreach (var path in usedPath)
                AppendTreeStructure(result, path);
            MarkExecuteNode(result);
            return result;
        }

        private void MarkExecuteNode(CompileTreeNode rootNode)
        {
            // A multiple node is left unmarked and ends the walk. Nodes with zero or several
            // children are marked but not descended: for root→A→B where B has children C and D,
            // root, A and B are marked but C and D are not.
            if(rootNode.IsMultiple) return;

            rootNode.ExecutionMarker = true;
            if (rootNode.Children.Count == 0 || rootNode.Children.Count > 1) return;

            foreach (var child in rootNode.Children.Values)
                MarkExecuteNode(child);
        }

        private void AppendTreeStructure(CompileTreeNode rootNode, string path)
        {
            var tokens = tokenizer.Tokenize(path);
            var curNode = rootNode;
            var curRelativePath = "";
            foreach (var token in tokens)
            {
                // Token values are joined by '/', and the join restarts after each multiple
                // element, so for A/B{}/C the nodes get relative paths A, A/B and C.
                curRelativePath = curRelativePath == "" ? token.Value : curRelativePath + "/" + token.Value;
                switch (token)
                {
                    case ElementToken elToken:
                        if (!curNode.Children.ContainsKey(token.Value))
                            curNode.Children[token.Value] = new CompileTreeNode
                                {FullName = curNode.FullName + "/" + token.Value, IsMultiple = elToken.IsMultiple, RelativePath = curRelativePath};

                        curNode = curNode.Children[token.Value];
                        if (elToken.IsMultiple)
                        {
                            curRelativePath = "";
                            // This is also set on a node that an earlier path created as
                            // non-multiple.
                            curNode.IsMultiple = true;
                        }
                        break;
                    case InnerTextToken _:
                        curNode.InnerTextPaths.Add(path);
                        break;
                    case IndexToken _:
                        break;
                    case AttributeToken attrToken:
                        curNode.AttributePaths.Add((path, attrToken.Value));
                        break;
                }
            }
            // Only a path ending on an element becomes the node's existence path.
            if (tokens.Last() is ElementToken)
                curNode.ExistsPath = path;
        }

        private readonly IPathTokenizer tokenizer;
    }
}
