/*
 * Streams an XML document once, entering only the elements that the current node returns as a
 * child. It keeps a stack of parent nodes and a stack of text buffers, one entry per open element.
 * Start runs when an element opens, and its gathered text and then End run when it closes.
 * Complete ends the root and returns the context's properties, so it belongs after the last Read.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// Walks a document with the compiled node tree: each element whose path a rule reads is
    /// handed its attributes and text, other elements are skipped. The document element is
    /// the root's child "@", whatever its name.
    /// </summary>
    public class TreeNode<TContext> : ITreeNode where TContext : ContextBase
    {
        private const string documentElementName = "@";
        private readonly TContext context;
        private readonly StatelessTreeNode<TContext> root;

        public TreeNode(TContext context, StatelessTreeNode<TContext> root)
        {
            this.context = context;
            this.root = root;
        }

        public void Read(XmlReader reader)
        {
            var path = new Stack<StatelessTreeNode<TContext>>();
            var text = new Stack<StringBuilder>();
            var current = root;
            reader.MoveToContent();
            while (!reader.EOF)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // At depth zero the name is replaced by "@", so any document element
                        // matches the root's one child.
                        var child = current.GetChild(context, path.Count == 0 ? documentElementName : reader.LocalName);
                        if (child == null)
                        {
                            // Skip moves past the whole subtree onto the next node, so continue
                            // avoids the Read below, which would pass over one node too many.
                            reader.Skip();
                            continue;
                        }
                        // Read before the attributes are walked. An empty element such as <a/> has
                        // no EndElement node, so it is started and ended at once, with no text.
                        var isEmpty = reader.IsEmptyElement;
                        child.Start(context, ReadAttributes(reader));
                        if (isEmpty)
                            child.End(context);
                        else
                        {
                            path.Push(current);
                            text.Push(new StringBuilder());
                            current = child;
                        }
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.SignificantWhitespace:
                        // Text pieces of one element, even when split by comments or child
                        // elements, are joined into its buffer. Text outside every entered element
                        // is dropped.
                        if (text.Count > 0)
                            text.Peek().Append(reader.Value);
                        break;
                    case XmlNodeType.EndElement:
                        // Only entered elements reach here, because skipped ones are passed whole,
                        // so both stacks hold an entry for this element.
                        var innerText = text.Pop();
                        // An element with no text, or with only plain whitespace, gets no
                        // SetInnerText call.
                        if (innerText.Length > 0)
                            current.SetInnerText(context, innerText.ToString());
                        current.End(context);
                        current = path.Pop();
                        break;
                }
                reader.Read();
            }
        }

        public IEnumerable<IProperty> Complete()
        {
            root.End(context);
            return context.Properties;
        }

        private static List<IAttribute> ReadAttributes(XmlReader reader)
        {
            var attributes = new List<IAttribute>();
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    // Namespace declarations, xmlns and xmlns:p, are not passed on as attributes.
                    if (reader.Prefix != "xmlns" && reader.LocalName != "xmlns")
                        attributes.Add(new XmlAttribute(reader.LocalName, reader.Value));
                } while (reader.MoveToNextAttribute());
                // Puts the reader back on the element, so the next Read moves on from there.
                reader.MoveToElement();
            }
            return attributes;
        }
    }
}
