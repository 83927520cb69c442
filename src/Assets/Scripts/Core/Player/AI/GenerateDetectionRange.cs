/*
 * Refreshes the AI's view of its surroundings each time it runs. It recomputes the check range
 * from FindCount, then refills the shared lists with the Consumable props and the living other
 * holes inside that range. The scene's props are gathered once into a cached list, and later
 * passes only filter that list by tag and distance.
 */
using BehaviorDesigner.Runtime.Tasks;
using BlackHole.SceneObject;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Player
{
    /// <summary>
    /// 按检测范围收集范围内可吞的物体和其他黑洞
    /// </summary>
    public class GenerateDetectionRange : EnemyAITask
    {
        /// <summary>
        /// Built on the first run from the scene's ObjPoint tree. Entries that later become null
        /// are skipped below.
        /// </summary>
        private List<ObjBase> m_SceneObjs;

        public override TaskStatus OnUpdate()
        {
            // Fails before touching the lists when the hole can't act.
            if (!CanAct)
            {
                return TaskStatus.Failure;
            }
            if (m_SceneObjs == null)
            {
                m_SceneObjs = new List<ObjBase>();
                // If the scene object or ObjPoint isn't found, the list stays empty. Because it is
                // no longer null, the search isn't tried again.
                GameObject scene = GameObject.Find("GameScene_3_3");
                if (scene != null)
                {
                    CollectObjs(scene.transform.Find("ObjPoint"));
                }
            }
            if (m_AICtrl.sharedObjBases == null)
            {
                m_AICtrl.sharedObjBases = new List<Transform>();
            }
            if (m_AICtrl.sharedBlackHoles == null)
            {
                m_AICtrl.sharedBlackHoles = new List<BlackHoleCtrl>();
            }
            // Cleared on every pass, so the lists only hold what is in range right now.
            m_AICtrl.sharedObjBases.Clear();
            m_AICtrl.sharedBlackHoles.Clear();
            m_AICtrl.CheckRange = GetCheckRange(m_AICtrl.FindCount);

            for (int i = 0; i < m_SceneObjs.Count; i++)
            {
                if (m_SceneObjs[i] != null && m_SceneObjs[i].tag == "Consumable" && Distance(m_SceneObjs[i].transform.position) <= m_AICtrl.CheckRange)
                {
                    m_AICtrl.sharedObjBases.Add(m_SceneObjs[i].transform);
                }
            }

            List<BlackHoleCtrl> holes = GetSceneHoles();
            for (int i = 0; holes != null && i < holes.Count; i++)
            {
                // Leaves out the hole itself and dead holes.
                if (holes[i] != null && holes[i] != m_AICtrl && holes[i].BlackHoleState != BlackHoleState.Dead && Distance(holes[i].transform.position) <= m_AICtrl.CheckRange)
                {
                    m_AICtrl.sharedBlackHoles.Add(holes[i]);
                }
            }
            return TaskStatus.Success;
        }

        /// <summary>
        /// Walks the whole tree depth-first. An ObjBase at any depth is collected, and the search
        /// still continues below it.
        /// </summary>
        private void CollectObjs(Transform parent)
        {
            if (parent == null)
            {
                return;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                ObjBase obj = child.GetComponent<ObjBase>();
                if (obj != null)
                {
                    m_SceneObjs.Add(obj);
                }
                CollectObjs(child);
            }
        }
    }
}
