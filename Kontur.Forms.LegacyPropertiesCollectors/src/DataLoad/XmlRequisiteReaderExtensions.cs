/*
 * Joins a node's last, first and middle name parts, each taken by ReadFirstAvailable from either
 * an attribute (@) or a child-element (/) form.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad
{
    internal static class XmlRequisiteReaderExtensions
    {
        public static string ReadFio(this XmlRequisiteReaderLegacy reader, string nodeName, string separator = ",")
        {
            var lastName = reader.ReadFirstAvailable(nodeName + "@Фамилия", nodeName + "/Фамилия");
            var firstName = reader.ReadFirstAvailable(nodeName + "@Имя", nodeName + "/Имя");
            var middleName = reader.ReadFirstAvailable(nodeName + "@Отчество", nodeName + "/Отчество");

            if (lastName == null && firstName == null && middleName == null)
                return null;

            // Null parts concatenate as empty and Trim strips only whitespace, so last name "X"
            // alone with "," gives "X,,".
            return (lastName + separator + firstName + separator + middleName).Trim();
        }
    }
}
