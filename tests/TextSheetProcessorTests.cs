/*
 * Checks that SaveFile merges all processed sheets with an existing prefixed file into one CSV per
 * exported language.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LanguageSystem;
using Xunit;

public class TextSheetProcessorTests
{
    [Fact]
    public async Task SaveFileMergesSheetsIntoOneCsvPerExportedLanguage()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        // An existing English file: its "old" entry survives and its "shared" value is
        // overwritten.
        await TranslationCSVExporter.SerializeDictionaryToCsv(
            new Dictionary<string, string> { { "old", "Old" }, { "shared", "Stale" } }, Path.Combine(dir, "Main-en-US.csv"));
        var processor = new TextSheetProcessor { ExportLocPath = dir, MergeFilePrefix = "Main" };

        processor.ProcessRange("1", "Menu", new[]
        {
            new[] { "id", " text en-US", "text pl-PL", "text de-DE" },
            new[] { "shared", "Shared", "Wspólny", "Geteilt" },
            new[] { "a", "A", "A pl" }
        });
        // This sheet repeats "a", yet the first sheet's text is kept, and its empty row is
        // skipped.
        processor.ProcessRange("2", "Items", new[]
        {
            new[] { "id", "text en-US", "text pl-PL" },
            new[] { "a", "Other", "Inny" },
            new string[0],
            new[] { "b", "B", "B pl" }
        });
        // A sheet whose header names en-US twice adds nothing: "c" is in no file.
        processor.ProcessRange("3", "Broken", new[]
        {
            new[] { "id", "text en-US", "text en-US " },
            new[] { "c", "C", "C" }
        });
        await processor.SaveFile();

        // Only English and Polish files are written.
        Assert.Equal(new[] { "Main-en-US.csv", "Main-pl-PL.csv" },
            Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
        var english = await TranslationCSVExporter.CsvToDictionary(Path.Combine(dir, "Main-en-US.csv"));
        Assert.Equal(new Dictionary<string, string> { { "old", "Old" }, { "shared", "Shared" }, { "a", "A" }, { "b", "B" } }, english);
        var polish = await TranslationCSVExporter.CsvToDictionary(Path.Combine(dir, "Main-pl-PL.csv"));
        Assert.Equal(new Dictionary<string, string> { { "shared", "Wspólny" }, { "a", "A pl" }, { "b", "B pl" } }, polish);
        Directory.Delete(dir, true);
    }
}
