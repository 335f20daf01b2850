/*
 * Collects the same kind of property set as the XML collectors, but from a plain-text form file
 * decoded with code page 866. The constructor seeds TypeInf and FormName. GetProperties rewinds
 * the stream, wraps it in a TextRequisiteReader and lets the subclass's Collect fill in the rest
 * through AddProperty, where the first non-null value per name wins.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Trash;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    internal abstract class BaseTxtPropertiesCollector : IHlPropertiesCollector
    {
        protected readonly int gfv;
        protected readonly IClassificationSnapshot classificationSnapshot;
        protected readonly NameValueCollection properties;

        protected BaseTxtPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
        {
            this.gfv = gfv;
            this.classificationSnapshot = classificationSnapshot;

            properties = new NameValueCollection();


            var classificationTrash = classificationSnapshot.ClassificationTrash;
            var classification = classificationSnapshot.Classification;
            AddProperty("TypeInf", classificationTrash.GetTypeInf(gfv));

            var formData = classification.GetForm(gfv);
            AddProperty("FormName", formData.Name);
        }

        public LegacyPresentationType Type
        {
            get { return LegacyPresentationType.Fuf; }
        }

        public virtual NameValueCollection GetProperties(Stream file)
        {
            // Rewinds so reading starts at the first byte; the stream must be seekable.
            file.Seek(0, SeekOrigin.Begin);

            // Disposing this StreamReader also disposes the underlying stream, so the caller
            // cannot read the file again afterwards.
            using (var sr = new StreamReader(file, Encoding.GetEncoding(866)))
            {
                var reader = new TextRequisiteReader(sr);
                Collect(reader);
            }

            return properties;
        }

        /// <summary>
        /// Skips null values and names already present, so Collect cannot replace the constructor's
        /// TypeInf and FormName.
        /// </summary>
        protected void AddProperty(string name, string value)
        {
            if (properties[name] != null) return;
            if (value == null)
                return;
            properties.Add(name, value);
        }

        protected abstract void Collect(TextRequisiteReader reader);
    }
}
