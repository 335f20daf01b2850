/*
 * Tests SettingsProvider through a small subclass. With no file, Settings gives GetDefault's
 * values after Correct, and nothing is written until Save; a new provider then reads the saved
 * values back.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class SettingsProviderTests
    {
        public class SampleSettings
        {
            public string ServerName { get; set; }
            public int Timeout { get; set; }
        }

        private class SampleSettingsProvider : SettingsProvider<SampleSettings>
        {
            public SampleSettingsProvider(string filePath) : base(filePath, false)
            {
            }

            protected override SampleSettings GetDefault()
            {
                return new SampleSettings {ServerName = "default.example", Timeout = 0};
            }

            /// <summary>
            /// Correct is applied to the settings the provider hands out: the default Timeout of 0
            /// becomes 120000, while a saved 5000 is above zero and kept.
            /// </summary>
            protected override void Correct(SampleSettings settingsNew)
            {
                if(settingsNew.Timeout <= 0)
                    settingsNew.Timeout = 120000;
            }
        }

        [Fact]
        public void SavedSettingsAreReadBackAndMissingFileGivesCorrectedDefaults()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The Configuration subfolder does not exist yet; Save creates it, since the second
            // provider reads the values back.
            var file = Path.Combine(directory, "Configuration", "sample.setting");
            try
            {
                var provider = new SampleSettingsProvider(file);
                Assert.Equal("default.example", provider.Settings.ServerName);
                Assert.Equal(120000, provider.Settings.Timeout);
                // Reading the defaults writes no file.
                Assert.False(File.Exists(file));

                provider.Settings.ServerName = "127.0.0.1";
                provider.Settings.Timeout = 5000;
                provider.Save();

                var readBack = new SampleSettingsProvider(file).Settings;
                Assert.Equal("127.0.0.1", readBack.ServerName);
                Assert.Equal(5000, readBack.Timeout);
            }
            finally
            {
                if(Directory.Exists(directory))
                    Directory.Delete(directory, true);
            }
        }
    }
}
