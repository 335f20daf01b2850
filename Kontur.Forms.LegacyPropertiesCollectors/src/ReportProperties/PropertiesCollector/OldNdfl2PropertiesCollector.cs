/*
 * Builds the properties of one report by parsing the stream into an Ndfl2Document object model
 * instead of reading XML requisites. The constructor seeds the type, form name and version.
 * GetProperties then splits the document's IdFile with FnsHelper.ParseIdFile and adds
 * identification, payer, period and file fields, several of them fixed constants. Every write goes
 * through AddProperty, which keeps the first non-null value for each name. The collection lives on
 * the instance, so calling GetProperties again returns the same collection with the earlier values
 * kept.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    using System.Collections.Specialized;
    using System.IO;
    using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
    using Kontur.FormsClassification;
    using Kontur.FormsClassification.Core;
    using TelnoVik.GARLENOR.Forms.Ndfl2;

    public class OldNdfl2PropertiesCollector : IHlPropertiesCollector
    {
        protected readonly int gfv;
        protected readonly NameValueCollection properties;
        protected IClassificationSnapshot classificationSnapshot;

        /// <summary>
        /// The values seeded here are written before GetProperties runs, so they win over any later
        /// write under the same names.
        /// </summary>
        public OldNdfl2PropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
        {
            this.gfv = gfv;
            properties = new NameValueCollection();
            this.classificationSnapshot = classificationSnapshot;

            var trash = classificationSnapshot.ClassificationTrash;
            var classification = classificationSnapshot.Classification;
            AddProperty("TypeInf", trash.GetTypeInf(gfv));
            AddProperty("FormName", classification.GetForm(gfv).Name);
            AddProperty("PropertiesVersion", 2.ToString());
        }

        public virtual LegacyPresentationType Type => LegacyPresentationType.InnerFuf;

        public NameValueCollection GetProperties(Stream file)
        {
            var document = new Ndfl2Document(file);

            string prefix, code, mri, correctFileName, senderInn, senderKpp, recipientCode;
            FnsHelper.ParseIdFile(
                this.gfv,
                document.IdFile,
                out prefix,
                out code,
                out mri,
                out correctFileName,
                out senderInn,
                out senderKpp,
                out recipientCode);

            AddProperty("IdFilePrefix", prefix);
            AddProperty("idPolFromIdFile", code);
            AddProperty("IDPol", code);
            AddProperty("MriCode", mri);
            AddProperty("senderInn", senderInn);
            AddProperty("senderKpp", senderKpp);
            AddProperty("INN", document.CorporatePerson?.Inn ?? document.NaturalPerson?.Inn);
            AddProperty("KPP", document.CorporatePerson?.Kpp);
            AddProperty("PayerName", document.CorporatePerson?.FullName ?? document.NaturalPerson?.FullName);
            AddProperty("fioNP", document.NaturalPerson?.FullName);
            AddProperty("AccountingYear", document.ReportingYear.ToString());
            // The period code is fixed at "34" under both keys, whatever the document contains.
            AddProperty("PeriodCode", "34");
            AddProperty("AccountingPeriodCode", "34");
            AddProperty("CorrectFilename", correctFileName);
            // Period bounds are stored as Ticks in decimal form, the form that long.TryParse in
            // NdsPropertiesCollector.AddPaymentOrderProperties expects under these keys.
            AddProperty("AccountingPeriodBegin", document.Form.ReportingPeriodBegin.Ticks.ToString());
            AddProperty("AccountingPeriodEnd", document.Form.ReportingPeriodEnd.Ticks.ToString());
            AddProperty("mriCodeProvidedByForm", "true");
            AddProperty("КодНО", document.IdPol);
            AddProperty("docId", document.DocId);
            AddProperty("ИдФайл", document.IdFile);
            AddProperty("RecordCount", document.RecordCount.ToString());
            AddProperty("fileCreationDate", document.FileCreationDate.ToString("yyyy-MM-dd"));
            AddProperty("CorrectionNumber", 0.ToString());
            return properties;
        }

        /// <summary>
        /// Skips null values and names already present, so the first write wins. The collection
        /// uses NameValueCollection's default case-insensitive comparer, so "CorrectFilename" and
        /// "CorrectFileName" count as one name.
        /// </summary>
        protected void AddProperty(string name, string value)
        {
            if ((properties[name] != null) || (value == null))
                return;
            properties.Add(name, value);
        }
    }
}
