/*
 * Builds a flat name/value property set describing one XML form file for the form identified by
 * gfv. The constructor seeds form-level entries (TypeInf, FormName and PropertiesVersion) from the
 * classification snapshot. GetProperties then rewinds the stream and reads absolute-path
 * requisites described by an embedded JSON resource. It hands the same reader to the subclass's
 * Collect. Every write goes through AddProperty, which keeps the first non-null value per name, so
 * the seed values and the absolute requisites win over anything Collect adds under the same name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Trash;
using Newtonsoft.Json;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public abstract class BasePropertiesCollector : IHlPropertiesCollector
    {        
        protected readonly int gfv;
        /// <summary>
        /// One collection for the instance's lifetime; GetProperties returns this same object on
        /// every call, so values from an earlier call stay in place.
        /// </summary>
        protected readonly NameValueCollection properties;
        protected readonly IClassificationSnapshot classificationSnapshot;

        protected BasePropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
        {
            this.gfv = gfv;
            properties = new NameValueCollection();
            this.classificationSnapshot = classificationSnapshot;

            var classificationTrash = classificationSnapshot.ClassificationTrash;
            var classification = classificationSnapshot.Classification;
            AddProperty("TypeInf", classificationTrash.GetTypeInf(gfv));

            var formData = classification.GetForm(gfv);
            AddProperty("FormName", formData.Name);
            AddProperty("PropertiesVersion", 2.ToString());
        }

        /// <summary>
        /// Called by GetProperties after the absolute requisites are stored, with the same reader,
        /// so subclasses continue reading from it.
        /// </summary>
        protected abstract void Collect(XmlRequisiteReaderLegacy reader);

        public virtual LegacyPresentationType Type { get { return LegacyPresentationType.InnerFuf; } }

        public virtual NameValueCollection GetProperties(Stream file)
        {
            // Rewinds so the reader sees the whole document even if the caller already read from
            // the stream; the stream must support seeking.
            file.Seek(0, SeekOrigin.Begin);
            var readerSettings = new XmlReaderSettings
            {
                IgnoreWhitespace = true
            };
            using(var xmlReader  = XmlReader.Create(file, readerSettings))
            {
                // GetAbsoluteRequisites returns null when no embedded resource exists for this
                // gfv.
                var xmlRequisiteReader = new XmlRequisiteReaderLegacy(xmlReader, classificationSnapshot.ClassificationTrash, gfv, GetAbsoluteRequisites(gfv));
                var absoluteReqs = xmlRequisiteReader.ReadAbsoluteRequisites();
                foreach (string key in absoluteReqs)
                    AddProperty(key, absoluteReqs[key]);
                Collect(xmlRequisiteReader);
            }
            
            return properties;
        }

        /// <summary>
        /// Ignores null values and any name already present, so the first value stored under a name
        /// wins and later calls for it do nothing.
        /// </summary>
        protected void AddProperty(string name, string value)
        {
            if (properties[name] != null) return;
            if (value == null)
                return;
            properties.Add(name, value);
        }

        private static Dictionary<string, string> GetAbsoluteRequisites(int gfv)
        {
            // For gfv 100501 this looks up "AbsolutePathProperties.100501.json", which the Type
            // overload of GetManifestResourceStream prefixes with the namespace of
            // BasePropertiesCollector.
            var resourceName = String.Format("AbsolutePathProperties.{0}.json", gfv);
            var absolutePathPropertiesStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(BasePropertiesCollector), resourceName);
            if (absolutePathPropertiesStream == null)
                return null;
            try
            {
                using (var sr = new StreamReader(absolutePathPropertiesStream))
                    return JsonConvert.DeserializeObject<Dictionary<string, string>>(sr.ReadToEnd());
            }
            catch (Exception exception)
            {
                // Any read or JSON failure is rethrown as InvalidOperationException naming the
                // resource, with the original exception kept as the inner exception.
                throw new InvalidOperationException(String.Format("Failed to parse {0}", resourceName), exception);
            }
        }
    }
}
