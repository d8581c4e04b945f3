/*
 * Checks LEManager's start-up language choice, lookup and format fallbacks, saving of the chosen
 * code, fallback after a failed load, listings, the dialogue provider and the single-instance
 * rule. Each manager comes from SceneTest.StartManager, which presets the saved code and built-in
 * assets and waits for start-up. A manager is destroyed before the next one in the same test
 * starts, because a second live manager destroys itself.
 */
using System.Globalization;
using System.Linq;
using DialogueSystem.Runtime.Core.Providers;
using Language;
using Steamworks;
using UnityEngine;
using Xunit;

public class LEManagerTests : SceneTest
{
    /// <summary>
    /// A German built-in with three keys; "Two" needs two arguments, which the format test uses to
    /// force a mismatch.
    /// </summary>
    private const string German = "{\"StaticTranslate.Error\":\"Fehler\",\"Code.items_found\":\"{0} gefunden\",\"Two\":\"{0} und {1}\"}";

    [Fact]
    public void StartUpPicksSavedThenSteamThenOsLanguageAndRaisesTheChange()
    {
        var previous = CultureInfo.CurrentUICulture;
        // The OS language becomes German, the last choice once neither a saved code nor Steam
        // gives one.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            int changes = 0;
            LEManager.OnLanguageChanged += () => changes++;
            var manager = StartManager("pl-PL", BuiltIn("de-DE", German));
            Assert.Equal("pl-PL", manager.CurrentLocSet);
            // Start-up raises exactly one change.
            WaitUntil(() => changes == 1);
            Object.Destroy(manager.gameObject);

            SteamManager.Initialized = true;
            SteamUtils.UILanguage = "english";
            // No saved code and Steam running with "english" give en-US, although the OS is
            // German.
            manager = StartManager("", BuiltIn("de-DE", German));
            Assert.Equal("en-US", manager.CurrentLocSet);
            Object.Destroy(manager.gameObject);

            SteamManager.Initialized = false;
            manager = StartManager("", BuiltIn("de-DE", German));
            Assert.Equal("de-DE", manager.CurrentLocSet);
            Assert.True(manager.CurrentLaungageLoad);
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
    }

    [Fact]
    public void GetFallsBackToEnglishThenToTheTrimmedKey()
    {
        StartManager("de-DE", BuiltIn("de-DE", German));

        // Keys are trimmed before lookup.
        Assert.Equal("Fehler", LEManager.Get(" StaticTranslate.Error "));
        Assert.Equal("Fehler", TranslationHelper.ErrorText);
        // German lacks the cancel key, so the English text is used.
        Assert.Equal("Cancel", TranslationHelper.CancelMsgText);
        // Found in neither language, the trimmed key itself is returned.
        Assert.Equal("No.Such.Key", TranslationHelper.GetTranslation("No.Such.Key "));
    }

    [Fact]
    public void GetFormatFormatsTheCurrentTextAndKeepsItOnAMismatch()
    {
        StartManager("de-DE", BuiltIn("de-DE", German));

        Assert.Equal("3 gefunden", LEManager.GetFormat("Code.items_found", 3));
        // One argument for a template with {1} returns the template unchanged instead of throwing.
        Assert.Equal("{0} und {1}", LEManager.GetFormat("Two", 1));
        Assert.Equal("{0} gefunden", LEManager.GetTextToFormat("Code.items_found"));
        Assert.Equal("", LEManager.GetTextToFormat(""));
    }

    [Fact]
    public void SwitchingSavesTheCodeUsedForTheNextStart()
    {
        var manager = StartManager("");
        manager.ForceCurrentLocSet("pl-PL", true);
        WaitUntil(() => manager.CurrentLaungageLoad);
        Object.Destroy(manager.gameObject);

        manager = StartManager(PlayerPrefs.GetString("SavedLangCode"));
        Assert.Equal("pl-PL", manager.CurrentLocSet);
        Assert.Equal("Tak", TranslationHelper.YesMsgText);

        // An unknown code falls back to en-US at once and saves that instead.
        manager.ForceCurrentLocSet("xx-XX", true);
        Assert.Equal("en-US", manager.CurrentLocSet);
        Assert.Equal("en-US", PlayerPrefs.GetString("SavedLangCode"));
    }

    [Fact]
    public void AFailedLoadSwitchesToEnglishAndAFailingEnglishStops()
    {
        var manager = StartManager("de-DE", BuiltIn("de-DE", "not json"));
        Assert.Equal("en-US", manager.CurrentLocSet);
        Assert.Equal("Yes", LEManager.Get("Code.popup_yes"));
        Assert.True(manager.laungageFiles.GetLaungageById("de-DE").LoadingFail);
        Object.Destroy(manager.gameObject);

        // With English broken too, there is no further fallback: en-US stays current, failed and
        // not loaded.
        manager = StartManager("de-DE", BuiltIn("de-DE", "not json"), BuiltIn("en-US", "not json"));
        Assert.Equal("en-US", manager.CurrentLocSet);
        Assert.True(manager.CurrentLaungageFail);
        Assert.False(manager.CurrentLaungageLoad);
    }

    [Fact]
    public void ListsLanguagesCodesAndKeys()
    {
        var manager = StartManager("en-US", BuiltIn("de-DE", German));

        Assert.Equal(new[] { "de-DE", "en-US", "pl-PL" }, manager.AvailableLaungage().OrderBy(id => id));
        // GetAllLanguageCodes leaves out the built-in German that AvailableLaungage includes.
        Assert.Equal(new[] { "en-US", "pl-PL" }, LEManager.GetAllLanguageCodes().OrderBy(id => id));
        Assert.Contains("Code.popup_ok", LEManager.GetAllKeys());
        Assert.Contains("Simple_Tooltip_Desc_Not_Available_PROLOGUE", LEManager.GetAllKeys());
    }

    [Fact]
    public void DialogueProviderGetsTheTranslation()
    {
        IDialogueTextProvider provider = StartManager("pl-PL");

        Assert.Equal("Nie", provider.Get("Code.popup_no"));
    }

    [Fact]
    public void DuplicateDestroysItselfAndDestroyingTheFirstClearsInstanceAndEvent()
    {
        // Instance is already set, although the object was never activated and its Awake has not
        // run.
        var managerObject = Inactive("LEManager");
        var first = managerObject.AddComponent<LEManager>();
        Assert.Same(first, LEManager.Instance);
        Object.Destroy(managerObject);
        first = StartManager("en-US");

        var duplicate = Inactive("Duplicate").AddComponent<LEManager>();
        duplicate.gameObject.SetActive(true);
        // The duplicate destroys itself on Awake; only the overloaded == treats a destroyed object
        // as null, so Assert.Null would fail here.
        Assert.True(duplicate == null);
        Assert.Same(first, LEManager.Instance);

        int changes = 0;
        LEManager.OnLanguageChanged += () => changes++;
        // Destroying the live manager clears Instance and the event's handlers, so the start-up
        // below counts nothing.
        Object.Destroy(first.gameObject);
        Assert.Null(LEManager.Instance);
        StartManager("en-US");
        Assert.Equal(0, changes);
    }
}
