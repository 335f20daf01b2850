/*
 * Abstract binding read from XML. Create chooses the subclass from the element name, "binding" or
 * "group-binding", and throws for any other name. Match passes when no condition is set or when
 * the condition accepts the attributes and gfv; the property values come from FormatBindingResult.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;
    using System.Xml;

    public abstract class FormatBinding : FormatBindingResult
    {
        /// <summary>
        /// Stays null unless a subclass assigns it, and in that case Match always returns true.
        /// </summary>
        protected FormatBindingCondition condition;
        protected FormatBinding(XmlElement element) : base(element)
        { }

        public static FormatBinding Create(XmlElement element)
        {
            switch (element.LocalName)
            {
                case "binding":
                    return new MaskFormatBinding(element);
                case "group-binding":
                    return new GroupFormatBinding(element);
                default:
                    throw new InvalidOperationException("Unknown format binding type: '" + element.LocalName + "'");
            }
        }

        public virtual bool Match(Attributes attributes, int gfv)
        {
            return condition == null || condition.Match(attributes, gfv);
        }
    }
}
