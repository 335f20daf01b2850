/*
 * Wraps an XML element together with its schema. The constructor reads the ПолучДох and СведДох
 * child elements into typed wrappers and five attributes into strings. Validate and Check then
 * combine the errors those wrappers report. When either child is missing, Validate falls back to
 * the base class's schema validation, and Check returns an empty list. Properties are set only in
 * the constructor.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;

// ReSharper disable CheckNamespace
namespace TelnoVik.GARLENOR.Forms.Ndfl2
// ReSharper restore CheckNamespace
{
    public class Inquiry_5_01 : ValidatableXmlNode
    {
        public Inquiry_5_01(XmlSchema schema, XmlNode node) : base(schema, node)
        {
            // A bare name in SelectSingleNode finds a direct child element. If the child is
            // missing, the property stays null, and both Validate and Check test for that.
            var payer = node.SelectSingleNode("ПолучДох");
            Payer = payer != null ? new ПолучДох(schema, payer) : null;
            var info = node.SelectSingleNode("СведДох");
            Info = info != null ? new СведДох_5_01(schema, info) : null;
            // Each attribute is read through an @-prefixed XPath, with string.Empty passed to
            // Maybe.Return as the fallback value when the attribute node is absent.
            НомСпр = Maybe.Return(node.SelectSingleNode("@НомСпр"), n => n.Value, string.Empty);
            Признак = Maybe.Return(node.SelectSingleNode("@Признак"), n => n.Value, string.Empty);
            ДатаДок = Maybe.Return(node.SelectSingleNode("@ДатаДок"), n => n.Value, string.Empty);
            ОтчетГод = Maybe.Return(node.SelectSingleNode("@ОтчетГод"), n => n.Value, string.Empty);
            КодНО = Maybe.Return(node.SelectSingleNode("@КодНО"), n => n.Value, string.Empty);
        }

        public ПолучДох Payer { get; private set; }
        
        public СведДох_5_01 Info { get; private set; }

        public string НомСпр { get; private set; }
        
        public string Признак { get; private set; }
        
        public string ДатаДок { get; private set; }
        
        public string ОтчетГод { get; private set; }
        
        public string КодНО { get; private set; }

        public List<Error> Validate()
        {
            var result = new List<Error>();
            // Per-part validation runs only when both children exist. Otherwise the whole node is
            // validated against the schema, so an incomplete element still reports errors.
            if (Payer != null && Info != null)
            {
                result.AddRange(Payer.Validate());
                result.AddRange(Info.Validate());
            }
            else
            {
                // Errors are taken from ErrorLog after this call, not from its return value.
                base.Validate();
                result.AddRange(ErrorLog);
            }
            return result;
        }

        public List<Error> Check()
        {
            var result = new List<Error>();
            // Content checks run before code checks, and the payer's checks run before the info
            // checks each time. If either child is missing, nothing is checked and the list comes
            // back empty.
            if (Payer != null && Info != null)
            {
                result.AddRange(Payer.Check());
                result.AddRange(Info.Check());
                result.AddRange(Payer.CheckCodes());
                result.AddRange(Info.CheckCodes());
            }
            return result;
        }
    }
}
