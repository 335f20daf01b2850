/*
 * Drives the NDFL-2 form code with files from the Data folder: loading, checking, recalculating
 * and saving. xUnit creates a new instance for each test, so the constructor sets the DOM
 * configuration with empty connection strings before every test. Loader.Load returns an error log,
 * a property collection and a data tree. Ndfl2Checker.Check accepts either that load result or a
 * raw stream. Saver2006 writes the tree to a new file and reports a finishing number.
 * Ndfl2MainNodeCalculator fills computed sums in a subtree and returns their paths. Checker_5_01
 * handles files of the 5.01 format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Configuration;
using Xunit;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Tests
{
    public class Ndfl2JobsTests
    {
        public Ndfl2JobsTests()
        {
            // No reference database: the types check formats only.
            DomCustomConfiguration.Initialize(new Dictionary<string, Func<string>>
                {
                    {"Database.System.ConnectionString", () => ""},
                    {"Database.Regusers.ConnectionString", () => ""},
                });
        }

        private static Stream Open(string name)
        {
            // The file is copied into a MemoryStream, so the file on disk is not held open; the
            // 5.01 test relies on the result being a MemoryStream when it calls ToArray.
            return new MemoryStream(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name)));
        }

        private static string[] Errors(ErrorLog log, ErrorLevel level)
        {
            // Keeps only the descriptions at the given level, so the assertions can look for exact
            // message text without matching entries at other levels.
            return log.Where(e => e.Level == level).Select(e => e.Description).ToArray();
        }

        [Fact]
        public void Ndfl2FileIsLoadedCheckedAndSavedAgain()
        {
            var loadResult = new Loader().Load(Open("2006.xml"), true);
            Assert.Empty(loadResult.ErrorLog);
            Assert.Equal("7701234567", loadResult.PropertiesCollection.INN);
            Assert.Equal("2006", loadResult.PropertiesCollection.ReportingYear);

            var checkResult = Ndfl2Checker.Check(loadResult);
            Assert.Empty(checkResult.ErrorLog);

            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                int finishNumber;
                // Starting at 5, the reloaded НомСпр is 5 and finishNumber is 6, so numbering
                // begins at the given value and the out value is the next one.
                var saved = Saver2006.Save(loadResult.DataTree, "7701234567", "770101001", "7701", directory, 5, out finishNumber);
                Assert.Equal(6, finishNumber);
                // The name joins a prefix, the 7701 argument, the INN and KPP run together, and
                // today's date as yyyyMMdd; the test does not fix what follows the last
                // underscore.
                Assert.StartsWith("ДОХОД_2НДФЛ_7701_7701234567770101001_" + DateTime.Today.ToString("yyyyMMdd") + "_", saved.Name);

                using (var savedStream = new MemoryStream(File.ReadAllBytes(saved.FullName)))
                {
                    var reloaded = new Loader().Load(savedStream, true);
                    Assert.Empty(reloaded.ErrorLog);
                    Assert.Equal("5", reloaded.DataTree.RootNode.GetSingleNode("Справка/ОбщСвИЧ/НомСпр").Value);
                    Assert.Equal("20000.00", reloaded.DataTree.RootNode.GetSingleNode("Справка/СвДохСтав/СГДНалПер/СГДСумм").Value);
                    Assert.Equal("Иванов", reloaded.DataTree.RootNode.GetSingleNode("Справка/ПолучДох/ФИО/Фамилия").Value);
                }
            }
            finally
            {
                // Recursive deletion in finally removes the saved file even when an assertion
                // above fails.
                directory.Delete(true);
            }
        }

        [Fact]
        public void Ndfl2CheckerReportsAMistake()
        {
            var checkResult = Ndfl2Checker.Check(Open("2006-bad-month.xml"));

            Assert.Contains("Значение должно быть корректным номером месяца", Errors(checkResult.ErrorLog, ErrorLevel.Error));
        }

        [Fact]
        public void DomFormIsLoadedCalculatedAndChecked()
        {
            // The 2005 file loads cleanly but fails the total-income check until the calculator
            // runs; the second Check on the same loadResult then sees the recalculated values in
            // its tree.
            var loadResult = new Loader().Load(Open("2005.xml"), false);
            Assert.Empty(loadResult.ErrorLog);
            Assert.Contains(Errors(Ndfl2Checker.Check(loadResult).ErrorLog, ErrorLevel.Error), e => e.Contains("Общая сумма дохода"));

            var certificate = loadResult.DataTree.RootNode.GetSingleNode("ИнфЧаст");
            var recalculated = new Ndfl2MainNodeCalculator(certificate).RecalculateDescendants();

            // The three sums are returned in this order with [1] indexes, and the last one then
            // holds 2600.
            Assert.Equal(new[] {"ИнфЧаст[1]/СГДНалПер[1]/СГДСумм[1]", "ИнфЧаст[1]/СГДНалПер[1]/ОблСумм[1]", "ИнфЧаст[1]/СГДНалПер[1]/НИОблСумм[1]"}, recalculated);
            Assert.Equal("2600", certificate.GetSingleNode("СГДНалПер/НИОблСумм").Value);
            Assert.Empty(Ndfl2Checker.Check(loadResult).ErrorLog);
        }

        [Fact]
        public void Ndfl2File501IsCheckedAndAMistakeReported()
        {
            var good = Checker_5_01.Check(Open("5.01.xml"));
            Assert.Empty(good.ErrorLog);
            Assert.Equal("7701234567", good.Properties.INN);
            Assert.Equal("7701", good.Properties.IDPol);

            var bad = Checker_5_01.Check(Open("5.01-bad-total.xml"));
            // Assert.Single requires exactly one log entry, so the bad-total file must produce no
            // other entries at any level.
            var error = Assert.Single(bad.ErrorLog);
            Assert.Equal(ErrorLevel.Error, error.Level);
            Assert.Contains("Общая сумма дохода", error.Description);

            // A root without ИдФайл is reported, not thrown.
            var noId = Encoding.UTF8.GetString(((MemoryStream)Open("5.01.xml")).ToArray()).Replace("ИдФайл=", "Ид=");
            // Replace rewrites every ИдФайл= to Ид=, so the root loses its file id while the XML
            // stays well formed, and Check must log at least one error.
            Assert.Contains(Checker_5_01.Check(new MemoryStream(Encoding.UTF8.GetBytes(noId))).ErrorLog, e => e.Level == ErrorLevel.Error);

            // A value the 5.01 schema forbids.
            var badDate = Checker_5_01.Check(Open("5.01-bad-date.xml"));
            // The schema error is recognised by the element name ДатаРожд appearing in its
            // description.
            Assert.Contains(badDate.ErrorLog, e => e.Level == ErrorLevel.Error && e.Description.Contains("ДатаРожд"));
        }
    }
}
