/*
 * Base for conditions that test attributes and a gfv value. It stores a Not flag read from the
 * "not" attribute. Create maps "binding" or "mask" to a mask condition and "group-binding" or
 * "group" to a group condition, and throws for any other name.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Xml;

    public abstract class FormatBindingCondition
    {
        public abstract bool Match(Attributes attributes, int gfv);
        protected FormatBindingCondition(XmlElement element)
        {
            // This calls a virtual Init from the constructor, so a subclass override runs before
            // that subclass's own constructor body.
            Init(element);
        }

        protected FormatBindingCondition(bool not)
        {
            Init(not);
        }

        public bool Not { get; private set; }

        protected virtual void Init(XmlElement element)
        {
            // Only the exact text "true" sets Not; a missing attribute reads as an empty string
            // and gives false.
            Init(element.GetAttribute("not") == "true");
        }

        protected virtual void Init(bool not)
        {
            Not = not;
        }

        public static FormatBindingCondition Create(XmlElement element)
        {
            switch (element.LocalName)
            {
                case "binding":
                case "mask":
                    return new MaskFormatBindingCondition(element);
                case "group-binding":
                case "group":
                    return new GroupFormatBindingCondition(element);
                default:
                    throw new InvalidOperationException("Unknown format binding condition type: '" + element.LocalName + "'");
            }
        }

    }
}
