/*
 * Checks the three label components against a live manager. Each is added to an inactive object,
 * configured, activated and then followed through language changes; the changes arrive only after
 * the new language loads, hence the waits.
 */
using Language;
using LanguageSystem.UI;
using TMPro;
using Xunit;

public class LabelTests : SceneTest
{
    [Fact]
    public void StaticTranslateTextSetsItsKeyOnResetAndItsTextOnWakeAndChange()
    {
        var manager = StartManager("pl-PL");
        var labelObject = Inactive("Label");
        var label = labelObject.AddComponent<TextMeshProUGUI>();
        label.text = "Error";
        labelObject.AddComponent<StaticTranslateText>();
        // Reset takes the key from the label's current text, so the text must be set first.
        labelObject.SendMessage("Reset");

        labelObject.SetActive(true);
        // On Awake the label shows the Polish text at once, with no wait.
        Assert.Equal("Błąd", label.text);
        manager.ForceCurrentLocSet("en-US");
        WaitUntil(() => label.text == "Error");
    }

    [Fact]
    public void DynamicTranslateTextShowsTheTemplateThenFormatsWithTheLastParameters()
    {
        var manager = StartManager("pl-PL");
        var labelObject = Inactive("Label");
        var dynamicText = labelObject.AddComponent<DynamicTranslateText>();
        dynamicText.translateText = labelObject.AddComponent<TextMeshProUGUI>();
        dynamicText.key = "Code.items_found";
        labelObject.SetActive(true);

        manager.ForceCurrentLocSet("en-US");
        // Without parameters the label shows the template with its {0}.
        WaitUntil(() => dynamicText.translateText.text == "Found {0} items, well done!");
        Assert.True(manager.CurrentLaungageLoad);
        dynamicText.SetParametrsString(3);
        // Setting parameters formats at once, and they are reused after the next change, as the
        // Polish check shows.
        Assert.Equal("Found 3 items, well done!", dynamicText.translateText.text);
        manager.ForceCurrentLocSet("pl-PL");
        WaitUntil(() => dynamicText.translateText.text == "Znaleziono 3 przedmiotów, brawo!");
        dynamicText.key = "Missing";
        manager.ForceCurrentLocSet("pl-PL");
        // A missing key gives an empty label, not the key, and forcing the already current
        // language still updates the label.
        WaitUntil(() => dynamicText.translateText.text == "");
        Assert.False(manager.CurrentLaungageFail);
    }

    [Fact]
    public void StaticIncreaseTextScalesTheFontOnlyForItsLanguage()
    {
        var manager = StartManager("en-US");
        var labelObject = Inactive("Label");
        var label = labelObject.AddComponent<TextMeshProUGUI>();
        label.fontSize = 10;
        var increase = labelObject.AddComponent<StaticIncreaseText>();
        Serialize(increase, "languageId", "pl-PL");
        Serialize(increase, "fontMultiplayer", 2f);
        labelObject.SetActive(true);
        Assert.Equal(10, label.fontSize);

        manager.ForceCurrentLocSet("pl-PL");
        WaitUntil(() => label.fontSize == 20);
        manager.ForceCurrentLocSet("en-US");
        WaitUntil(() => LEManager.Get("Code.popup_yes") == "Yes");
        // Going back to English does not undo the scaling: 10 × 2 = 20 remains.
        Assert.Equal(20, label.fontSize);
    }
}
