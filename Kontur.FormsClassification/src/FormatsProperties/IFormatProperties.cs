/*
 * Declares per-gfv access to the named properties of a format: where each property sits, how codes
 * and values convert into each other, and how to read or write them in an XmlDocument.
 * PropertyEnum names the properties, and the overloads that take string names reach properties
 * outside the enum.
 */
using System.Collections.Generic;
using System.Xml;
using Kontur.FormsClassification.FictionTools;
using Kontur.FormsClassification.Trash;

namespace Kontur.FormsClassification.FormatsProperties
{
    /// <summary>
    /// Аттрибуты формата/документа. Нужны, чтобы после добавления формата/гфв
    /// можно без перегрузок читать/писать его атрибуты.
    /// </summary>
    public enum PropertyEnum
    {
        Period = 0,
        Code = 1,
        Correction = 2,
        Year = 3,
        IdPol = 4,
        Date = 5
    };

    public interface IFormatProperties
    {
        /// <summary>
        /// The overloads take either a PropertyEnum member or a free property name string for the
        /// same gfv.
        /// </summary>
        string GetPropertyPath(int gfv, PropertyEnum property);
        string GetPropertyPath(int gfv, string propertyName);
        string GetPropertyInnerPath(int gfv, PropertyEnum property);
        /// <summary>
        /// Code-to-value lookups come in single and list forms and can key on a set name instead of
        /// a gfv. GetCodeForPropertyValue converts in the opposite direction.
        /// </summary>
        string GetValueForPropertyCode(int gfv, PropertyEnum property, string propertyCode);
        string GetValueForPropertyCode(string setName, PropertyEnum property, string propertyCode);
        List<string> GetValuesForPropertyCode(int gfv, PropertyEnum property, string propertyCode);
        string GetCodeForPropertyValue(int gfv, PropertyEnum property, string propertyValue);
        List<string> GetCodesForPropertyValue(int gfv, PropertyEnum property, string propertyValue);
        string GetCodeForPropertyValue(string setName, PropertyEnum property, string propertyValue);

        /// <summary>
        /// Возвращает пользовательское человекопонятное описание свойства
        /// </summary>
        /// <returns>false, если описания нет</returns>
        bool TryGetUserFriendlyDescriptionForPropertyValue(
            int gfv,
            PropertyEnum property,
            string propertyValue,
            out string userFriendlyDescription);

        string TryGetFormatNameForProperty(int gfv, PropertyEnum property);
        string GetFormatNameForProperty(int gfv, PropertyEnum property);
        /// <summary>
        /// Each Read and Write operation pairs a single-property form with an all-properties form
        /// keyed by string in a dictionary. The operations exist separately for values and for
        /// codes.
        /// </summary>
        string ReadProperty(int gfv, XmlDocument document, PropertyEnum property);
        Dictionary<string, string> ReadAllProperties(int gfv, XmlDocument document);
        string ReadCode(int gfv, XmlDocument document, PropertyEnum property);
        Dictionary<string, string> ReadAllCodes(int gfv, XmlDocument document);
        void WriteProperty(int gfv, XmlDocument document, PropertyEnum property, string propertyValue);
        void WriteAllProperties(int gfv, XmlDocument document, Dictionary<string, string> propertiesValues);
        void WriteCode(int gfv, XmlDocument document, PropertyEnum property, string propertyCode);
        void WriteAllCodes(int gfv, XmlDocument document, Dictionary<string, string> propertiesCodes);

        TitleDescription GetTitleDescription(int gfv);

        /// <summary>
        /// The caller supplies the matching function, which receives the set's items and the item
        /// identifier and returns the chosen SetItem.
        /// </summary>
        SetItem GetCustomSetItem(string dataBindingName, string setName, string itemIdentificator,
            System.Func<List<SetItem>, string, SetItem> matchSetItem);

        Dictionary<string, string> GetBindedProperties(int gfv);
        List<SetItem> GetCustomSetItems(string dataBindingName, string setName);
    }
}
