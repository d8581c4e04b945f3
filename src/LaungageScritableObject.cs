/*
 * Pairs a language ID with a JSON TextAsset and exposes a Laungage that is built and loaded on
 * first access. Its load callbacks only log the outcome.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "LaungageScritableObject", menuName = "ScriptableObject/LaungageFile")]
public class LaungageScritableObject : SerializedScriptableObject
{
    [SerializeField] private string id;
    [SerializeField] private TextAsset textAssets;
    [SerializeField] private Laungage laungage;

    private void LoadLaungage()
    {
        laungage = new Laungage(id, textAssets);
        laungage.LoadText(() => { Debug.Log("suces"); },
            () => { Debug.Log("fail"); });
    }

    private void UnLoadLaungage()
    {
        // Clearing the field makes the next read of Laungage build and load a fresh object.
        laungage = null;
    }
    public Laungage Laungage
    {
        get
        {
            if (laungage == null)
            {
                LoadLaungage();
            }

            return laungage;
        }
    }
}
