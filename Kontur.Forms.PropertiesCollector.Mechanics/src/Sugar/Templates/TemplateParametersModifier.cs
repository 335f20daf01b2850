using System.Linq;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Templates
{
    internal class TemplateParametersModifier: IModifier
    {
        public void Modify(XElement root, XElement element)
        {
            var attributesWithoutParameterName = from attr in element.Attributes()
                where attr.Name.LocalName != "name"
                select attr;

            // ToList is needed because removing attributes while enumerating them would break the
            // query.
            foreach (XAttribute attribute in attributesWithoutParameterName.ToList())
            {
                attribute.Remove();
                var parameterElement = new XElement("parameter",
                    new XAttribute("name", attribute.Name),
                    attribute.Value);
                element.Add(parameterElement);
            }
        }

        public bool IsSuitable(XElement element)
        {
            // A template directly inside templates is a definition and is skipped. A template with
            // no parent qualifies.
            return element.Name.LocalName == "template" 
                && element.Parent?.Name.LocalName != "templates";
        }
    }
}
