/*
 * Reads sample files from a Data folder next to the test assembly. It checks which document type
 * the format factories produce and which fields they extract, that two readings are equal and that
 * unrecognized input is rejected. It also round-trips a generated identifier file name. All tests
 * share one classification provider, built lazily on first use from in-memory local settings with
 * a silent log. The SFR sample goes through DocumentsFactory in Flash mode; the other files go
 * through LegacyFormatsDocumentsFactory.
 */
using System;
using System.IO;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.ResourceProviders;

using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fns.Tools;
using TelnoVik.Formats.Pfr;
using TelnoVik.Formats.Sfr;

using Vostok.Logging.Abstractions;

using Xunit;

namespace TelnoVik.Formats.Tests
{
    public class FormatsTests
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so the provider is built once even if
        /// several threads ask for it at the same time.
        /// </summary>
        private static readonly Lazy<IClassificationProvider> provider = new Lazy<IClassificationProvider>(() =>
        {
            var settings = ClassificationSettingsInMemory.CreateLocal();
            var log = new SilentLog();
            // One snapshot builder is shared by the resource validator and the provider.
            var builder = new ClassificationSnapshotBuilder(settings, log);
            return new ClassificationProvider(new AssemblyResourceProvider(settings, new ResourceValidator(builder), log), builder);
        });

        private static IDocument Create(string fileName)
        {
            // The file is read whole into a MemoryStream, which is disposed once Create returns.
            using (var stream = new MemoryStream(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", fileName))))
                return new LegacyFormatsDocumentsFactory(provider.Value).Create(stream, null, null);
        }

        [Fact]
        public void FnsReportInFormat5BecomesFnsDocument()
        {
            // IsType checks the exact type and returns the typed document for the field checks.
            var document = Assert.IsType<FnsDocument>(Create("NO_NDS.xml"));

            Assert.Equal(101012, document.Gfv);
            Assert.Equal("1151001", document.Knd);
            // Compared with Assert.Equal against new instances, so TaxPayer and DatePeriod must
            // compare by value; the fourth TaxPayer value is null for this sample.
            Assert.Equal(new TaxPayer("ООО \"Ромашка\"", "7701234567", "770101001", null), document.TaxPayer);
            // The third quarter, from 1 July to 30 September.
            Assert.Equal(new DatePeriod(new DateTime(2024, 7, 1), new DateTime(2024, 9, 30)), document.ReportingPeriod);
            Assert.Equal("первичный", document.PrizVidDoc);
            Assert.Equal("7701", document.IfnsCode);
            Assert.Equal("7702", document.MriCode);
            Assert.Equal("7701234567", document.SenderInn);
            // Fields with no property of their own are read by name from AdditionalProperties.
            Assert.Equal("Иванов Иван Иванович", document.AdditionalProperties.GetValue("FioPodp"));
        }

        [Fact]
        public void SameReportReadTwiceGivesEqualDocumentsWithEqualHashCodes()
        {
            // Two separate reads, so equality must come from the content, and equal documents must
            // also give equal hash codes.
            var first = Create("NO_NDS.xml");
            var second = Create("NO_NDS.xml");

            Assert.Equal(first, second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
        }

        [Fact]
        public void Ndfl2FileBecomesFnsDocument()
        {
            var document = Assert.IsType<FnsDocument>(Create("NO_NDFL2.xml"));

            Assert.Equal(105703, document.Gfv);
            Assert.Equal("1151078", document.Knd);
            Assert.Equal("7701234567", document.TaxPayer.Inn);
            Assert.Equal("770101001", document.TaxPayer.Kpp);
            // The whole calendar year 2014.
            Assert.Equal(new DatePeriod(new DateTime(2014, 1, 1), new DateTime(2014, 12, 31)), document.ReportingPeriod);
            Assert.Equal("1", document.AdditionalProperties.GetValue("RecordCount"));
        }

        [Fact]
        public void Ndfl2FileOfAnOlderLayoutBecomesFnsDocument()
        {
            // An older layout of the same form: the same Knd with a different Gfv.
            var document = Assert.IsType<FnsDocument>(Create("NDFL2-2006.xml"));

            Assert.Equal(105702, document.Gfv);
            Assert.Equal("1151078", document.Knd);
            Assert.Equal("7701234560", document.TaxPayer.Inn);
        }

        [Fact]
        public void PfrFileBecomesPfrDocument()
        {
            var document = Assert.IsType<PfrDocument>(Create("SZV-M.xml"));

            Assert.Equal(1100101, document.Gfv);
            Assert.Equal("7701234567", document.Inn);
            Assert.Equal("770101001", document.Kpp);
            Assert.Equal("087-001-123456", document.RegNumber);
            // February 2020 ends on the 29th because 2020 is a leap year.
            Assert.Equal(new DatePeriod(new DateTime(2020, 2, 1), new DateTime(2020, 2, 29)), document.ReportingPeriod);
            Assert.StartsWith("ПФР_", document.FileName);
        }

        [Fact]
        public void SfrFileBecomesSfrDocumentThroughCollectingRules()
        {
            IDocument created;
            using (var stream = new MemoryStream(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EFS-1.xml"))))
                created = new DocumentsFactory(provider.Value).Create(stream, mode: DocumentsFactoryMode.Flash);
            var document = Assert.IsType<SfrDocument>(created);

            Assert.Equal(3000101, document.Gfv);
            Assert.Equal("7701234567", document.AdditionalProperties.GetValue("Inn"));
            Assert.Equal("770101001", document.AdditionalProperties.GetValue("Kpp"));
            Assert.Equal("087-001-123456", document.AdditionalProperties.GetValue("RegNum"));
            // Period bounds come back as dd.MM.yyyy strings in AdditionalProperties, not as a
            // DatePeriod.
            Assert.Equal("01.01.2023", document.AdditionalProperties.GetValue("AccountingPeriodBegin"));
            Assert.Equal("31.12.2023", document.AdditionalProperties.GetValue("AccountingPeriodEnd"));
        }

        [Fact]
        public void UnknownFileIsFormatError()
        {
            // A few bytes that no registered format matches must raise DocumentFormatException
            // instead of returning a document.
            using (var stream = new MemoryStream(new byte[] {0x3c, 0x61, 0x2f, 0x3e}))
                Assert.Throws<DocumentFormatException>(() => new LegacyFormatsDocumentsFactory(provider.Value).Create(stream, null, null));
        }

        [Fact]
        public void GeneratedIdFileNameParsesBack()
        {
            // Gfv 101012, the same value as the NO_NDS.xml sample, is the only input that can give
            // the NO_NDS prefix. Only Idpol supplies 7701, yet the name holds it twice, followed
            // by INN and KPP joined without a separator.
            var idFile = new IdFileGenerator(provider.Value).GenerateIdFile(new IdFileData
                {
                    Gfv = 101012,
                    Idpol = "7701",
                    SenderInn = "7701234567",
                    SenderKpp = "770101001",
                    ReportDate = "20241021",
                    Guid = "3F2504E0-4F89-11D3-9A0C-0305E82C3301"
                });
            var name = idFile.ToString();
            var parsed = IdFile.Parse(name);

            Assert.Equal("NO_NDS_7701_7701_7701234567770101001_20241021_3F2504E0-4F89-11D3-9A0C-0305E82C3301", name);
            Assert.Equal("NO_NDS", parsed.Prefix);
            Assert.Equal("7701", parsed.IfnsCode);
            Assert.Equal("7701234567", parsed.SenderInn);
            Assert.Equal("770101001", parsed.SenderKpp);
            Assert.Equal("20241021", parsed.Date);
            // Compared with idFile.Guid rather than the input string, so it holds whatever form
            // the generator stored the GUID in.
            Assert.Equal(idFile.Guid, parsed.Guid);
        }
    }
}
