/*
 * Replaces a classificationCall definition with one shared variable that holds the call result,
 * then rewrites every call element with the same name to read that variable. Modify builds a
 * method signature from the definition's children: out parameters become "out type name" and
 * supply no value. It then removes the definition and, only if uses exist, adds a variable
 * Result_<name> through ElementFactory.AddVariable. Each use becomes a plain var, or a get
 * wrapping that var when its source is not self or any out parameter exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class ClassificationCallModifier : IModifier
    {
        /// <summary>
        /// Assembly-qualified type name written into the plugin element that CreateCallElement uses
        /// as the call's innermost target.
        /// </summary>
        private const string classificationTrashName = "Kontur.FormsClassification.Core.IClassificationSnapshot, Kontur.FormsClassification.Core";

        public void Modify(XElement root, XElement clCallElement)
        {
            string callName = clCallElement.Attribute("name").Value;
            var passedParameters = clCallElement.Elements();
            List<string> signature = new List<string>();
            List<XElement> parametersValues = new List<XElement>();
            bool anyOutParameters = false;
            foreach (var parameter in passedParameters)
            {
                string clrType = parameter.Attribute("clrType").Value;
                string outName = parameter.Attribute("outName")?.Value;
                bool outParameter = outName != null;
                anyOutParameters |= outParameter;
                // For example, clrType "int" with outName "x" adds "out int x", and clrType "int"
                // with no outName adds "int".
                signature.Add(outParameter ? "out " + clrType + " " + outName : clrType);
                if (!outParameter)
                    parametersValues.Add(parameter.Elements().Single());
            }

            clCallElement.Remove();

            var uses = root.Descendants().Where(el => el.Name.LocalName == "call" && el.Attribute("name")?.Value == callName).ToList();
            // With no uses, no variable is created, so the definition is simply dropped from the
            // tree.
            if (!uses.Any())
                return;
            string callResultVariable = $"Result_{callName}";
            XElement variable = CreateCallElement(callName, signature, parametersValues);
            ElementFactory.AddVariable(root, callResultVariable, variable);

            foreach (XElement use in uses)
            {
                string source = GetSourceValue(use);
                XElement allocateVariable = new XElement("var", new XAttribute("name", callResultVariable));
                // Any out parameter forces the get wrapper, even when the source is self.
                use.ReplaceWith(source == "@self" && !anyOutParameters
                    ? (XElement) allocateVariable
                    : new XElement("get",
                        new XAttribute("source", source),
                        allocateVariable));
            }
        }

        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "classificationCall";
        }

        private static string GetSourceValue(XElement call)
        {
            // A missing source and "#self" both map to "@self", which the caller treats as reading
            // the variable directly.
            string source = call.Attribute("source")?.Value ?? "@self";
            return source == "#self"
                ? "@self"
                : source;
        }

        private static XElement CreateCallElement(string callName, IEnumerable<string> signature, List<XElement> parametersValues)
        {
            // callName needs at least one dot, or indexing [1] throws; parts after the second are
            // ignored. For example, "A.B" with signature ["int", "out string s"] calls "B(int, out
            // string s)" on get source "A" of the plugin.
            string[] classAndMethodNames = callName.Split('.');
            var classifyerName = classAndMethodNames[0];
            var implClassName = classAndMethodNames[1];

            return ElementFactory.CreateCall(
                $"{implClassName}({string.Join(", ", signature)})",
                parametersValues.ToArray(),
                ElementFactory.CreateGet(
                    classifyerName,
                    new XElement("plugin", new XAttribute("name", classificationTrashName))));
        }
    }
}
