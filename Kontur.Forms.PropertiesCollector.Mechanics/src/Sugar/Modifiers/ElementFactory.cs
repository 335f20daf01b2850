/*
 * Static builders for the XML nodes the modifiers emit. They produce a stringNull global
 * reference, external calls with a parameters block, get wrappers, typed constants, and named
 * variables appended to a variables block, which is created on demand.
 */
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class ElementFactory
    {
        public static XElement CreateStringNull()
        {
            return new XElement("global",
                new XAttribute("name", "stringNull"));
        }

        /// <summary>
        /// Produces &lt;call method
        /// mode="external"&gt;&lt;parameters&gt;…&lt;/parameters&gt;target&lt;/call&gt;. An empty
        /// array still yields an empty parameters element, and the cast passes the array as one
        /// enumerable so each item becomes a child.
        /// </summary>
        public static XElement CreateCall(string method, XElement[] parameters, XElement target)
        {
            return
                new XElement("call",
                    new XAttribute("method", method),
                    new XAttribute("mode", "external"),
                    new XElement("parameters",
                        parameters.Cast<object>()),
                    target);
        }

        public static XElement CreateGet(string source, XElement target)
        {
            return new XElement("get",
                new XAttribute("source", source),
                target);
        }

        public static XElement CreateConst(string value, string type)
        {
            return new XElement("const",
                new XAttribute("value", value),
                new XAttribute("type", type));
        }

        public static void AddVariable(XElement root, string variableName, XElement target)
        {
            // All descendants are searched, not only root's direct children, and the first
            // variables element found is used. Names are not checked for duplicates here.
            var variables = root.Descendants().FirstOrDefault(x => x.Name.LocalName == "variables");
            if (variables == null)
            {
                variables = new XElement("variables");
                root.Add(variables);
            }
            variables.Add(new XElement("variable", new XAttribute("name", variableName), target));
        }
    }
}
