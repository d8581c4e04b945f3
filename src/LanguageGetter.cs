/*
 * Picks a default language as a culture tag such as "de-DE". It uses the Steam UI language when
 * Steam is running and that language is mapped. Otherwise it reduces Unity's system language to a
 * short code and expands that code.
 */
using Steamworks;
using UnityEngine;

public static class LanguageGetter
{
    public static string GetDefaultLanguage()
    {
        string iso = GetSteamLanguage();
        // Steam languages other than German, English and the two Chinese variants map to null. So
        // "french", for example, falls through to the system language.
        if (string.IsNullOrEmpty(iso)) iso = SysLangToIsoCode(GetSysLang());

        return iso;
    }

    public static string GetSteamLanguage()
    {
        if (SteamManager.Initialized)
        {
            return SteamLangToIsoCode(SteamUtils.GetSteamUILanguage());
        }
        return null;
    }

    public static string GetSysLang()
    {
        // Only Chinese and German are told apart here; every other language counts as English, so
        // French gives "en" and then "en-US".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return "zh";
            case SystemLanguage.German:
                return "de";
            default:
                return "en";
        }
    }

    public static string SteamLangToIsoCode(string steamLang)
    {
        switch (steamLang)
        {
            case "german": return "de-DE";
            case "english": return "en-US";
            case "schinese":
            case "tchinese":
                return "zh-CN";
        }
        return null;
    }

    private static string SysLangToIsoCode(string isoCode)
    {
        switch (isoCode)
        {
            case "de": return "de-DE";
            case "en": return "en-US";
            case "es": return "es-ES";
            case "pl": return "pl-PL";
            case "ru": return "ru-RU";
            case "zh": return "zh-CN";
            case "fr": return "fr-FR";
            case "ko": return "ko-KO";
            default:
                return "en-US";
        }
    }
}
