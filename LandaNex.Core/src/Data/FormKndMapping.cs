/*
 * Loads a mapping from form names to KND codes out of an embedded XML resource and answers which
 * form owns a given code. A lazily created shared instance uses the default resource name. Callers
 * get copies of the mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class FormKndMapping
    {
        /// <summary>
        /// Scans forms in dictionary order and returns the first whose code list contains knd.
        /// Null, empty or unknown codes give an empty string, never null.
        /// </summary>
        [NotNull]
        public string FindFormName([CanBeNullAttribute] string knd)
        {
            if (string.IsNullOrEmpty(knd))
                return string.Empty;
            foreach (var formInfo in innerForms)
            {
                if (Array.IndexOf(formInfo.Value.ToArray(), knd) != -1)
                    return formInfo.Key;
            }
            return string.Empty;
        }

        [NotNull]
        public static FormKndMapping Instance
        {
            // Created on first access from FormKndMapping.xml and reused afterwards.
            get { return instance ?? (instance = new FormKndMapping(defaultFilename)); }
        }

        public FormKndMapping([NotNull] string mappingFilename)
        {
            innerForms = LoadMappignFromResources(mappingFilename);
        }

        /// <summary>
        /// Copies each list to a new array, so callers cannot change the internal mapping.
        /// </summary>
        public Dictionary<string, string[]> Forms =>
            innerForms.ToDictionary(
                form => form.Key,
                form => form.Value.ToArray());

        private static Dictionary<string, List<string>> LoadMappignFromResources(string mappingFilename)
        {
            try
            {
                // Any read or parse failure is rethrown as one exception, with the original kept
                // as the inner exception.
                return LoadMappingsFrom(new ResourcesNamespace(typeof(FormKndMapping)).ReadResource(mappingFilename).Data);
            }
            catch (Exception loadingResourcesEx)
            {
                throw new Exception("Не удалось загрузить соответствие КНД и имён форм из ресурсов", loadingResourcesEx);
            }
        }

        private static Dictionary<string, List<string>> LoadMappingsFrom(byte[] mappingContent)
        {
            var dic = new Dictionary<string, List<string>>();
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(mappingContent.AsMemoryStream());

            // Expects the root's direct "form" children, each with a "name" attribute and optional
            // "knd" child elements.
            foreach (var formElement in xmlDocument.DocumentElement.SelectNodes("form"))
            {
                var knds = new List<string>();
                foreach (XmlElement kndElement in ((XmlElement)formElement).SelectNodes("knd"))
                {
                    // Code text is trimmed; an empty code aborts loading through CheckNotEmpty.
                    knds.Add(CheckNotEmpty(kndElement.InnerText.Trim()));
                }
                var formName = CheckNotEmpty(((XmlElement)formElement).GetAttribute("name"));
                // A form with no codes maps to itself; for example <form name="X"/> yields X ->
                // [X].
                if (knds.Count == 0)
                    knds.Add(formName);
                // Repeated form names merge their codes into one list.
                if (dic.ContainsKey(formName))
                    dic[formName].AddRange(knds);
                else
                    dic.Add(formName, knds);
            }
            return dic;
        }

        /// <summary>
        /// Used so a blank name or code aborts loading instead of adding an entry that can never
        /// match.
        /// </summary>
        private static string CheckNotEmpty(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new Exception("Value is null or empty");
            return value;
        }

        public const string defaultFilename = "FormKndMapping.xml";

        private readonly Dictionary<string, List<string>> innerForms;

        private static FormKndMapping instance;
    }
}
