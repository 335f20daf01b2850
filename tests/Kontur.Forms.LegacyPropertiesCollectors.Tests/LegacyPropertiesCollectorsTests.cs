/*
 * Resolves a sample report with a classification snapshot built once from assembly resources, then
 * runs the legacy property collectors on it. The first test checks the extracted form name, tax
 * identifiers, correction number and reporting period. The second edits the XML text so the legal
 * entity appears under another element, and checks that the other collector still finds its
 * identifiers and name.
 */
using System;
using System.IO;
using System.Text;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.ResourceProviders;
using Vostok.Logging.Abstractions;
using Xunit;

namespace Kontur.Forms.LegacyPropertiesCollectors.Tests
{
    public class LegacyPropertiesCollectorsTests
    {
        /// <summary>
        /// Lazy builds the snapshot on first use and shares it between both tests.
        /// </summary>
        private static readonly Lazy<IClassificationSnapshot> snapshot = new Lazy<IClassificationSnapshot>(() =>
        {
            var settings = ClassificationSettingsInMemory.CreateLocal();
            var log = new SilentLog();
            var builder = new ClassificationSnapshotBuilder(settings, log);
            return new ClassificationProvider(new AssemblyResourceProvider(settings, new ResourceValidator(builder), log), builder).Snapshot;
        });

        /// <summary>
        /// Sample files are read from the Data folder next to the test assembly.
        /// </summary>
        private static Stream Open(string name) => File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));

        [Fact]
        public void ReportPropertiesAreCollected()
        {
            using (var stream = Open("NO_NDS.xml"))
            {
                var gfv = snapshot.Value.Resolver.Resolve(stream).Id;
                var properties = new NdsPropertiesCollector(gfv, snapshot.Value).GetProperties(stream);

                Assert.Equal("Налоговая декларация по налогу на добавленную стоимость", properties["FormName"]);
                Assert.Equal("7701234567", properties["INN"]);
                Assert.Equal("770101001", properties["KPP"]);
                Assert.Equal("7701", properties["IDPol"]);
                Assert.Equal("0", properties["CorrectionNumber"]);
                Assert.Equal("2024", properties["AccountingYear"]);
                Assert.Equal("23", properties["AccountingPeriodCode"]);
                Assert.Equal("III квартал 2024", properties["AccountingPeriod"]);
                // Period bounds are reported as DateTime tick counts in string form.
                Assert.Equal(new DateTime(2024, 7, 1).Ticks.ToString(), properties["AccountingPeriodBegin"]);
                Assert.Equal(new DateTime(2024, 9, 30).Ticks.ToString(), properties["AccountingPeriodEnd"]);
            }
        }

        [Fact]
        public void LegalEntityUnderTheTaxpayerGivesItsKppAndName()
        {
            // The same code page is used to read and to re-encode the text, so the only change in
            // the bytes is the element name.
            var encoding = Encoding.GetEncoding(1251);
            string xml;
            // Only the text "<НПЮЛ " with its trailing space is replaced, so the element is
            // renamed where it opens with attributes.
            using (var reader = new StreamReader(Open("NO_NDS.xml"), encoding))
                xml = reader.ReadToEnd().Replace("<НПЮЛ ", "<СведЮЛ ");
            using (var stream = new MemoryStream(encoding.GetBytes(xml)))
            {
                var gfv = snapshot.Value.Resolver.Resolve(stream).Id;
                var properties = new F5PropertiesCollector(gfv, snapshot.Value).GetProperties(stream);

                Assert.Equal("7701234567", properties["INN"]);
                Assert.Equal("770101001", properties["KPP"]);
                Assert.Equal("ООО \"Ромашка\"", properties["PayerName"]);
            }
        }
    }
}
