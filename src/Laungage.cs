/*
 * Holds one language's ID and its translation table, parsed from a TextAsset that contains JSON.
 * Load and LoadingFail report its state, and lookups and key listing answer only after a
 * successful load. LaungageFromFile overrides the loading to read CSV files instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class Laungage
{
    [SerializeField] private TextAsset textAsset;
    [NonSerialized] private Action onSuces;
    [NonSerialized] private Action onFail;
    [SerializeField] private string id;
    [NonSerialized] protected bool load = false;
    [NonSerialized] protected bool loadingFail = false;
    [SerializeField] protected Dictionary<string, string> translations;

    public Laungage(string _id, TextAsset _textAsset)
    {
        id = _id;
        textAsset = _textAsset;
    }

    public string Id => id;

    public bool Load => load;

    public bool LoadingFail => loadingFail;

    public bool TryGetValue(string key, out string stringValue)
    {
        // When the language is not loaded, the out value stays the key. When it is loaded, a
        // missing key leaves the value null, since Dictionary.TryGetValue sets the default.
        stringValue = key;
        if (load)
            return translations.TryGetValue(key, out stringValue);
        Debug.LogError("TryGetValue fail language not load");
        return false;
    }
    
    public bool TryGetKeys(out string[] keys)
    {
        if (load)
        {
            keys = translations.Keys.ToArray();
            return true;
        }
        Debug.LogError("TryGetKeys fail language not load");
        keys = null;
        return false;
    }


    /// <summary>
    /// Loading here is synchronous, so the success or failure callback runs before this method
    /// returns. The callbacks are kept in fields that UnLoadText clears.
    /// </summary>
    public virtual void LoadText(Action _onSuces, Action _onFail)
    {
        onSuces = _onSuces;
        onFail = _onFail;
        try
        {

            // Expects the TextAsset to hold a flat JSON object of string to string. On failure
            // loadingFail is set, as in the file-based loader.
            translations = StringToDictionary(textAsset.text);
            load = true;
            onSuces?.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogError("try catch OnReadFileComplit");
            Debug.LogException(e);
            loadingFail = true;
            onFail?.Invoke();
        }
    }


    /// <summary>
    /// Returns the language to the unloaded state with both flags false, ready for another LoadText
    /// call.
    /// </summary>
    public virtual void UnLoadText()
    {
        Debug.Log("UnLoadText");
        translations = null;
        onSuces = null;
        onFail = null;
        load = false;
        loadingFail = false;
    }


    protected Dictionary<string, string> StringToDictionary(string text)
    {
        return JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
    }
}
