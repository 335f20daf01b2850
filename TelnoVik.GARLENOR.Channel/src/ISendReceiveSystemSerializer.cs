/*
 * Writes the sending or receiving system element of a package into its description.
 */
namespace TelnoVik.GARLENOR.Channel
{
    using System.Xml;

    public interface ISendReceiveSystemSerializer
    {
        void Serialize(Package package, XmlNode packageElement, IOtpTranslatorCollection translators);
    }
}
