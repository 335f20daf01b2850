/*
 * Checks XmlPropertiesCollector from end to end. Rule documents in XML become a collector through
 * Create, and GetProperties reads the report through an XmlReader and yields key-value pairs that
 * each test turns into a dictionary. A rule document declares variables, which pick a value from
 * the elements a match path reaches, and properties, which use those values as they are, summed,
 * or through a regular expression. All three tests read the same small report.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics;
using Kontur.Forms.PropertiesCollector.Mechanics.Union;
using Xunit;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Tests
{
    public class XmlPropertiesCollectorTests
    {
        /// <summary>
        /// The report has two Сумма elements, 10 and 15.5, and one Примечание with text, so both
        /// summing and text selection have input. Its ИНН starts with 77, which the regex test
        /// relies on.
        /// </summary>
        private const string report =
            "<Файл ИдФайл='NO_1'><Документ КНД='1151001'><СвНП ИНН='7700000000'/>" +
            "<Сумма Знач='10'/><Сумма Знач='15.5'/><Примечание>нет</Примечание></Документ></Файл>";

        [Fact]
        public void GetProperties_ReadsRulesOverReport()
        {
            var rules = XDocument.Parse(
                @"<rules>
                    <variable name='inn' match='/@/Документ/СвНП' select='@ИНН'/>
                    <variable name='knd' match='/@/Документ' select='@КНД'/>
                    <property name='INN' match='/'><var name='inn'/></property>
                    <variable name='sum' match='/@/Документ/Сумма/*' select='@Знач'/>
                    <variable name='note' match='/@/Документ/Примечание' select='InnerText'/>
                    <property name='KND' match='/'><var name='knd'/></property>
                    <property name='Note' match='/'><var name='note'/></property>
                    <variable name='big' match='/@/Документ/Сумма[@Знач &gt; 12]/*' select='@Знач'/>
                    <property name='Total' match='/'><var name='sum' aggrFunc='sum'/></property>
                    <property name='Big' match='/'><var name='big' aggrFunc='sum'/></property>
                  </rules>");

            var collector = XmlPropertiesCollector.Create(rules);
            var properties = collector.GetProperties(XmlReader.Create(new StringReader(report)))
                                      .ToDictionary(p => p.Key, p => p.Value);

            Assert.Equal("7700000000", properties["INN"]);
            Assert.Equal("1151001", properties["KND"]);
            // Total sums both Сумма values: 10 + 15.5 = 25.5, written with a dot.
            Assert.Equal("25.5", properties["Total"]);
            // The predicate Знач > 12 drops the element holding 10, so the sum covers 15.5 alone.
            Assert.Equal("15.5", properties["Big"]);
            Assert.Equal("нет", properties["Note"]);
        }

        [Fact]
        public void GetProperties_MatchesRegexOverPresentInputOnly()
        {
            var rules = XDocument.Parse(
                @"<rules>
                    <variable name='inn' match='/@/Документ/СвНП' select='@ИНН'/>
                    <variable name='none' match='/@/Документ/НетТакого' select='@ИНН'/>
                    <property name='Moscow' match='/'><match source='#success'><regex pattern='^77'/><var name='inn'/></match></property>
                    <property name='Region' match='/'><match source='r'><regex pattern='^(?&lt;r&gt;\d\d)'/><var name='inn'/></match></property>
                    <property name='Absent' match='/'><match source='#success'><regex pattern='^77'/><var name='none'/></match></property>
                  </rules>");

            var properties = XmlPropertiesCollector.Create(rules).GetProperties(XmlReader.Create(new StringReader(report)))
                                                   .ToDictionary(p => p.Key, p => p.Value);

            // With source '#success' the property is "True" when the pattern matches the
            // variable's value, and "7700000000" starts with 77.
            Assert.Equal("True", properties["Moscow"]);
            // Here the source names the group r, so the value is what that group captured: the
            // first two digits, "77".
            Assert.Equal("77", properties["Region"]);
            // Variable none reaches no element. The property is still present and is "False", not
            // left out, since indexing a missing key would throw.
            Assert.Equal("False", properties["Absent"]);
        }

        [Fact]
        public void Create_UnitsTwoRuleDocuments()
        {
            var first = XDocument.Parse(
                @"<math><variables><variable name='inn' match='/@/Документ/СвНП' select='@ИНН'/></variables>
                        <properties><property name='INN' match='/'><var name='inn'/></property></properties></math>");
            var second = XDocument.Parse(
                @"<math><properties><property name='KND' match='/'><var name='knd'/></property></properties>
                        <variables><variable name='knd' match='/@/Документ' select='@КНД'/></variables></math>");

            // Each rule document is paired with a name, and the two are joined into one collector.
            var collector = XmlPropertiesCollector.Create(new[] { new NamedDocument(first, "first"), new NamedDocument(second, "second") });
            var properties = collector.GetProperties(XmlReader.Create(new StringReader(report)))
                                      .ToDictionary(p => p.Key, p => p.Value);

            // Each document holds one property, and together they give exactly INN and KND. In the
            // second document the property comes before the variable it uses, and it still
            // resolves.
            Assert.Equal(new[] { "INN", "KND" }, properties.Keys.OrderBy(k => k));
            Assert.Equal("1151001", properties["KND"]);
        }
    }
}
