/*
 * Converts between a key-to-text dictionary and the CSV text of one language file. CsvToDictionary
 * scans the text one character at a time with a single in-quotes flag, gathers fields into a row
 * and stores each row of two or more fields. SerializeDictionaryToCsv writes each pair on a
 * CRLF-ended row, quoting only the fields that need it, so its output reads back into the same
 * pairs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Reads and writes the per-language translation files: one "key,value" row per entry, no header,
/// quoted as in RFC 4180 so commas, double quotes and line breaks survive.
/// </summary>
public static class TranslationCSVExporter
{
    public static readonly string LOC_PATH = Path.Combine(Application.streamingAssetsPath, "Localization");

    public static async Task<Dictionary<string, string>> CsvToDictionary(string path)
    {
        var text = await File.ReadAllTextAsync(path);
        var translations = new Dictionary<string, string>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        // The loop runs one step past the end with a made-up newline, so a last row without a line
        // break is still stored: for "a,b", a → b is added at i = 3.
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                // Inside quotes, a doubled quote adds one quote and skips the second, a lone quote
                // ends the quoted part, and commas and line breaks stay in the field.
                if (c != '"')
                    field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                    field.Append(text[++i]);
                else
                    quoted = false;
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',' || c == '\r' || c == '\n')
            {
                row.Add(field.ToString());
                field.Clear();
                // Fields past the second are dropped, and a repeated key keeps its last value.
                if (c == ',') continue;
                // A row with a key and a value is an entry; an empty line is not.
                if (row.Count >= 2)
                    translations[row[0]] = row[1];
                row.Clear();
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
            }
            else
            {
                field.Append(c);
            }
        }

        return translations;
    }

    public static async Task SerializeDictionaryToCsv(Dictionary<string, string> translations, string path)
    {
        var csv = new StringBuilder();
        foreach (KeyValuePair<string, string> translation in translations)
        {
            csv.Append(Quote(translation.Key)).Append(',').Append(Quote(translation.Value)).Append("\r\n");
        }

        await File.WriteAllTextAsync(path, csv.ToString());
    }

    private static string Quote(string field)
    {
        // A null value stays null, which Append writes as nothing, so it reads back as an empty
        // string.
        if (field == null || field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            return field;
        return "\"" + field.Replace("\"", "\"\"") + "\"";
    }
}
