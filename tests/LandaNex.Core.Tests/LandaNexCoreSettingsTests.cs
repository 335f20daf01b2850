/*
 * Checks that LandaNexCoreSettings compares and hashes by value: one flag or a replaced news
 * letter section is enough to make two settings unequal and to give them different hashes.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using Xunit;

namespace LandaNex.Core.Tests
{
    public class LandaNexCoreSettingsTests
    {
        /// <summary>Settings that share every section but differ in one flag or in the news letter section are neither equal nor hashed alike.</summary>
        [Fact]
        public void SettingsDifferingInOneValueAreNotEqual()
        {
            var settings = new LandaNexCoreSettings();
            foreach(var change in new Action<LandaNexCoreSettings>[] {s => s.SendOnlyFromRegisteredOrgs = true, s => s.LandaNexAllowToDeleteLocalDC = true, s => s.NewsLetter = new NewsLetterSettings()})
            {
                var changed = new LandaNexCoreSettings();
                foreach(var section in typeof(LandaNexCoreSettings).GetProperties().Where(p => p.PropertyType.IsClass && p.PropertyType != typeof(string)))
                    section.SetValue(changed, section.GetValue(settings));
                // Every class-typed, non-string property is copied, so both objects share the same
                // section instances. This first assertion shows the later difference comes only
                // from the change.
                Assert.Equal(settings, changed);
                change(changed);
                Assert.NotEqual(settings, changed);
                Assert.NotEqual(settings.GetHashCode(), changed.GetHashCode());
            }
        }
    }
}
