/*
 * Replaces each classifyProperty element with an external get_Item(string) call that takes the
 * element's name as a string constant. The call's target is Properties read from GetForm(gfv) on
 * the classification plugin.
 */
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Sugar.Modifiers
{
    internal class ClassifyPropertyModifier : IModifier
    {
        /// <summary>
        /// Parsed once per type. XLinq copies an element when it is added to a new parent while it
        /// already has one.
        /// </summary>
        private static readonly XElement properties = XElement.Parse(@"
        <get source=""Properties"">
          <call method=""GetForm(int)"" mode=""external"">
            <parameters>
              <global name=""gfv"" />
            </parameters>
            <get source=""Classification"">
              <plugin name=""Kontur.FormsClassification.Core.IClassificationSnapshot, Kontur.FormsClassification.Core"" />
            </get>
          </call>
        </get>");

        public void Modify(XElement root, XElement element)
        {
            string name = element.Attribute("name").Value;
            XElement xConst = ElementFactory.CreateConst(name, "string");
            XElement xCall = ElementFactory.CreateCall("get_Item(string)", new[] { xConst }, properties);
            element.ReplaceWith(xCall);
        }


        public bool IsSuitable(XElement element)
        {
            return element.Name.LocalName == "classifyProperty";
        }
    }
}
