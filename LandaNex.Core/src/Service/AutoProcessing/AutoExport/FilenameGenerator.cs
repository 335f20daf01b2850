/*
 * Builds an export filename from a file template by replacing each {name} or {name:format}
 * placeholder with the matching property value of the document. Each placeholder is resolved
 * through an optional alias, read from the property source and formatted according to its type.
 * The value then passes through the exporter's sanitizer when one is given and is substituted into
 * the template. A blank template or a property that yields null throws FilenameGeneratorException.
 */
using System;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport
{
    public class FilenameGenerator : IFilenameGenerator
    {
        public string GetFilename(IDocument document, IDocumentProperties documentProperties, FileTemplate fileTemplate, ITextSanitizer propertyValueSanitizer)
        {
            if (string.IsNullOrEmpty(fileTemplate.FilenameFormat))
                throw new FilenameGeneratorException("Пустой шаблон для формирования имени файла (filetemplate name=\"" + (fileTemplate.Name ?? "<Не задан>") + "\")");
            string result = fileTemplate.FilenameFormat;
            // Matches are taken from the original template, not from the growing result, so braces
            // inside substituted values are never expanded again.
            for (Match match = findParamRegex.Match(result); match.Success; match = match.NextMatch())
            {
                var paramName = match.Groups[paramGroupname].Value;
                var format = match.Groups[formatGroupname].Value;
                if (string.IsNullOrEmpty(paramName))
                    throw new FilenameGeneratorException("Пустой параметр в шаблоне " + fileTemplate.FilenameFormat);
                // An alias can redirect the placeholder to a different property name and can later
                // rewrite its string value.
                var alias = fileTemplate.FindAlias(paramName);
                if (alias != null)
                    paramName = alias.Property;
                object value = documentProperties.GetValue(document, paramName);
                if (value == null)
                    throw new FilenameGeneratorException("Не удалось получить свойство документа \"" + paramName + "\"");
                string stringValue;
                // DateTime and Guid values use the placeholder's format, or fall back to
                // yyyy-MM-dd and the hyphenated D form. For example, {Created} holding a DateTime
                // gives year, month and day joined by hyphens, while {Created:yyyyMMdd} gives the
                // same digits without them. Alias value conversion applies only to other types.
                if (value is DateTime)
                {
                    var dateTime = (DateTime)value;
                    stringValue = dateTime.ToString(string.IsNullOrEmpty(format) ? dateTimeFormatDefault : format);
                }
                else if (value is Guid)
                {
                    var guid = (Guid)value;
                    stringValue = guid.ToString(string.IsNullOrEmpty(format) ? guidFormatDefault : format);
                }
                else
                {
                    stringValue = value.ToString();
                    if (alias != null)
                        stringValue = alias.ConvertValueIfNeeded(stringValue);
                }
                stringValue = propertyValueSanitizer == null ? stringValue : propertyValueSanitizer.Sanitize(stringValue);
                // Replace substitutes every occurrence of the placeholder text, so a placeholder
                // repeated in the template is filled in full at its first match.
                result = result.Replace(match.Value, stringValue);
            }
            return result;
        }

        private const string paramGroupname = "param";
        private const string formatGroupname = "format";
        private const string dateTimeFormatDefault = "yyyy-MM-dd";
        private const string guidFormatDefault = "D";
        /// <summary>
        /// The name may contain letters, digits, underscores and dots; everything after the colon
        /// up to the closing brace is taken as the format.
        /// </summary>
        private readonly Regex findParamRegex = new Regex("{(?<param>[\\w\\.]+)(:(?<format>.[^}]*))?}", RegexOptions.Compiled);
    }

    public class FilenameGeneratorException : ApplicationException
    {
        public FilenameGeneratorException(string reason)
            : base(reason)
        {
        }
    }
}
