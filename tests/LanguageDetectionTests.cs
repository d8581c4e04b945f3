/*
 * Checks default-language detection, which takes Steam's UI language first and the OS culture
 * otherwise, and the manager's system language code, each under a temporarily swapped UI culture.
 */
using System.Globalization;
using Language;
using Steamworks;
using Xunit;

public class LanguageDetectionTests : SceneTest
{
    private static string WithCulture(string culture, System.Func<string> detect)
    {
        var previous = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            return detect();
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
    }

    [Fact]
    public void DefaultLanguageIsSteamsWhenItRunsElseTheOsLanguage()
    {
        Assert.Equal("de-DE", WithCulture("de-DE", LanguageGetter.GetDefaultLanguage));
        // A Taiwanese culture still yields zh-CN.
        Assert.Equal("zh-CN", WithCulture("zh-TW", LanguageGetter.GetDefaultLanguage));
        // A Polish OS gives en-US, not pl-PL.
        Assert.Equal("en-US", WithCulture("pl-PL", LanguageGetter.GetDefaultLanguage));

        SteamManager.Initialized = true;
        SteamUtils.UILanguage = "schinese";
        Assert.Equal("zh-CN", WithCulture("de-DE", LanguageGetter.GetDefaultLanguage));
        SteamUtils.UILanguage = "polish";
        // Steam's "polish" is not taken, and detection falls through to the OS culture rather than
        // to English.
        Assert.Equal("de-DE", WithCulture("de-DE", LanguageGetter.GetDefaultLanguage));
    }

    [Fact]
    public void ManagerSysLangIsTheCulturesTwoLetterCode()
    {
        Assert.Equal("fr", WithCulture("fr-FR", LEManager.GetSysLang));
        Assert.Equal("zh", WithCulture("zh-TW", LEManager.GetSysLang));
        // The invariant culture gives "en".
        Assert.Equal("en", WithCulture("", LEManager.GetSysLang));
    }
}
