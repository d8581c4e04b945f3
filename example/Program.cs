/*
 * Builds a small localisation scene by hand and prints what its labels show, or, given "export"
 * and a folder, writes translation CSVs from two sheets and prints them. Every GameObject starts
 * inactive, so the manager's language files and each label's fields are set before one SetActive
 * pass wakes them, manager first. After waiting for the current language, it fills the items
 * label's placeholder and prints. A single argument is then taken as a language code to switch to,
 * followed by another wait and print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Language;
using LanguageSystem;
using LanguageSystem.UI;
using TMPro;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity does with a scene: creates the assets and GameObjects, sets their
/// serialized fields, wakes them and waits as frames would. Everything else is the real code.
/// </summary>
public static class Program
{
    public static async Task Main(string[] args)
    {
        // Only exactly two arguments beginning with "export" take the export path; any other input
        // runs the scene, and just a single argument adds the switch at the end.
        if (args.Length == 2 && args[0] == "export")
        {
            await Export(args[1]);
            return;
        }

        // German is the only built-in language given here; in its JSON, Code.items_found keeps a
        // {0} placeholder that SetParametrsString fills later.
        var german = ScriptableObject.CreateInstance<LaungageScritableObject>();
        Serialize(german, "id", "de-DE");
        Serialize(german, "textAssets", new TextAsset(
            "{\"Code.popup_ok\":\"OK\",\"Code.popup_yes\":\"Ja\",\"Code.popup_no\":\"Nein\"," +
            "\"Code.popup_confirm\":\"Bestätigen\",\"Code.popup_cancel\":\"Abbrechen\"," +
            "\"Simple_Tooltip_Desc_Not_Avaiable_VS\":\"Im Vertical Slice nicht verfügbar\"," +
            "\"Simple_Tooltip_Desc_Not_Available_DEMO\":\"In der Demo nicht verfügbar\"," +
            "\"Simple_Tooltip_Desc_Not_Available_PROLOGUE\":\"Im Prolog nicht verfügbar\"," +
            "\"StaticTranslate.Error\":\"Fehler\",\"Code.items_found\":\"{0} Gegenstände gefunden, gut gemacht!\"}"));
        var laungageFiles = ScriptableObject.CreateInstance<LaungageFiles>();
        Serialize(laungageFiles, "allLaungageBuildIn", new List<LaungageScritableObject> { german });

        // AddComponent on an active object would run Awake at once, before laungageFiles is
        // assigned on the next lines.
        var managerObject = Inactive("LEManager");
        var manager = managerObject.AddComponent<LEManager>();
        manager.laungageFiles = laungageFiles;

        var errorObject = Inactive("ErrorLabel");
        var errorLabel = errorObject.AddComponent<TextMeshProUGUI>();
        errorLabel.text = "Error";
        errorObject.AddComponent<StaticTranslateText>();
        // Reset is sent after the text is set because, as LabelTests shows, the component then
        // takes its key from that text.
        errorObject.SendMessage("Reset");

        var itemsObject = Inactive("ItemsLabel");
        var itemsText = itemsObject.AddComponent<DynamicTranslateText>();
        itemsText.translateText = itemsObject.AddComponent<TextMeshProUGUI>();
        itemsText.key = "Code.items_found";

        var titleObject = Inactive("TitleLabel");
        var titleLabel = titleObject.AddComponent<TextMeshProUGUI>();
        titleLabel.text = "Title";
        titleLabel.fontSize = 20;
        var increase = titleObject.AddComponent<StaticIncreaseText>();
        Serialize(increase, "languageId", "pl-PL");
        // The font is scaled only while pl-PL is current: 20 × 1.5 gives 30 after a switch to
        // Polish, and it stays 20 under German.
        Serialize(increase, "fontMultiplayer", 1.5f);

        foreach (var gameObject in new[] { managerObject, errorObject, itemsObject, titleObject })
            gameObject.SetActive(true);
        WaitForLanguage(manager);
        // With German current this gives "3 Gegenstände gefunden, gut gemacht!".
        itemsText.SetParametrsString(3);
        Print(manager, errorLabel, itemsText.translateText, titleLabel);

        // A single argument is a language code; the new language loads asynchronously, hence the
        // second wait.
        if (args.Length == 1)
        {
            Console.WriteLine("ForceCurrentLocSet(" + args[0] + ", true)");
            manager.ForceCurrentLocSet(args[0], true);
            WaitForLanguage(manager);
            Print(manager, errorLabel, itemsText.translateText, titleLabel);
        }
    }

    /// <summary>
    /// The sheet importer's part: hands two sheets to the processor and saves the CSVs into dir.
    /// </summary>
    private static async Task Export(string dir)
    {
        var processor = new TextSheetProcessor { ExportLocPath = dir };
        // Each sheet's first row is the header, "id" and one "text <code>" column per language;
        // each later row is a key and its texts in those columns.
        processor.ProcessRange("1", "Menu", new[]
        {
            new[] { "id", "text en-US", "text pl-PL" },
            new[] { "Code.popup_ok", "OK", "OK" },
            new[] { "Code.popup_cancel", "Cancel", "Anuluj" }
        });
        processor.ProcessRange("2", "Items", new[]
        {
            new[] { "id", "text en-US", "text pl-PL" },
            new[] { "Code.items_found", "Found {0} items, well done!", "Znaleziono {0} przedmiotów, brawo!" }
        });
        Directory.CreateDirectory(dir);
        await processor.SaveFile();
        // Lists every CSV in dir afterwards, including any that were there before the export.
        foreach (var file in Directory.GetFiles(dir, "*.csv"))
        {
            Console.WriteLine("== " + file);
            Console.Write(File.ReadAllText(file));
        }
    }

    private static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    // Sets a private serialized field, as Unity's serializer does when it loads the scene.
    private static void Serialize(object target, string field, object value)
    {
        // Only fields the runtime type can see are found: a private field declared on a base class
        // gives null, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Runs frames until the current language has loaded or failed, then one more for the handlers.
    private static void WaitForLanguage(LEManager manager)
    {
        // At most 300 waits of 16 ms, about 4.8 s; if neither flag is set by then, it returns
        // anyway and Print shows whatever state the manager is in.
        for (int frame = 0; frame < 300 && !manager.CurrentLaungageLoad && !manager.CurrentLaungageFail; frame++)
            Thread.Sleep(16);
        Thread.Sleep(16);
    }

    private static void Print(LEManager manager, params TextMeshProUGUI[] labels)
    {
        Console.WriteLine("Current language: " + manager.CurrentLocSet + (manager.CurrentLaungageFail ? " (failed)" : ""));
        Console.WriteLine("Available: " + string.Join(", ", manager.AvailableLaungage()));
        foreach (var label in labels)
            Console.WriteLine("  " + label.gameObject.name + ": \"" + label.text + "\" (font size " + label.fontSize + ")");
    }
}
