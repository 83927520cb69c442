/*
 * Builds Unity Resources paths for the game's asset categories. Each ResType maps to a folder
 * prefix from AppConst, and the asset is loaded with Resources.Load, or with Resources.LoadAll for
 * a whole folder. Both methods are static and keep no state.
 */
using BlackHole.Global;
using ZallaVexFramework.Base;
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BlackHole.Managers
{
    public class ResManager
    {
        public static T LoadRes<T>(ResType type, string name) where T : UnityEngine.Object
        {
            T res = null;
            string path = null;

            // A null or empty name skips loading and returns null. Otherwise the path is the
            // prefix plus the name, so UIPrefab with "Main" loads AppConst.UIPrefabLoadPath +
            // "Main".
            if (!string.IsNullOrEmpty(name))
            {
                switch (type)
                {
                    case ResType.UIPrefab:
                        path = AppConst.UIPrefabLoadPath + name;
                        break;
                    case ResType.BlackHolePrefab:
                        path = AppConst.blackHolePrefabLoadPath + name;
                        break;
                    case ResType.BlackHoleAnimPrefab:
                        path = AppConst.blackHoleAnimPrefabLoadPath + name;
                        break;
					case ResType.ScenePrefab:
						path = AppConst.scenePrefabLoadPath + name;
						break;
					case ResType.AudioPrefab:
						path = AppConst.audioPrefabLoadPath + name;
						break;
                    case ResType.PlayerSprite:
                        path = AppConst.playerSpriteLoadPath + name;
                        break;
                    case ResType.Sprite:
                        path = AppConst.spriteLoadPath + name;
                        break;
                    case ResType.Audio:
                        path = AppConst.audiosLoadPath + name;
                        break;
                    case ResType.Materials:
                        path = AppConst.materialLoadPath + name;
                        break;
                    default:
                        break;
                }
                // Resources paths are relative to a Resources folder and carry no file extension.
                // Resources.Load returns null when no asset of type T is found at the path.
                res = Resources.Load<T>(path);
            }
            return res;
        }

        /// <summary>
        /// Only the folder prefix is passed, so every asset of type T found at that Resources
        /// folder is returned as an array.
        /// </summary>
        public static T[] LoadAllRes<T>(ResType type) where T : UnityEngine.Object
        {
            string path = null;
            switch (type)
            {
                case ResType.UIPrefab:
                    path = AppConst.UIPrefabLoadPath;
                    break;
				case ResType.ScenePrefab:
					path = AppConst.scenePrefabLoadPath;
					break;
				case ResType.AudioPrefab:
					path = AppConst.audioPrefabLoadPath;
					break;
                case ResType.PlayerSprite:
                    path = AppConst.playerSpriteLoadPath;
                    break;
                case ResType.Sprite:
                    path = AppConst.spriteLoadPath;
                    break;
                case ResType.Audio:
                    path = AppConst.audiosLoadPath;
                    break;
                case ResType.Materials:
                    path = AppConst.materialLoadPath;
                    break;
                default:
                    break;
            }
            return Resources.LoadAll<T>(path);
        }
    }
}
