/*
 * Exercises the form classification snapshot: resolving a report to a form id and format
 * properties, and reading its title period into calendar dates. It also covers normalizing
 * cumulative and liquidation periods and rejecting unknown content. Two tests build a small
 * snapshot from an inline forms list and an empty formats-properties document. They check a
 * variant that has only an end date, and resolving through a processing instruction's
 * pseudo-attributes.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Built on first use and then shared by every test that reads snapshot.Value; the
        /// custom-form tests build their own snapshot instead.
        /// </summary>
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
                // Resolve reads the stream, so it is rewound before the title resolver reads it
                // again.
                stream.Seek(0, SeekOrigin.Begin);
                var title = classification.TitleResolver.ResolveTitleInstance(form.Id, stream);

                Assert.Equal(101012, form.Id);
                Assert.Equal("1151001", form.FormatProperties["КНД"]);
                Assert.Equal("Налоговая декларация по налогу на добавленную стоимость", classification.Classification.GetFormat(form.Id.GetGF()).Name);
                // The expected title is a quarterly period, quarter 3 of 2024, with no period or
                // form modifier.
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
                // The raw title is normalized for the form before use; for this cumulative form
                // the date range then starts on January 1, as the check below shows.
                var title = classification.TitleResolver.NormalizeTitleInstance(form.Id, classification.TitleResolver.ResolveTitleInstance(form.Id, stream));

                Assert.Equal(115201, form.Id);
                Assert.Equal("1-10-3", title.ToPeriodString());
                Assert.Equal(new DatePeriod(new DateTime(2024, 1, 1), new DateTime(2024, 9, 30)), classification.PeriodCodesHelper.BuildDatePeriod(title));
                Assert.Equal("9 месяцев 2024", classification.DescriptionPeriodHelper.GetPeriodDescription(form.Id, 2024, "33"));
            }
        }

        [Fact]
        public void LiquidationTitleNormalizesToLastTaxPeriodCode()
        {
            var classification = snapshot.Value;
            // A quarter marked with the liquidation modifier is rewritten into a different period
            // string, which the format properties then map to their own period code.
            var title = classification.PeriodCodesHelper.HardNormalizeTitleInstance(
                new TitleInstance(PeriodsEnum.Quarter, PeriodModifiersEnum.LastPeriodForLikvidation, FormModifiersEnum.NullFormModifier, 4, 2024, 0, default));

            Assert.Equal("100000-1-0", title.ToPeriodString());
            Assert.Equal("50", classification.FormatProperties.GetValueForPropertyCode(101012, PropertyEnum.Period, title.ToPeriodString()));
        }

        /// <summary>
        /// A minimal forms list: one group and one format with a single variant whose
        /// format-properties attributes name the root element and an app version of 2.0, and which
        /// has only periodend.
        /// </summary>
        private const string customForms = @"<classification zone=""kernel"" xmlns:fp=""format-properties"">
  <group id=""1"" name=""ФНС"">
    <format id=""20"" name=""Отчет"" periods=""1"" period-modifiers=""0"" form-modifiers=""0"">
      <variant id=""1"" fp:element.Отчет=""#element"" fp:app_version=""2.0"" periodend=""31.12.2024"" />
    </format>
  </group>
</classification>";

        private static IClassificationSnapshot BuildCustom()
        {
            var settings = ClassificationSettingsInMemory.CreateLocal();
            // Empty properties, conversions and bindings sections are all this snapshot gets for
            // formats properties.
            var formatsProperties = @"<fp:formats xmlns:fp=""formats-properties.xsd""><fp:properties/><fp:conversions/><fp:bindings/></fp:formats>";
            // Build is called directly on in-memory resources, without the assembly resource
            // provider and validator used for the shared snapshot.
            return new ClassificationSnapshotBuilder(settings, new SilentLog()).Build(new ResourcesIdentified(new List<NamedStream>
            {
                new NamedStream { Name = "forms.xml", Stream = new MemoryStream(Encoding.UTF8.GetBytes(customForms)) },
                new NamedStream { Name = "formats-properties.xml", Stream = new MemoryStream(Encoding.UTF8.GetBytes(formatsProperties)) },
            }));
        }

        [Fact]
        public void FormWithOnlyEndDateAcceptsEarlierPeriod()
        {
            // The whole of 2024 is checked against a variant that gives only periodend 31.12.2024,
            // and no error is expected.
            var result = BuildCustom().Sppfd.IsValidPeriod(102001, new DatePeriod(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)), false, null);

            Assert.False(result.WasError);
        }

        [Fact]
        public void ProcessingInstructionPseudoAttributesClassifyReport()
        {
            // Version 2.0 appears only in the app processing instruction, so resolving to the
            // custom form shows that its pseudo-attributes are read.
            var content = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><?app name=\"Отчетник\" version=\"2.0\"?><Отчет/>");

            Assert.Equal(102001, BuildCustom().Resolver.Resolve(new MemoryStream(content)).Id);
        }

        [Fact]
        public void UnknownContentIsNotClassified()
        {
            // The document's KND value matches no form in the shared snapshot, so Resolve throws
            // instead of returning a result.
            var content = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><Файл ВерсФорм=\"5.08\"><Документ КНД=\"9999999\"/></Файл>");
            Assert.Throws<ResolveFailedException>(() => snapshot.Value.Resolver.Resolve(new MemoryStream(content)));
        }
    }
}
