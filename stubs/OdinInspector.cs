// Stand-in for Odin Inspector's SerializedScriptableObject, which can't be had here: a plain
// ScriptableObject.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject
    {
    }
}
