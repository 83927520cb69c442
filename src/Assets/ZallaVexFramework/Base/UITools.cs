/*
 * Instantiates a prefab, names the copy after the prefab instead of Unity's "(Clone)" name, and
 * puts it under the given parent.
 */
using UnityEngine;

namespace ZallaVexFramework.Base
{
    public static class UITools
    {
        public static GameObject CreateGameObject(GameObject prefab, GameObject parent)
        {
            GameObject go = Object.Instantiate(prefab);
            go.name = prefab.name;
            go.transform.SetParent(parent.transform);
            return go;
        }
    }
}
