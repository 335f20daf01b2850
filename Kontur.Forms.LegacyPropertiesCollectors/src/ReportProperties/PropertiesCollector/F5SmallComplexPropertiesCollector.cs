/*
 * Runs a subclass-defined parse of the stream before the base property collection, and offers XML
 * helpers that read a person's name attributes and an identity-document element for that parse.
 */
using System.IO;
using System.Xml.Linq;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public abstract class F5SmallComplexPropertiesCollector : F5PropertiesCollector
    {
        protected F5SmallComplexPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
        }

        protected abstract void ReadComplexProperties(Stream file);

        public override System.Collections.Specialized.NameValueCollection GetProperties(Stream file)
        {
            // The subclass parse runs first, so anything it sets is ready before the base
            // collection, and both use the same stream object without rewinding it here.
            ReadComplexProperties(file);
            return base.GetProperties(file);
        }

        protected string GetFio(XElement fioElement)
        {
            if (fioElement == null)
                return null;
            XAttribute lastNameAttribute = fioElement.Attribute("Фамилия");
            XAttribute firstNameAttribute = fioElement.Attribute("Имя");
            XAttribute middleNameAttribute = fioElement.Attribute("Отчество");
            // A missing name part becomes an empty string, so a partial name still produces a
            // value, trimmed afterwards.
            var lastName = lastNameAttribute != null ? lastNameAttribute.Value : string.Empty;
            var firstName = firstNameAttribute != null ? firstNameAttribute.Value : string.Empty;
            var middleName = middleNameAttribute != null ? middleNameAttribute.Value : string.Empty;
            return GetFio(lastName, firstName, middleName).Trim();
        }

        protected string ReadUdLichn(XElement element)
        {
            // A missing element or one without attributes yields null; otherwise absent attributes
            // are passed on as null.
            if (element == null || !element.HasAttributes)
                return null;
            var docCode = element.Attribute("КодВидДок")?.Value;
            var docData = element.Attribute("СерНомДок")?.Value;
            return GetUdLichn(docCode, docData);
        }
    }
}
