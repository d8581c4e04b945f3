/*
 * Lists the languages the game can use: the built-in language assets plus one file-based language
 * per CSV found under LEManager.LOC_PATH. MyInit builds the list, and GetLaungageById calls it
 * when needed. AvailableLaungage expects MyInit to have run already.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "LaungageFiles", menuName = "ScriptableObject/LaungageFiles")]
public class LaungageFiles : SerializedScriptableObject
{

    [SerializeField] private List<LaungageScritableObject> allLaungageBuildIn;
    [NonSerialized] private List<Laungage> allLaungage;

    [NonSerialized] private bool myInit = false;

    public void MyInit()
    {
        myInit = true;
        Debug.Log("MyInit");
        allLaungage = new List<Laungage>();
        foreach (LaungageScritableObject laungageScritableObject in allLaungageBuildIn)
        {
            // Reading the asset's Laungage property creates and loads that language if that has
            // not happened yet.
            allLaungage.Add(laungageScritableObject.Laungage);
        }
        AddFromPath(Language.LEManager.LOC_PATH);
    }

    public List<string> AvailableLaungage()
    {
        var availaebl = new List<string>();
        foreach (Laungage laungage in allLaungage)
        {
            availaebl.Add(laungage.Id);
        }

        return availaebl;
    }


    void AddFromPath(string path)
    {
        var allPaths = new DirectoryInfo(path).GetFiles("*.csv");
        foreach (var onePath in allPaths)
        {
            // The ID is the file name without its extension, so "pl-PL.csv" gives "pl-PL". These
            // languages load only when LoadText is called.
            allLaungage.Add(new LaungageFromFile(Path.GetFileNameWithoutExtension(onePath.Name), onePath.FullName));
        }
    }



    public Laungage GetLaungageById(string id)
    {
        if (!myInit)
        {
            MyInit();
        }
        // The search is linear and returns the first match, so a built-in language shadows a CSV
        // with the same ID.
        foreach (Laungage laungage in allLaungage)
        {
            if (laungage.Id == id)
            {
                return laungage;
            }
        }

        Debug.LogError("GetLaungageById in not find id=" + id);
        return null;
    }

}
