using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
    /// <summary>
    /// Lets a type initialise itself from an XML element.
    /// </summary>
    public interface IInitableFromXml
    {
        void Init(XmlElement element);
    }
}
