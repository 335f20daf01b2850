/*
 * Moves each functionCall element into the functions block among root's direct children and
 * renames it to function, creating the block at the end of root if it is missing.
 */
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class FunctionCallModifier : IModifier
    {
        public void Modify(XElement root, XElement functionCall)
        {
            var functions = root.Elements().FirstOrDefault(x => x.Name.LocalName == "functions");
            if (functions == null)
            {
                functions = new XElement("functions");
                root.Add(functions);
            }

            // Detaching first makes the later Add move the element rather than copy it.
            functionCall.Remove();
            functionCall.Name = "function";
            functions.Add(functionCall);
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "functionCall";
        }
    }
}
