using System;
using System.IO;
using System.Text;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.ResourceProviders;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.FormsClassification.Resolver;
using Kontur.FormsClassification.Tools;
using Vostok.Logging.Abstractions;
using Xunit;

namespace Kontur.FormsClassification.Tests
{
    public class ClassificationTests
    {
        private static readonly Lazy<IClassificationSnapshot> snapshot = new Lazy<IClassificationSnapshot>(() =>
        {
            var settings = ClassificationSettingsInMemory.CreateLocal();
            var log = new SilentLog();
            var builder = new ClassificationSnapshotBuilder(settings, log);
            var provider = new ClassificationProvider(new AssemblyResourceProvider(settings, new ResourceValidator(builder), log), builder);
            return provider.Snapshot;
        });

        private static Stream Open(string name) => File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));

        [Fact]
        public void ReportFileIsClassifiedWithFormFormatAndPeriod()
        {
            var classification = snapshot.Value;
            using (var stream = Open("NO_NDS.xml"))
            {
                var form = classification.Resolver.Resolve(stream);
                stream.Seek(0, SeekOrigin.Begin);
                var title = classification.TitleResolver.ResolveTitleInstance(form.Id, stream);

                Assert.Equal(101012, form.Id);
                Assert.Equal("1151001", form.FormatProperties["КНД"]);
                Assert.Equal("Налоговая декларация по налогу на добавленную стоимость", classification.Classification.GetFormat(form.Id.GetGF()).Name);
                Assert.Equal(new TitleInstance(PeriodsEnum.Quarter, PeriodModifiersEnum.NullPeriodModifier, FormModifiersEnum.NullFormModifier, 3, 2024, 0, default), title);
                Assert.Equal(new DatePeriod(new DateTime(2024, 7, 1), new DateTime(2024, 9, 30)), classification.PeriodCodesHelper.BuildDatePeriod(title));
            }
        }

        [Fact]
        public void CumulativeFormPeriodRunsFromStartOfYear()
        {
            var classification = snapshot.Value;
            using (var stream = Open("NO_PRIB.xml"))
            {
                var form = classification.Resolver.Resolve(stream);
                stream.Seek(0, SeekOrigin.Begin);
                var title = classification.TitleResolver.NormalizeTitleInstance(form.Id, classification.TitleResolver.ResolveTitleInstance(form.Id, stream));

                Assert.Equal(115201, form.Id);
                Assert.Equal("1-10-3", title.ToPeriodString());
                Assert.Equal(new DatePeriod(new DateTime(2024, 1, 1), new DateTime(2024, 9, 30)), classification.PeriodCodesHelper.BuildDatePeriod(title));
                Assert.Equal("9 месяцев 2024", classification.DescriptionPeriodHelper.GetPeriodDescription(form.Id, 2024, "33"));
            }
        }

        [Fact]
        public void UnknownContentIsNotClassified()
        {
            var content = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><Файл ВерсФорм=\"5.08\"><Документ КНД=\"9999999\"/></Файл>");
            Assert.Throws<ResolveFailedException>(() => snapshot.Value.Resolver.Resolve(new MemoryStream(content)));
        }
    }
}
