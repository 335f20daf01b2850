using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics;
using Xunit;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Tests
{
    public class XmlPropertiesCollectorTests
    {
        private const string report =
            "<Файл ИдФайл='NO_1'><Документ КНД='1151001'><СвНП ИНН='7700000000'/>" +
            "<Сумма Знач='10'/><Сумма Знач='15.5'/></Документ></Файл>";

        [Fact]
        public void GetProperties_ReadsRulesOverReport()
        {
            var rules = XDocument.Parse(
                @"<rules>
                    <variable name='inn' match='/@/Документ/СвНП' select='@ИНН'/>
                    <variable name='knd' match='/@/Документ' select='@КНД'/>
                    <property name='INN' match='/'><var name='inn'/></property>
                    <property name='KND' match='/'><var name='knd'/></property>
                  </rules>");

            var collector = XmlPropertiesCollector.Create(rules);
            var properties = collector.GetProperties(XmlReader.Create(new StringReader(report)))
                                      .ToDictionary(p => p.Key, p => p.Value);

            Assert.Equal("7700000000", properties["INN"]);
            Assert.Equal("1151001", properties["KND"]);
        }
    }
}
