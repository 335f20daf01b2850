/*
 * Turns document objects into XML and back. Serialize builds a root element named by the
 * subclass's DocumentType, then walks every instance field of TDocument found by reflection and
 * hands each field's value to the delegate registered under that field's name by GetSerializers.
 * Reading works the other way: each subclass's Deserialize pulls named elements out of the root
 * through the protected static helpers. Those helpers turn parse errors into FormatException
 * naming the field. Dates are written in a fixed day.month.year form, and numbers and dates are
 * read with the ru-RU culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.Formats
{
    /// <summary>
    /// A subclass supplies DocumentType, GetSerializers and Deserialize(XmlDocument); the byte and
    /// stream overloads and both Serialize methods are built on them.
    /// </summary>
    public abstract class AbstractDocumentSerializer<TDocument>
    {
        /// <summary>
        /// Способ сериализации одного поля
        /// </summary>
        /// <param name="targetDocument">
        /// Элемент, для которого нужно выполнить сериализацию
        /// </param>
        /// <param name="fieldName">
        /// Имя сериализуемого концептуального поля (его необходимо сохранить при сериализации. т.к. оно будет передаваться при десриализации)
        /// </param>
        /// <param name="fieldValue">
        /// Значение поля
        /// </param>
        protected delegate void SerializeDelegate(XmlElement targetDocument, string fieldName, object fieldValue);
        /// <summary>
        /// Тип документа
        /// </summary>
        protected abstract string DocumentType { get; }

        /// <summary>
        /// Десериализация документа
        /// </summary>
        /// <param name="document">
        /// XML документ
        /// </param>
        /// <returns>
        /// Десериализированный документ
        /// </returns>
        public abstract TDocument Deserialize(XmlDocument document);

        /// <summary>
        /// Получить словарь сериализаторов
        /// </summary>
        /// <returns>
        /// Словарь сериализаторов
        /// </returns>
        protected abstract Dictionary<string, SerializeDelegate> GetSerializers();

        protected static string StringDeserialize(XmlElement parenElement, string s)
        {
            try
            {
                // Any exception raised while finding or reading the element is caught below and
                // rethrown as a FormatException naming the field.
                return FindXmlElementByTagName(parenElement, s).Unless(e => e.IsEmpty).Return(e => e.InnerText);
            }
            catch (Exception e)
            {
                throw new FormatException("Ошибка при попытке распарсить поле '" + s + "'.", e);
            }
        }

        protected static int IntDeserialize(XmlElement element, string s)
        {
            int res;
            // The text is read under ru-RU with NumberStyles.Number, so surrounding whitespace and
            // a leading sign are accepted: " -42 " gives -42. There is no try block here, so only
            // a failed parse becomes a FormatException naming the field.
            if (int.TryParse(FindXmlElementByTagName(element, s).InnerText, NumberStyles.Number, russianCulture, out res))
                return res;
            throw new FormatException("Ошибка при попытке распарсить поле '" + s + "'.");
        }

        protected static object EnumDeserialize(XmlElement element, string s, Type type)
        {
            try
            {
                // Enum.Parse matches member names case-sensitively and also accepts numeric text.
                return Enum.Parse(type, FindXmlElementByTagName(element, s).InnerText);
            }
            catch (Exception e)
            {
                throw new FormatException("Ошибка при попытке распарсить поле '" + s + "'.", e);
            }
        }

        protected static DatePeriod DatePeriodDeserialize(XmlElement element, string s)
        {
            try
            {
                var datePeriodElement = FindXmlElementByTagName(element, s);
                // An absent element gives null rather than an error, which matches
                // DatePeriodSerialize writing nothing for a null period.
                if(datePeriodElement == null)
                    return null;
                return new DatePeriod(ParseDateTime(datePeriodElement.GetAttribute("begin")), ParseDateTime(datePeriodElement.GetAttribute("end")));
            }
            catch (Exception e)
            {
                throw new FormatException("Ошибка при попытке распарсить поле '" + s + "'.", e);
            }
        }

        protected static TaxPayer TaxPayerDeserialize(XmlElement element, string s)
        {
            try
            {
                var taxPayerElement = FindXmlElementByTagName(element, s);
                // The full name comes from the element text; inn, kpp and fio come from
                // attributes, and a missing attribute reads as an empty string. An absent element
                // fails here and is wrapped as a FormatException.
                return new TaxPayer(taxPayerElement.InnerText, taxPayerElement.GetAttribute("inn"), taxPayerElement.GetAttribute("kpp"), taxPayerElement.GetAttribute("fio"));
            }
            catch (Exception e)
            {
                throw new FormatException("Ошибка при попытке распарсить поле '" + s + "'.", e);
            }
        }

        protected static bool BoolDeserialize(XmlElement element, string s)
        {
            bool res;
            // Going through StringDeserialize means the element text is parsed, so "True" or
            // "false" in any letter case is accepted.
            if (bool.TryParse(StringDeserialize(element, s), out res))
                return res;
            throw new FormatException("Ошибка при попытке распарсить поле '" + s + "'.");
        }

        /// <summary>
        /// Reads every child element of the named container as a key/value pair. The key is the
        /// local name, and an empty element gives a null value. Because the result is a HashSet,
        /// pairs that PropEntry considers equal (same key ignoring case, same value) collapse into
        /// one. An absent container gives an empty set.
        /// </summary>
        protected static IEnumerable<PropEntry> DeserializeAdditionalProperties(XmlElement element, string s)
        {
            var properties = new HashSet<PropEntry>();
            var additionalProperties = FindXmlElementByTagName(element, s);
            if (additionalProperties == null) return properties;
            var nodesCollection = additionalProperties.SelectNodes("*");
            if (nodesCollection != null)
                foreach (XmlElement xmlElement in nodesCollection)
                    properties.Add(new PropEntry(xmlElement.LocalName, xmlElement.IsEmpty ? null : xmlElement.InnerText));
            return properties;
        }

        /// <summary>
        /// Parses under ru-RU, so day-first text such as the dd.MM.yyyy output of FormatDateTime
        /// reads back correctly.
        /// </summary>
        protected static DateTime ParseDateTime(string begin)
        {
            DateTime res;
            if(DateTime.TryParse(begin, russianCulture, DateTimeStyles.None, out res))
                return res;
            throw new FormatException("Ошибка при попытке распарсить '" + begin + "' как DateTime.");
        }

        public TDocument Deserialize(byte[] data)
        {
            // With XmlResolver cleared, external resources referenced by the input are not fetched
            // while loading.
            var xmlDocument = new XmlDocument {XmlResolver = null};
            using(var stream = new MemoryStream(data))
            {
                xmlDocument.Load(stream);
            }
            return Deserialize(xmlDocument);
        }

        /// <summary>
        /// The stream is read but not closed; the caller keeps ownership of it.
        /// </summary>
        public TDocument Deserialize(Stream stream)
        {
            var xmlDocument = new XmlDocument {XmlResolver = null};
            xmlDocument.Load(stream);
            return Deserialize(xmlDocument);
        }

        /// <summary>
        /// Save writes with the windows-1251 encoding declared in the document Serialize builds.
        /// </summary>
        public byte[] SerializeToBinary(TDocument document)
        {
            using(var stream = new MemoryStream())
            {
                var doc = Serialize(document);
                doc.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null document.
        /// </summary>
        public XmlDocument Serialize(TDocument document)
        {
            if (null == document) throw new ArgumentNullException("document");

            var doc = new XmlDocument {XmlResolver = null};
            // The root element takes its name from DocumentType, for example
            // <fnsDocument></fnsDocument>.
            doc.LoadXml(string.Format("<?xml version='1.0' encoding='windows-1251' ?><{0}></{0}>", DocumentType));
            var serializers = GetSerializers();
            // Each field name must appear as a key in GetSerializers. The first field without a
            // serializer aborts with ApplicationException, and keys that match no field are
            // ignored. Child elements appear in the order reflection returns the fields.
            foreach(var fi in fields)
                if(serializers.ContainsKey(fi.Name))
                    serializers[fi.Name](doc.DocumentElement, fi.Name, fi.GetValue(document));
                else
                    throw new ApplicationException(string.Format("Не найден сериализатор для поля '{0}'.", fi.Name));
            return doc;
        }

        /// <summary>
        /// GetElementsByTagName searches all descendants, not only direct children, so the first
        /// match in document order is taken. Returns null when there is none.
        /// </summary>
        protected static XmlElement FindXmlElementByTagName(XmlElement parentElement, string tagName)
        {
            var findXmlElementByTagName = parentElement.GetElementsByTagName(tagName);
            return findXmlElementByTagName.Count > 0 ? (XmlElement)findXmlElementByTagName[0] : null;
        }

        protected static void StringSerialize(XmlElement targetElement, string fieldName, object fieldValue)
        {
            var el = targetElement.OwnerDocument.CreateElement(fieldName);
            // A null value still produces an element, written self-closing. Any other value goes
            // through ToString, so a bool becomes "True" or "False", which BoolDeserialize parses.
            if (fieldValue == null)
                el.IsEmpty = true;
            else
                el.InnerText = fieldValue.ToString();
            targetElement.AppendChild(el);
        }

        protected static void IntSerialize(XmlElement targetElement, string fieldName, object fieldValue)
        {
            if (null == fieldValue)
                return;
            // A null value writes nothing, and a value that is not an int throws. The "D" format
            // gives plain digits with a minus sign if negative, for example "-5".
            var value = fieldValue as int?;
            if(!value.HasValue)
                throw new ApplicationException("Несоответсвие типа сериализуемого объекта типу сериализатора.");
            StringSerialize(targetElement, fieldName, value.Value.ToString("D"));
        }

        /// <summary>
        /// A null period writes no element, so reading it back yields null.
        /// </summary>
        protected static void DatePeriodSerialize(XmlElement targetElement, string fieldName, object fieldValue)
        {
            if(null == fieldValue)
                return;
            var el = targetElement.OwnerDocument.CreateElement(fieldName);
            var value = fieldValue as DatePeriod;
            if(value == null)
                throw new ApplicationException("Несоответсвие типа сериализуемого объекта типу сериализатора.");
            el.SetAttribute("begin", FormatDateTime(value.Begin));
            el.SetAttribute("end", FormatDateTime(value.End));
            targetElement.AppendChild(el);
        }

        /// <summary>
        /// A null or mistyped value throws. FullName is written as the element text, with Inn and
        /// Kpp as attributes.
        /// </summary>
        protected static void TaxPayerSerialize(XmlElement targetElement, string fieldName, object fieldValue)
        {
            var el = targetElement.OwnerDocument.CreateElement(fieldName);
            var value = fieldValue as TaxPayer;
            if(value == null)
                throw new ApplicationException("Несоответсвие типа сериализуемого объекта типу сериализатора.");
            el.InnerText = value.FullName;
            el.SetAttribute("inn", value.Inn);
            el.SetAttribute("kpp", value.Kpp);
            targetElement.AppendChild(el);
        }

        /// <summary>
        /// Each entry becomes a child element named by its key, so keys must be valid XML names or
        /// element creation fails. A null value becomes an empty element, which
        /// DeserializeAdditionalProperties reads back as null.
        /// </summary>
        protected static void SerializeAdditionalProperties(XmlElement targetElement, string fieldName, object fieldValue)
        {
            var el = targetElement.OwnerDocument.CreateElement(fieldName);
            var additionalProperties = fieldValue as IEnumerable<PropEntry>;
            if(additionalProperties == null)
                throw new ApplicationException("Несоответсвие типа сериализуемого объекта типу сериализатора.");
            foreach(var pair in additionalProperties)
                StringSerialize(el, pair.Key, pair.Value);
            targetElement.AppendChild(el);
        }

        private static string FormatDateTime(DateTime dateTime)
        {
            // Only the date is kept and the time of day is dropped. The custom pattern gives
            // two-digit day, two-digit month and four-digit year joined by dots.
            return dateTime.ToString("d", dateTimeFormat);
        }

        /// <summary>
        /// Shared by every parse helper here, so number and date text is read the same way
        /// regardless of the thread culture.
        /// </summary>
        protected static readonly CultureInfo russianCulture = CultureInfo.CreateSpecificCulture("ru-RU");
        protected static readonly DateTimeFormatInfo dateTimeFormat = new DateTimeFormatInfo
            {
                DateSeparator = "-",
                ShortDatePattern = "dd.MM.yyyy"
            };

        /// <summary>
        /// Collected once per serializer instance; it includes private fields, so every field of
        /// TDocument needs an entry in GetSerializers.
        /// </summary>
        private readonly FieldInfo[] fields = typeof(TDocument).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    
    }
}
