/*
 * Parses format templates into a FormatOperation made of literal text pieces and placeholder
 * items, either from a 'format' XML element or from a bare template string. The element path also
 * takes the nearest ancestor's 'match' selector, while the string path uses an empty selector;
 * both share the static regex tokenizer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers
{
    internal class FormatOperationParser : BaseOperationParser
    {
        public FormatOperationParser(IOperationParserFactory operationFactory, IAntlrProcessor antlrProcessor)
            : base(marker, operationFactory, antlrProcessor)
        {
        }

        public override IOperation Create(XElement element) => CreateFromElement(element);

        public static FormatOperation CreateFromElement(XElement element)
        {
            if (element.HasElements)
                throw new InvalidOperationException("У элемента 'format' не должно быть детей");
            var template = element.Attribute("template")?.Value;
            if (template == null)
                throw new InvalidOperationException("У элемента 'format' должен быть атрибут 'template'");
            // Ancestors are searched from the parent outward, so the closest 'match' attribute
            // wins.
            var selector = element.Ancestors()
                .FirstOrDefault(x => x.Attribute("match")?.Value != null)
                ?.Attribute("match")?.Value;
            return new FormatOperation(CreateFormatItems(template), selector ?? "");
        }

        /// <summary>
        /// \G makes each match start exactly where the previous one ended; a match is leading text
        /// up to '{', a name without ':' or '}', an optional ':format', then '}' and trailing text
        /// up to the next '{'.
        /// </summary>
        static readonly Regex regex = new Regex(@"\G(?<Start>.*?\{)((?<PlaceHolderAndFormat>[^\}:]+))(:(?<Format>[^\}]+))?(?<End>\}[^\{]*)", RegexOptions.Compiled);
        static readonly string marker = "format";

        private static List<IFormatItem> CreateFormatItems(string templateString)
        {
            var matches = regex.Matches(templateString);
            var list = new List<IFormatItem>();
            // Example: "Sum: {total:N2} rub" gives one match, producing the constant "Sum: ", the
            // placeholder total with format N2, and the constant " rub"; the Substring calls strip
            // the braces.
            foreach (Match match in matches)
            {
                var start = match.Groups["Start"].Value;
                var phAndFormat = match.Groups["PlaceHolderAndFormat"].Value;
                var format = match.Groups["Format"];
                var end = match.Groups["End"];

                var str = start.Substring(0, start.Length - 1);
                if (str != string.Empty)
                    list.Add(new StringConstant(str));

                // An empty format group becomes null rather than an empty string.
                list.Add(new PlaceHolderAndFormat(phAndFormat, format.Value != "" ? format.Value : null));

                var str2 = end.Value.Substring(1);
                if (str2 != string.Empty)
                    list.Add(new StringConstant(str2));
            }
            // A template without placeholders produces no matches and becomes one constant holding
            // the whole text, including the empty template.
            if (!list.Any())
                list.Add(new StringConstant(templateString));

            return list;
        }

        public static FormatOperation CreateFromTemplate(string templateString) => new FormatOperation(CreateFormatItems(templateString), "");

        public static bool Match(XElement element) => element.Name.LocalName == marker;
    }
}
