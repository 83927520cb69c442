/*
 * Declares an empty MonoBehaviour that adds no behaviour when attached.
 */
using ZallaVexFramework.Base;
using UnityEngine;

namespace BlackHole.SceneObject
{
    public class ObjLoader : MonoBehaviour
    {
    }
}
