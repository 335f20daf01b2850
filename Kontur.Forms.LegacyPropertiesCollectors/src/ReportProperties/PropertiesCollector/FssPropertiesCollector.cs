/*
 * Collects properties from FSS reports whose XML uses Latin tag names. It adds correction and
 * period data, then normalises INN and OGRN, which may carry two leading zeros. IDPol is built
 * from the first four KPS_NUM digits, and a fixed-format file name is produced through FssHelper.
 * Upoln and DOP_NUM are added or not according to the schema version stored on the classification
 * form.
 */
using JetBrains.Annotations;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    [UsedImplicitly]
    public class FssPropertiesCollector : XmlPropertiesCollector
    {
        public FssPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
        {
            helper = new FssHelper(classificationSnapshot);
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            var nomCorr = reader.Read("NumCorr");
            // A missing NumCorr is treated as "0"; year and quarter are passed as read.
            AddReportProperties(nomCorr ?? "0", reader.Read("YEAR_NUM"), reader.Read("QUART_NUM"));
            var innFromContent = reader.Read("INN");
            var ogrnFromContent = reader.Read("OGRN");
            var kpp = reader.Read("KPP");
            AddProperty("INN", GetRealInn(innFromContent, kpp));
            AddProperty("KPP", kpp);
            AddProperty("OGRN", GetRealOgrn(ogrnFromContent, kpp));
            var organizationName = reader.Read("NAME");
            AddProperty("NAME", organizationName);
            AddProperty("PayerName", organizationName);
            AddProperty("CorrectFileName", FssHelper.BuildCorrectFileName(reader.Read("REG_NUM"), reader.Read("YEAR_NUM"), reader.Read("QUART_NUM")));
            AddProperty("REG_NUM", reader.Read("REG_NUM"));

            var kpsNum = reader.Read("KPS_NUM");
            // An empty KPS_NUM, or one shorter than four characters, leaves IDPol as "РО ФСС "
            // with a trailing space.
            var kpsNumFirst4Digits = string.IsNullOrEmpty(kpsNum) ? string.Empty : (kpsNum.Length < 4 ? string.Empty : kpsNum.Substring(0, 4));
            AddProperty("IDPol", "РО ФСС " + kpsNumFirst4Digits);

            Form form;
            // If the form is not found or has no F4FORM_version, neither Upoln nor DOP_NUM is
            // added.
            if (classificationSnapshot.Classification.TryGetForm(gfv, out form))
            {
                var xmlSchemaVersion = form.Properties["F4FORM_version"];
                if (!string.IsNullOrEmpty(xmlSchemaVersion))
                {
                    var v066 = F4Version.Parse("0.6");
                    var xsdVersion = F4Version.Parse(xmlSchemaVersion);

                    // A version equal to 0.6 adds both properties, a newer version adds only
                    // Upoln, and an older one adds only DOP_NUM.
                    var cmpResult = F4Version.Compare(xsdVersion, v066);
                    if (cmpResult >= 0) AddProperty("Upoln", reader.Read("Upoln"));
                    if (cmpResult <= 0) AddProperty("DOP_NUM", reader.Read("DOP_NUM"));
                }
            }
            AddProperty("KPS_NUM", kpsNum);
        }

        /// <summary>
        /// A 12-character INN starting with "00" loses those two characters only when a KPP is
        /// present, so "001234567890" with a KPP becomes "1234567890". Every other value is
        /// returned unchanged.
        /// </summary>
        private string GetRealInn(string sourceInn, string kpp)
        {
            if (sourceInn == null) return null;
            switch (sourceInn.Length)
            {
            case 10:
                return sourceInn;
            case 12:
                if (!sourceInn.StartsWith("00")) return sourceInn;
                if (!string.IsNullOrEmpty(kpp)) return sourceInn.Substring(2);
                break;
            }
            return sourceInn;
        }

        /// <summary>
        /// Same rule for OGRN with lengths 15 and 13: a 15-character "00…" value with a KPP is cut
        /// to its last 13 characters.
        /// </summary>
        private string GetRealOgrn(string sourceOgrn, string kpp)
        {
            if (sourceOgrn == null) return null;
            switch (sourceOgrn.Length)
            {
            case 13:
                return sourceOgrn;
            case 15:
                if (!sourceOgrn.StartsWith("00")) return sourceOgrn;
                if (!string.IsNullOrEmpty(kpp)) return sourceOgrn.Substring(2);
                break;
            }
            return sourceOgrn;
        }
    }
}
