/*
 * Converts between an XML document whose root is timeBlocks and a sequence of TimeBlock objects,
 * in both directions. Reading keeps each timeBlock child element that has a from attribute and at
 * least one child node, parsing the date with the Russian culture. Writing loads one of two fixed
 * templates and deep-imports each block's element under the root. Element names are compared
 * without regard to case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// Extensions: TimeBlock
    /// </summary>
    public static class TimeBlockConverterExtensions
    {
        private const string timeBlocksTemplate = @"<?xml version=""1.0"" encoding=""utf-8""?>
<!-- Документация по оформлению тайм-блоков: https://wiki.docs.example/pages/viewpage.action?pageId=697272341 -->
<timeBlocks>
</timeBlocks>";
        private const string timeBlocksZeroTemplate = @"<?xml version=""1.0"" encoding=""utf-8""?>
<!-- Документация по оформлению тайм-блоков: https://wiki.docs.example/pages/viewpage.action?pageId=697272341 -->
<timeBlocks>
  <timeBlock from=""14.06.2123"">
    <classification zone=""kernel"">
      <group id=""1"">
        <format id=""1"">
          <variant id=""1""/>
        </format>
      </group>
    </classification>
  </timeBlock>
</timeBlocks>";

        /// <summary>
        /// Fixed culture, so the from attribute is parsed the same way on every machine, with the
        /// day written before the month in dotted form.
        /// </summary>
        private static readonly CultureInfo cultureInfo = new CultureInfo("ru-RU");

        /// <summary>
        /// Genarate from xml <see cref="TimeBlock"/>'s
        /// </summary>
        public static IEnumerable<TimeBlock> ToTimeBlocks(this XmlDocument xmlDocument)
        {
            var timeBlocksElement = xmlDocument.DocumentElement;
            if (timeBlocksElement is null)
            {
                yield break;
            }

            if (!timeBlocksElement.HasChildNodes)
            {
                yield break;
            }

            // A root with another name yields nothing rather than failing; the check ignores case,
            // so TimeBlocks also passes.
            if (!timeBlocksElement.HasName("timeBlocks"))
            {
                yield break;
            }

            // Non-element children, such as comment or whitespace nodes, are skipped.
            foreach (var i in timeBlocksElement.ChildNodes.OfType<XmlElement>())
            {
                // A child not named timeBlock, or one with no children, comes back null and is
                // skipped, but a missing from attribute or an unparsable date throws and stops the
                // enumeration at that element.
                var timeBlock = i.ToTimeBlock();
                if (timeBlock != null)
                {
                    yield return timeBlock;
                }
            }
        }

        /// <summary>
        /// Generate from xml <see cref="TimeBlock"/>
        /// </summary>
        public static TimeBlock ToTimeBlock(this XmlElement xmlElement)
        {
            if (!xmlElement.HasName("timeBlock"))
            {
                return null;
            }

            var fromAttribute = xmlElement.Attributes["from"]?.Value;
            if (string.IsNullOrEmpty(fromAttribute))
            {
                throw new InvalidOperationException("attribute from can't be null or empty");
            }

            // The date is parsed before the child check, so an empty block with a bad date still
            // throws.
            var from = DateTime.Parse(fromAttribute, cultureInfo, DateTimeStyles.AssumeLocal);

            if (!xmlElement.HasChildNodes)
            {
                return null;
            }

            // Content keeps the whole timeBlock element, including its from attribute, not just
            // its children.
            return new TimeBlock
            {
                From = from,
                Content = xmlElement
            };
        }

        /// <summary>
        /// Generate from <see cref="TimeBlock"/>'s
        /// </summary>
        public static XmlDocument ToXmlDocument(this IEnumerable<TimeBlock> timeBlocks)
        {
            var xmlDocument = new XmlDocument();

            // Если timeBlocks пустые, там останется тайм-блок из будующего без классификации
            var timeBlocksList = timeBlocks.ToList();
            // The list is built once so the input is not enumerated twice, by this check and by
            // the loop below.
            if (timeBlocksList.Any())
            {
                xmlDocument.LoadXml(timeBlocksTemplate);
            }
            else
            {
                xmlDocument.LoadXml(timeBlocksZeroTemplate);
            }

            var timeBlocksElement = xmlDocument.DocumentElement ?? throw new InvalidOperationException("TimeBlocks template has some error");
            var document = timeBlocksElement.OwnerDocument ?? throw new InvalidOperationException("TimeBlocks template has some error");

            foreach (var timeBlock in timeBlocksList)
            {
                // Content belongs to another document, so it is deep-imported first; appending it
                // directly would throw.
                var tmp = document.ImportNode(timeBlock.Content, deep: true);
                timeBlocksElement.AppendChild(tmp);
            }

            return xmlDocument;
        }
    }
}
