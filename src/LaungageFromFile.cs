/*
 * Represents a language whose translations come from a CSV file on disk, read through
 * TranslationCSVExporter.CsvToDictionary. Loading is asynchronous: LoadText returns at its first
 * await and the callbacks run later. LEManager passes its language-changed event as the success
 * callback, so listeners hear of a switch only once the file has been read.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

public class LaungageFromFile : Laungage
{

    private string pathFile;

    /// <summary>
    /// There is no TextAsset; this class reads the file at pathFile instead.
    /// </summary>
    public LaungageFromFile(string _id, string _pathFile) : base(_id, null)
    {
        pathFile = _pathFile;
    }

    public override async void LoadText(Action onSuccess, Action onFail)
    {
        try
        {
            // ReadTranslation catches its own exceptions and sets the flags itself, so this outer
            // catch only sees what escapes it.
            await ReadTranslation(onSuccess, onFail);
        }
        catch (Exception e)
        {
            loadingFail = true;
            Debug.LogError("try catch LoadText");
            Debug.LogException(e);
            onFail?.Invoke();
        }
    }

    async static void WrapErrors(Task task)
    {
        await task;
    }

    private async Task ReadTranslation(Action onSuccess, Action onFail)
    {
        try
        {

            translations = await TranslationCSVExporter.CsvToDictionary(pathFile);
            load = true;
            onSuccess?.Invoke();
        }
        catch (Exception e)
        {
            loadingFail = true;
            Debug.LogError(e);
            onFail?.Invoke();
        }
    }

    /// <summary>
    /// Reads the whole file as text and hands it, with the two callbacks, to the given handler.
    /// OnReadFileComplit is one such handler, and it parses the text as JSON.
    /// </summary>
    async void ReadFile(string path, Action<string, Action, Action> onSucesReadFile, Action onSucessDeseralization,
        Action onFail)
    {
        using (StreamReader reader = File.OpenText(path))
        {
            var text = await reader.ReadToEndAsync();
            onSucesReadFile?.Invoke( text, onSucessDeseralization, onFail);
        }
    }

    void OnReadFileComplit(string s, Action onSucessDeseralization, Action onFail)
    {
        try
        {
            translations = StringToDictionary(s);
            load = true;
            onSucessDeseralization.Invoke();
        }
        catch (Exception e)
        {
            loadingFail = true;
            Debug.LogError("try catch OnReadFileComplit");
            Debug.LogException(e);
            onFail?.Invoke();
        }
    }


}
