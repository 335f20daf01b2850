/*
 * Exercises the DOM library's form handling with no reference database. ION requests are loaded
 * from form XML into a data tree, checked, summarized and saved. Other tests cover the built-in
 * date type, the statistics month-period rule, data-tree loading and extraction, the text scanner,
 * the choice of statistics resolver, and reading a PFR document. Each test builds its input from
 * files in Data or from inline XML. The only setting shared between tests is the configuration
 * that the constructor installs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Configuration;
using Xunit;

namespace TelnoVik.GARLENOR.DOM.Tests
{
    public class DomJobsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this configuration is installed again
        /// before every one.
        /// </summary>
        public DomJobsTests()
        {
            // No reference database: the types check formats only.
            DomCustomConfiguration.Initialize(new Dictionary<string, Func<string>>
                {
                    {"Database.System.ConnectionString", () => ""},
                    {"Database.Regusers.ConnectionString", () => ""},
                });
        }

        [Fact]
        public void IonRequestIsLoadedCheckedAndSaved()
        {
            var formData = new XmlDocument();
            formData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ion-form.xml"));

            // IONLoader turns the form's req elements into the data tree that the rest of the test
            // walks.
            var dataTree = new IONLoader(formData.DocumentElement, new Dictionary<string, string>()).GetDataTree(new Settings());
            var root = dataTree.RootNode;
            Assert.Equal("2", root.GetSingleNode("ИнфЧаст/ТребУслуг/УслВыбПолУсл").Value);
            // Single shows that the loader produced exactly one node under ТребУслуг, the one read
            // above.
            Assert.Single(root.GetNodeList("ИнфЧаст/ТребУслуг/*"));
            Assert.Null(root.GetSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ФЛ"));
            Assert.Equal(2, root.GetNodeList("ИнфЧаст/СвНал").Count);

            // The log is started just before Check and stopped right after it, so it holds only
            // what Check reports.
            var errorLog = dataTree.StartErrorLog();
            new Checker().Check(root, Category.Common, true);
            dataTree.StopErrorLog(errorLog);
            // Only the ten-digit ОКАТО of the second tax is wrong.
            Assert.Equal(new[] {"Значение кода ОКАТО 4528655500 не соответствует формату (11 цифр)"}, errorLog.Select(e => e.Description).ToArray());

            var properties = new IONPropertiesCollector().GetProperties(root);
            Assert.Equal("7701234567", properties.INN);
            Assert.Equal("ИОН запрос за 2006 год", properties.AccountDescription);

            var saved = new MemoryStream();
            new IONSaver().Save(root, saved);
            // The properties are read back from the saved bytes. The file name passed in
            // ("request.xml") is therefore not the OriginalFileName expected below.
            var request = new IONRequestProperties(saved.ToArray(), "request.xml");
            // The expected name contains the INN 7701234567 and the KPP 770101001 together,
            // followed by 31012007 and 12345.
            Assert.Equal("NP_NO_7701_7701234567770101001_31012007_12345.xml", request.OriginalFileName);
            Assert.Equal(RequestType.СправкаОСостоянииРасчетов, request.RequestType);
        }

        [Fact]
        public void IonRequestOfAnIndividualCarriesHisInn()
        {
            var formData = new XmlDocument();
            formData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ion-form.xml"));
            // Renaming ИННЮЛ to ИННФЛ with a 12-digit value and removing КПП turns the same form
            // into an individual's request.
            var inn = (XmlElement)formData.SelectSingleNode("//req[@name='ИННЮЛ']");
            inn.SetAttribute("name", "ИННФЛ");
            inn.SetAttribute("value", "770123456789");
            formData.DocumentElement.RemoveChild(formData.SelectSingleNode("//req[@name='КПП']"));

            var root = new IONLoader(formData.DocumentElement, new Dictionary<string, string>()).GetDataTree(new Settings()).RootNode;
            Assert.Equal("770123456789", new IONPropertiesCollector().GetProperties(root).INN);
        }

        [Fact]
        public void SchemaTypesStartWithTheBuiltInOnes()
        {
            var schema = new XmlDocument();
            schema.LoadXml("<schema><types_base/></schema>");
            var typesBase = new TypesBase(new Storage.Schema.Schema(schema.DocumentElement, "form").RootNode.GetSingleNode("types_base"));

            // 28.02.2006 is a real date, but 31.02.2006 fails because February has no 31st day.
            Assert.True(typesBase.GetType("date").Check("28.02.2006").Succeeded);
            Assert.False(typesBase.GetType("date").Check("31.02.2006").Succeeded);
        }

        [Fact]
        public void DatesAreWrittenAndCheckedAsDayMonthYear()
        {
            var schema = new XmlDocument();
            schema.LoadXml("<schema><types_base/></schema>");
            var date = new TypesBase(new Storage.Schema.Schema(schema.DocumentElement, "form").RootNode.GetSingleNode("types_base")).GetType("date");
            var culture = Thread.CurrentThread.CurrentCulture;
            // With en-US the month would come first, so getting "05.03.2006" shows that the type
            // writes day.month.year whatever the culture. The culture is restored in finally so
            // the thread keeps its own.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.Equal("05.03.2006", date.Object2String(new DateTime(2006, 3, 5)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // Normalize trims, so the check does too.
            Assert.True(date.Check(" 05.03.2006 ").Succeeded);
        }

        [Fact]
        public void StatisticMonthPeriodEndsOnTheLastDayOfItsMonth()
        {
            // 2024 is a leap year, so its February ends on the 29th. In 2023 there is no 29.02, so
            // that period is rejected.
            Assert.True(StatisticCalculator.IsMonthPeriod("01.02.2024", "29.02.2024"));
            Assert.False(StatisticCalculator.IsMonthPeriod("01.02.2023", "29.02.2023"));
        }

        /// <summary>
        /// The subclass exists only so the test can reach CheckMonthPeriodForStatistic of
        /// Calculator through a static call.
        /// </summary>
        private class StatisticCalculator : Calculator
        {
            public static bool IsMonthPeriod(string startDate, string endDate)
            {
                return CheckMonthPeriodForStatistic(startDate, endDate);
            }
        }

        [Fact]
        public void DataTreeIsLoadedAndExtractedInOrder()
        {
            var schema = new XmlDocument();
            // multiple='true' is what lets Строка repeat under Отчет; Шапка appears once.
            schema.LoadXml("<schema><storage><node name='Отчет'><node name='Шапка'/><node name='Строка' multiple='true'/></node></storage></schema>");
            var dataTree = new DataTree(new Storage.Schema.Schema(schema.DocumentElement, "form"));
            // The XML comment inside Шапка is part of the input, and the loaded node must still
            // match its schema node, as the assertion after checks.
            dataTree.LoadXml("<Отчет><Шапка><!-- заполнено вручную --></Шапка><Строка value='1'/><Строка value='2'/><Строка value='3'/></Отчет>");
            Assert.NotNull(dataTree.RootNode.GetSingleNode("Строка").CorrespondingSchemaTreeNode);

            // Extract is given Строка[3], yet the extracted tree still holds all three rows, in
            // document order "1", "2", "3".
            var extracted = dataTree.Extract(true, new XPathInfo("Строка[3]"));
            Assert.Equal(new[] {"1", "2", "3"}, extracted.RootNode.GetNodeList("Строка").Select(n => n.Value).ToArray());
        }

        [Fact]
        public void TextScannerReadsPastBlankLines()
        {
            // The empty line between the two entries must be skipped, so the second NextToken
            // returns КПП directly.
            var scaner = ScanerText.makeScaner("TelnoVik.GARLENOR.DOM.ScanerAllForms", new StringReader("ИНН:7701234567\r\n\r\nКПП:770101001\r\n"));
            Assert.Equal("ИНН", scaner.NextToken().Name);
            var token = scaner.NextToken();
            Assert.Equal("КПП", token.Name);
            Assert.Equal("770101001", token.Value);
        }

        [Fact]
        public void QuarterlyStatisticFormTakesTheResolverOfItsRegion18Schema()
        {
            var factory = new ScanerStatisticsFactory("stat_P1_0610013_2_00", new SchemaStore(new ArrayList()));
            // The form id stat_P1_0610013_2_00 alone yields StatisticsActivityTypeResolver18, even
            // with no schema nodes and a null second argument.
            Assert.IsType<StatisticsActivityTypeResolver18>(factory.CreateTypeResolver(new Storage.Schema.SchemaTreeNode[0], null));
        }

        [Fact]
        public void PfrDocumentIsRead()
        {
            Documents.PFR.PFRDocument document;
            using (var content = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "szv-m.xml")))
                document = new Documents.PFR.PfrDocumentFactory(content).GetPfrDocument();

            Assert.Equal("СЗВ-М", document.FormName);
            Assert.Equal("087-001-012345", document.PFRRegistrationNumber);
            Assert.Equal("ООО Ромашка", document.EmployerName);
            Assert.Equal("Исходная", document.FormType);
            Assert.Equal(new DateTime(2017, 2, 1), document.ReportingPeriod.Begin);
            Assert.Equal(new DateTime(2017, 2, 28), document.ReportingPeriod.End);
            // The expected name joins the registration number, 087001, the form name, 20170305 and
            // a GUID with underscores.
            Assert.Equal("ПФР_087-001-012345_087001_СЗВ-М_20170305_3f2504e0-4f89-11d3-9a0c-0305e82c3301.XML", document.FileName);
        }
    }
}
