/*
 * Checks how the game chooses its string table. StartOn sets the device UI culture, lets PREF.Init
 * choose CFG.WhereLanguage, then reloads the table. The test compares lookups with and without a
 * saved language.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// The culture must be set before PREF.Init reads it, and ReadTable must come after Init so
        /// the loaded table matches the chosen language.
        /// </summary>
        static string StartOn(string culture)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            PREF.Init();
            Lang.Instance.ReadTable();
            return Lang.Instance.getValue("Odd");
        }

        [Fact]
        public void DeviceLanguageChoosesTheTableUnlessALanguageIsSaved()
        {
            CultureInfo saved = CultureInfo.CurrentUICulture;
            try
            {
                PlayerPrefs.DeleteAll();
                Assert.Equal("Odd", StartOn("en-US"));
                Assert.Equal(CountryLanguage.English, CFG.WhereLanguage);
                Assert.Equal("Odd", StartOn("ko-KR"));
                // ko-KR still reads back Odd, while th-TH switches CFG.WhereLanguage and the table
                // to Burmese.
                Assert.Equal("မ", StartOn("th-TH"));
                Assert.Equal(CountryLanguage.Burmese, CFG.WhereLanguage);
                Assert.Equal("အကြိမ် 7", string.Format(Lang.Instance.getValue("Round"), 7));

                PREF.SetLanguage(CountryLanguage.English);
                Assert.Equal("Odd", StartOn("th-TH"));
                Assert.Equal("Round 7", string.Format(Lang.Instance.getValue("Round"), 7));
                Assert.Equal("NoSuchKey", Lang.Instance.getValue("NoSuchKey"));
            }
            finally
            {
                PlayerPrefs.DeleteAll();
                CultureInfo.CurrentUICulture = saved;
            }
        }
    }
}
