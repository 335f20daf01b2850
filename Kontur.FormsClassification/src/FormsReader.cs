/*
 * Parses the classification XML into Form objects. ReadAll makes one form per variant element: it
 * reads attributes from the variant and from its enclosing format and group elements into shared
 * collections, registers a lazy loader of bound properties, and then links attachments to their
 * parent forms. ReadAllGf makes one form per format element, holding the ids of its child
 * variants. ReadNode does the climbing and attribute collection for both.
 */
using Kontur.FormsClassification.Core.FormatsProperties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Core.Tools;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Setup;
using Vostok.Logging.Abstractions;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Resolver.FileReaders;

namespace Kontur.FormsClassification
{
    /// <summary>
    ///     Инкапсулирует чтение информации о формах из XML-представления классов форм
    /// </summary>
    public static class FormsReader
    {
        public static Dictionary<int, Form> ReadAll(Stream stream, IFormatPropertiesInternal formatProperties)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(stream.SeekToOrigin());

            var formsTable = new Dictionary<int, Form>();

            var variantNodes = xmlDocument.SelectNodes("//variant");
            if (variantNodes == null) throw new Exception("Invalid XML");

            int variant;
            foreach (XmlElement xmlNode in variantNodes)
            {
                var attributes = new Attributes();
                var formatAttributes = new Attributes();
                // The three calls go from the nearest element outwards, and Attributes.Add keeps
                // the first value, so a variant's attribute overrides the same attribute on its
                // format or group.
                if (!ReadNode(xmlNode, out variant, attributes, formatAttributes, "variant")) continue;

                int format;
                if (!ReadNode(xmlNode, out format, attributes, formatAttributes, "format")) continue;

                int group;
                if (!ReadNode(xmlNode, out group, attributes, formatAttributes, "group")) continue;

                var gfv = IdHelperCore.GetId(group, format, variant);
                // Runs only on the first lookup of a key missing from the attributes; a null
                // result becomes an empty dictionary.
                Func<Dictionary<string, string>> getPropertiesFunc =
                    () => formatProperties.GetBindedProperties(gfv, attributes) ?? new Dictionary<string, string>();

                attributes.AddRangeLazy(getPropertiesFunc);

                // A repeated gfv replaces the earlier form.
                formsTable[gfv] = new Form(gfv, attributes, formatAttributes);
            }

            // Runs after all forms exist, since a parent may appear after its attachments.
            SetAttachments(formsTable);
            return formsTable;
        }

        private static void SetAttachments(Dictionary<int, Form> formsTable)
        {
            var groupedAttachments = formsTable.Values
                .Where(form => form.Properties.ContainsKey("attachmentFor"))
                .GroupBy(form => int.Parse(form.Properties["attachmentFor"] ?? throw new Exception("InvalidState")));

            foreach (var attachmentsGroup in groupedAttachments)
                formsTable[attachmentsGroup.Key] = formsTable[attachmentsGroup.Key]
                    .WithAttachments(attachmentsGroup.ToList());
        }

        public static Dictionary<int, Form> ReadAllGf(Stream stream)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(stream.SeekToOrigin());

            var formsTable = new Dictionary<int, Form>();

            var formatNodes = xmlDocument.SelectNodes("//format");
            if (formatNodes == null) throw new Exception("Invalid XML");
            foreach (XmlElement xmlNode in formatNodes)
            {
                var attributes = new Attributes();
                var formatAttributes = new Attributes();
                int format;
                if (!ReadNode(xmlNode, out format, attributes, formatAttributes, "format")) continue;

                int group;
                if (!ReadNode(xmlNode, out group, attributes, formatAttributes, "group")) continue;

                var formatId = IdHelperCore.GetId(group, format);
                var variants = new List<int>();
                var innerNodes = xmlNode.SelectNodes("variant");
                if (innerNodes == null) throw new Exception("Invalid XML");
                foreach (XmlElement innerNode in innerNodes)
                {
                    int variant;
                    if (!int.TryParse(innerNode.GetAttribute("id"), out variant)) continue;

                    // Each variant is stored as formatId plus the variant's own id; variants whose
                    // id is not numeric are skipped.
                    variant += formatId;
                    variants.Add(variant);
                }

                formsTable[formatId] = new Form(formatId, attributes, formatAttributes, variants);
            }

            return formsTable;
        }

        private static bool ReadNode(XmlElement element, out int id, Attributes attributes,
            Attributes formatAttributes, string nodeName)
        {
            id = 0;

            if (element == null) return false;

            // Climbs from the element itself to the nearest ancestor with the wanted local name;
            // the element may already be that node.
            while (element.LocalName != nodeName)
            {
                if (element.ParentNode == null) return false;
                element = (XmlElement) element.ParentNode;
            }

            foreach (XmlAttribute xmlAttribute in element.Attributes)
            {
                // Default-namespace and format-properties attributes keep their bare name; others
                // get the namespace URI as a prefix, so readers in namespace "resolving" becomes
                // "resolving:readers".
                var key = xmlAttribute.NamespaceURI == "format-properties" ||
                          xmlAttribute.NamespaceURI == string.Empty
                    ? xmlAttribute.LocalName
                    : $"{xmlAttribute.NamespaceURI}:{xmlAttribute.LocalName}";

                if (xmlAttribute.NamespaceURI == "format-properties")
                    formatAttributes.Add(key, xmlAttribute.Value);

                attributes.Add(key, xmlAttribute.Value);
            }

            // Attributes are collected before this check, so a node with a missing or non-numeric
            // id still leaves them in the collections even though false is returned.
            if (!int.TryParse(element.GetAttribute("id"), out id)) return false;

            return true;
        }
    }
}
