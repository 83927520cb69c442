/*
 * Builds the game scene one spawn point at a time, then switches on the mode controllers.
 * StartLoad finds and disables the controllers for the chosen mode, and InitSceneFrame disables
 * the car spawner and starts at the first child of ObjPoint. LoadSceneOBj reads each point's JSON
 * by the point's name, reports progress and starts LoadOBj, which spawns one random prefab and
 * moves on to the next index. Past the last child, FinishLoad closes the loading view and
 * re-enables those controllers; loadedChildCount is the cursor shared along this chain.
 */
using BlackHole.Battle;
using BlackHole.Car;
using BlackHole.Classic;
using BlackHole.Managers;
using BlackHole.Single;
using BlackHole.Tools;
using ZallaVexFramework.Base;
using QFramework;
using System;
using System.Collections;
using UnityEngine;

namespace BlackHole.Loader
{
    public class SceneLoader : MonoSingleton<SceneLoader>
    {
        private Transform scenePoint;
        private Material m_transMat;

        private SingleCtrl m_singleCtrl;
        private ClassicCtrl m_classicCtrl;
        private ClassicRankManager m_classicRank;
        private BattleCtrl m_battleCtrl;
        private BattleRankManager m_battleMgr;
        private CarSpawnCtrl m_CarSpawnCtrl;

        private SceneType loadType;

        private string[] m_prefabNames;

        //已生成的子物体数量
        private int loadedChildCount;
        //总共子物体数量
        private int pointCount;

        /// <summary>
        /// Private, so instances are not built with new; other classes reach the loader through
        /// Instance.
        /// </summary>
        private SceneLoader()
        {
        }

        private void Start()
        {
            // GetTransMat hands this material to scene objects that turn transparent.
            m_transMat = ResManager.LoadRes<Material>(ResType.Materials, "Transparent");

            this.gameObject.Name("[SceneLoader]");
        }

        public void StartLoad(SceneType type)
        {
            // The cursor is reset first so a repeated load starts again from the first point.
            loadedChildCount = 0;

            switch (type)
            {
                case SceneType.Single:
                    InitSingleCtrl();
                    break;
                case SceneType.Classic:
                    InitClassicCtrl();
                    break;
                case SceneType.Battle:
                    InitBattleCtrl();
                    break;
                default:
                    break;
            }

            // Set before InitSceneFrame, because if no point has prefabs the chain reaches
            // FinishLoad synchronously inside that call, and FinishLoad reads loadType.
            loadType = type;

            InitSceneFrame();
        }

        private void InitBattleCtrl()
        {
            m_battleCtrl = GameObject.Find("[BattleCtrl]").GetComponent<BattleCtrl>();
            // Stays disabled until loading finishes; FinishLoad turns it back on.
            m_battleCtrl.enabled = false;
            m_battleMgr = GameObject.Find("[BattleCtrl]").GetComponent<BattleRankManager>();
            m_battleMgr.enabled = false;
        }

        private void InitClassicCtrl()
        {
            m_classicCtrl = GameObject.Find("[ClassicCtrl]").GetComponent<ClassicCtrl>();
            m_classicCtrl.enabled = false;
            m_classicRank = GameObject.Find("[ClassicCtrl]").GetComponent<ClassicRankManager>();
            m_classicRank.enabled = false;
        }

        private void InitSingleCtrl()
        {
            m_singleCtrl = GameObject.Find("[SingleCtrl]").GetComponent<SingleCtrl>();
            m_singleCtrl.enabled = false;
        }

        private void InitSceneFrame()
        {
            scenePoint = GameObject.Find("GameScene_3_3").transform.Find("ObjPoint");
            m_CarSpawnCtrl = GameObject.Find("GameScene_3_3").transform.Find("CarPoint").GetComponent<CarSpawnCtrl>();
            m_CarSpawnCtrl.enabled = false;

            // pointCount holds the last valid child index, not the count: 5 children give 4.
            pointCount = scenePoint.childCount - 1;

            LoadSceneOBj(loadedChildCount);
        }

        private void LoadSceneOBj(int count)
        {
            string temp_pointName = GetPointName(count);

            // 说明所有的物体都已经生成完毕。
            if (String.IsNullOrEmpty(temp_pointName))
            {
                //场景载入完毕。
                FinishLoad();

                return;
            }

            //计算出加载进度 然后转为百分比显示在页面上
            var progress = ((float)count) / pointCount;

            SceneChangeManager.Instance.ChangeLoadProgress((float)Math.Round(progress, 2));

            Transform temp_pointTransform = GetPointTransform(count);

            // The JSON type is chosen by the scene type stored in LocalDataMgr. A point whose
            // prefab list is empty is skipped by recursing straight to the next index.
            switch (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType)
            {
                case SceneType.Single:
                    Scene_Single temp_sceneData_Single = JsonTools.LoadJsonData<Scene_Single>(temp_pointName);

                    if (temp_sceneData_Single.Prefabs.Length <= 0)
                    {
                        LoadSceneOBj(++loadedChildCount);
                        return;
                    }

                    m_prefabNames = temp_sceneData_Single.Prefabs;
                    break;
                case SceneType.Classic:
                    Scene_Classical temp_sceneData_Classic = JsonTools.LoadJsonData<Scene_Classical>(temp_pointName);

                    if (temp_sceneData_Classic.Prefabs.Length <= 0)
                    {
                        LoadSceneOBj(++loadedChildCount);
                        return;
                    }

                    m_prefabNames = temp_sceneData_Classic.Prefabs;
                    break;
                case SceneType.Battle:
                    Scene_Survival temp_sceneData_Battle = JsonTools.LoadJsonData<Scene_Survival>(temp_pointName);

                    if (temp_sceneData_Battle.Prefabs.Length <= 0)
                    {
                        LoadSceneOBj(++loadedChildCount);
                        return;
                    }

                    m_prefabNames = temp_sceneData_Battle.Prefabs;
                    break;
                default:
                    break;
            }

            // StartCoroutine runs LoadOBj up to its first yield at once, so it picks from
            // m_prefabNames before a later point can overwrite the array.
            StartCoroutine(LoadOBj(temp_pointTransform));
        }

        private void FinishLoad()
        {
            SceneChangeManager.Instance.CloseLoadingView();

            switch (loadType)
            {
                case SceneType.Single:
                    StartSingleCtrl();
                    break;
                case SceneType.Classic:
                    StartClassicCtrl();
                    break;
                case SceneType.Battle:
                    StartBattleCtrl();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Spawns one prefab, chosen at random from m_prefabNames, as a child of the point and
        /// resets its local scale and rotation. It then continues the chain with the next index;
        /// the yields spread each spawn across frames.
        /// </summary>
        private IEnumerator LoadOBj(Transform tf)
        {
            int n = UnityEngine.Random.Range(0, m_prefabNames.Length);

            GameObject obj = ResManager.LoadRes<GameObject>(ResType.ScenePrefab, m_prefabNames[n]);

            yield return obj;

            GameObject go = GameObject.Instantiate<GameObject>(obj, tf);

            yield return go;

            go.transform.LocalScale(Vector3.one);

            int tempRotate = 0;
            // tempRotate is 0, so the local rotation is identity; a value of 1 would turn the
            // object 180 degrees about Y.
            go.transform.LocalRotation(Quaternion.Euler(new Vector3(0, tempRotate * 180, 0)));

            yield return null;

            LoadSceneOBj(++loadedChildCount);
        }

        private string GetPointName(int idx)
        {
            // Indices past pointCount return null, which LoadSceneOBj treats as the end of
            // loading.
            if (idx > pointCount)
                return null;

            return scenePoint.GetChild(idx).name;
        }

        private Transform GetPointTransform(int idx)
        {
            if (idx > pointCount)
                return null;

            return scenePoint.GetChild(idx).transform;
        }

        public Material GetTransMat()
        {
            return m_transMat;
        }

        private void StartSingleCtrl()
        {
            m_singleCtrl.enabled = true;
            m_CarSpawnCtrl.enabled = true;
        }

        private void StartClassicCtrl()
        {
            m_classicCtrl.enabled = true;
            m_classicRank.enabled = true;
            m_CarSpawnCtrl.enabled = true;
        }

        private void StartBattleCtrl()
        {
            m_battleCtrl.enabled = true;
            m_battleMgr.enabled = true;
            m_CarSpawnCtrl.enabled = true;
        }
    }
}
