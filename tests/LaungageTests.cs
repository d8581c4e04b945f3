/*
 * Checks the two language sources: one loaded from a CSV the exporter wrote, including the case of
 * a missing file, and one built from JSON that needs no LoadText and can be unloaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class LaungageTests : SceneTest
{
    /// <summary>
    /// Turns LoadText's success and failure callbacks into a Task of true or false; if neither is
    /// called, the await never ends.
    /// </summary>
    private static Task<bool> Load(Laungage laungage)
    {
        var done = new TaskCompletionSource<bool>();
        laungage.LoadText(() => done.SetResult(true), () => done.SetResult(false));
        return done.Task;
    }

    [Fact]
    public async Task FileLanguageLoadsTheCsvTheExporterWrote()
    {
        var path = Path.GetTempFileName();
        // A comma, quotes, CRLF and a lone LF test the quoting round trip.
        var written = new Dictionary<string, string>
        {
            { "Code.popup_ok", "OK" },
            { "Code.quote", "one, \"two\"\r\nthree\nfour" },
            { "Code.empty", "" }
        };
        await TranslationCSVExporter.SerializeDictionaryToCsv(written, path);

        var laungage = new LaungageFromFile("xx-XX", path);
        Assert.True(await Load(laungage));

        Assert.True(laungage.Load);
        Assert.True(laungage.TryGetKeys(out var keys));
        // Keys come back in the order they were written.
        Assert.Equal(written.Keys, keys);
        foreach (var entry in written)
        {
            Assert.True(laungage.TryGetValue(entry.Key, out var value));
            Assert.Equal(entry.Value, value);
        }
        File.Delete(path);
    }

    [Fact]
    public async Task FileLanguageWithAMissingFileFails()
    {
        var laungage = new LaungageFromFile("xx-XX", Path.Combine(Path.GetTempPath(), "missing-language.csv"));

        Assert.False(await Load(laungage));
        Assert.True(laungage.LoadingFail);
        Assert.False(laungage.Load);
    }

    [Fact]
    public void BuiltInLanguageParsesItsJsonAndUnloads()
    {
        // Load is true straight away, with no call to LoadText.
        var laungage = BuiltIn("de-DE", "{\"Code.popup_yes\":\"Ja\"}").Laungage;

        Assert.Equal("de-DE", laungage.Id);
        Assert.True(laungage.Load);
        Assert.True(laungage.TryGetValue("Code.popup_yes", out var value));
        Assert.Equal("Ja", value);
        Assert.False(laungage.TryGetValue("Code.popup_no", out value));
        Assert.Null(value);

        laungage.UnLoadText();
        Assert.False(laungage.Load);
        Assert.False(laungage.TryGetValue("Code.popup_yes", out value));
        // After unloading, a failed lookup hands back the key, where before it gave null.
        Assert.Equal("Code.popup_yes", value);
    }
}
