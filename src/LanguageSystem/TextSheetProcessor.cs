/*
 * Collects translations from spreadsheet ranges and writes one CSV per exported language.
 * ProcessRange is called once per sheet and parses it into per-language dictionaries keyed by the
 * ID in column 0. These are merged into _allTranslation, and the first sheet to define an ID keeps
 * it. SaveFile then writes the gathered data, merged over any existing CSV at the target path, and
 * needs ExportLocPath set first. Only the codes listed in ExportedTranslations are written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace LanguageSystem
{
    public class TextSheetProcessor
    {
        /// <summary>
        /// Maps a header text such as "text en-US" to a table of ID and translated string, gathered
        /// across all processed sheets.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> _allTranslation;

        public string ExportLocPath;
        public string MergeFilePrefix;

        /// <summary>
        /// Lists the language codes, without the header prefix, that SaveFile writes; other
        /// language columns are collected but not saved.
        /// </summary>
        private List<string> ExportedTranslations;

        public TextSheetProcessor()
        {
            _allTranslation = new Dictionary<string, Dictionary<string, string>>();
            ExportedTranslations = new List<string>()
            {
                "en-US",
                "pl-PL"
            };
        }

        public void ProcessRange(string sheetId, string sheetName, string[][] values)
        {
            int tmp = 0;
            try
            {
                // Row 0 is the header, and an empty range adds nothing.
                if (values.Length == 0)
                    return;
                var header = values[0].Select(w => w.Trim()).ToArray();


                // Language columns are those whose trimmed header begins with LocTextPrefix. For
                // example, the header ["id","comment","text en-US","text pl-PL"] gives cols [2,3].
                int[] cols = Enumerable.Range(0, header.Length)
                    .Where(i => header[i].StartsWith(LocTextPrefix))
                    .ToArray();
                Dictionary<string, Dictionary<string, string>> oneSheet =
                    new Dictionary<string, Dictionary<string, string>>();
                for (int i = 0; i < cols.Length; i++)
                {
                    // Two columns with the same header throw here. The catch below then logs the
                    // error and the whole sheet is dropped, because nothing is merged until the
                    // end.
                    oneSheet.Add(header[cols[i]], new Dictionary<string, string>());
                }

                for (int i = 1; i < values.Length; i++)
                {
                    if (values[i] != null && values[i].Length > 0)
                    {
                        // Null or empty rows are skipped. A row shorter than a language column
                        // lacks that language for its ID; for example, ["Menu.Play","","Play"]
                        // with cols [2,3] yields only en-US.
                        string locId = values[i][0];
                        foreach (int index in cols)
                        {
                            var oneLaungage = oneSheet[header[index]];

                            if (index < values[i].Length)
                            {
                                if (!oneLaungage.ContainsKey(locId))
                                {
                                    oneLaungage.Add(locId, values[i][index]);
                                }
                                else
                                {
                                    // Within one sheet, the first occurrence of an ID wins.
                                    Debug.LogError("same key in one sheet id=" + locId);
                                }
                            }
                        }
                    }
                }

                // A sheet is merged only after it has been parsed entirely without an exception.
                AddToAllTranslation(oneSheet, sheetName);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Debug.LogException(e);
                Debug.LogError("tmp=" + tmp);
            }
        }

        /// <summary>
        /// Across sheets, the value processed first is kept and each later duplicate is logged with
        /// its sheet name.
        /// </summary>
        private void AddToAllTranslation(Dictionary<string, Dictionary<string, string>> oneSheet, string sheetTile)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> item in oneSheet)
            {
                if (!_allTranslation.ContainsKey(item.Key))
                {
                    _allTranslation.Add(item.Key, new Dictionary<string, string>());
                }

                foreach (KeyValuePair<string, string> item2 in item.Value)
                {
                    if (!_allTranslation[item.Key].ContainsKey(item2.Key))
                    {
                        _allTranslation[item.Key].Add(item2.Key, item2.Value);
                    }
                    else
                    {
                        Debug.LogError("pls fix me two same key item2.Key=" + item2.Key + "in sheet =" +
                                       sheetTile);
                    }
                }
            }
        }

        public async Task SaveFile()
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> translationOneLaungage in _allTranslation)
            {
                // Every stored key came from a column whose header starts with LocTextPrefix, so
                // this strips that prefix; for example, "text pl-PL" gives "pl-PL".
                var key = translationOneLaungage.Key.Substring(LocTextPrefix.Length);
                if (ExportedTranslations.Contains(key))
                {
                    // The path is ExportLocPath/[MergeFilePrefix-]code.csv; for example, the
                    // prefix "Dlc" with the code "en-US" gives ".../Dlc-en-US.csv".
                    var mergeFileName = string.IsNullOrEmpty(MergeFilePrefix) ? key : MergeFilePrefix + "-" + key;
                    var fileWithoutExtenstion = ExportLocPath + "/" + mergeFileName;
                    var mergeLocFilePath = fileWithoutExtenstion + ".csv";
                    Dictionary<string, string> exportTranslations = null;
                    // An existing file is read and then deleted before it is rewritten. New sheet
                    // values override matching IDs, and IDs found only in the old file are kept.
                    if (File.Exists(mergeLocFilePath))
                    {
                        exportTranslations = await TranslationCSVExporter.CsvToDictionary(mergeLocFilePath);
                        File.Delete(mergeLocFilePath);
                    }

                    if (exportTranslations != null)
                    {
                        MergeDictionaries(exportTranslations, translationOneLaungage.Value);
                    }
                    else
                    {
                        // With no existing file, the gathered dictionary is written as it is.
                        exportTranslations = translationOneLaungage.Value;
                    }

                    await TranslationCSVExporter.SerializeDictionaryToCsv(exportTranslations,
                        mergeLocFilePath);
                }
            }
        }

        /// <summary>
        /// Copies each entry of b into a, overwriting on a shared key; a is modified and b is not.
        /// </summary>
        public void MergeDictionaries<TK, TV>(Dictionary<TK, TV> a, Dictionary<TK, TV> b)
        {
            foreach (TK bKey in b.Keys)
            {
                if (a.ContainsKey(bKey))
                {
                    a[bKey] = b[bKey];
                }
                else
                {
                    a.Add(bKey, b[bKey]);
                }
            }
        }

        public static readonly string LocTextPrefix = "text ";
    }
}
