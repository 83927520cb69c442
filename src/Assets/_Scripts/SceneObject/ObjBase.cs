/*
 * Base for a consumable scene object: it loads its Props record from a name-derived ID, adds its
 * score to the scene total, and can be pulled into the hole, hidden and restored. Awake caches
 * components, the initially active children and the start position. Each OnEnable resets physics
 * and submits the score again. AttractByHole pulls the rigidbody under the hole until it sinks
 * past a threshold, then calls DespawnObj and TimedRespawn. SetTransparent swaps renderer
 * materials with the loader's transparent material.
 */
using BlackHole.Battle;
using BlackHole.Loader;
using BlackHole.Managers;
using BlackHole.Tools;
using DG.Tweening;
using ZallaVexFramework.Base;
using QFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.SceneObject
{
    public class ObjBase : MonoBehaviour
    {
        [SerializeField]
        protected string objectID;

        protected Props objectData;
        protected float objectHeight;

        protected Vector3 originPos;

        private List<Material> m_mats;
        private List<Transform> m_matObjs;
        private List<Transform> m_childObjs;
        private Collider m_collider;
        private Rigidbody m_rigidbody;
        private Material m_transMat;
        protected float respawnWaitTime = 60;

        private int m_childCount;

        protected virtual void Awake()
        {
            m_collider = GetComponent<Collider>();
            m_rigidbody = GetComponent<Rigidbody>();

            m_childObjs = new List<Transform>();

            // Only children active at Awake are recorded, so DespawnObj and RespawnObj do not
            // touch children that started inactive.
            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i).gameObject.activeInHierarchy)
                    m_childObjs.Add(transform.GetChild(i));

            // The local position is stored so RespawnObj can put the object back where it was
            // placed.
            originPos = transform.localPosition;

            ExtractObjectID();
        }

        protected virtual void OnEnable()
        {
            InitializeObject();
        }

        private void ExtractObjectID()
        {
            // The ID is the text after the last underscore, e.g. a name Tree_A_1001 gives 1001; a
            // name with no underscore is used whole.
            if (gameObject.name.Contains("_"))
            {
                string[] tempName = gameObject.name.Split('_');
                objectID = tempName[tempName.GetUpperBound(0)];
            }
            else
            {
                objectID = gameObject.name;
            }
        }

        protected virtual void InitializeObject()
        {
            m_collider.enabled = true;
            m_collider.isTrigger = true;
            m_rigidbody.isKinematic = true;
            m_rigidbody.velocity = Vector3.zero;

            // The height comes from the collider bounds; AttractByHole uses it to set how deep the
            // object is pulled.
            objectHeight = m_collider.bounds.size.y;
            objectData = JsonTools.LoadJsonData<Props>(objectID);

            gameObject.tag = "Consumable";

            SubmitObjectScore();
        }

        protected virtual void SubmitObjectScore()
        {
            DataManager.Instance.SceneObjsScorCount += objectData.Score;
        }

        public virtual Props GetObjectData()
        {
            return objectData;
        }

        /// <summary>
        /// 物体被黑洞吸附
        /// </summary>
        /// <param name="holeTransform"></param>
        public virtual void AttractByHole(Transform holeTransform)
        {
            m_rigidbody.isKinematic = false;

            // The target is 2 units below minus the object's height, and the loop ends 1 unit
            // below it. For example, height 3 gives a target at y -5 and disposal below y -4.
            float suckDestinationY = -objectHeight - 2;

            this.Repeat() //循环作用力运算
                .Event(() =>
                {
                    Vector3 destination = new Vector3(holeTransform.position.x, suckDestinationY, holeTransform.position.z);
                    Vector3 fDir = destination - transform.position;

                    // fDir is not normalised, so the pull grows with distance from the target.
                    // Scaling by mass gives bodies of any mass the same acceleration.
                    m_rigidbody.AddForceAtPosition(fDir * m_rigidbody.mass * 100, transform.position);
                })
                .Begin() //开始运算
                .DisposeWhen(() =>
                {
                    return transform.position.y < -objectHeight - 1;
                }) //遇到销毁条件时销毁当前运算
                .OnDisposed(() =>
                {
                    DespawnObj();
                    TimedRespawn();
                });
        }

        /// <summary>
        /// 物体消失
        /// </summary>
        public virtual void DespawnObj()
        {
            // Only the children and the collider are turned off; the GameObject stays active, so
            // the respawn coroutine started afterwards can still run.
            for (int i = 0; i < m_childObjs.Count; i++)
                m_childObjs[i].gameObject.SetActive(false);

            m_collider.enabled = false;
            m_rigidbody.isKinematic = true;
        }

        /// <summary>
        /// 物体出现
        /// </summary>
        protected virtual void RespawnObj()
        {
            for (int i = 0; i < m_childObjs.Count; i++)
                m_childObjs[i].gameObject.SetActive(true);

            m_collider.enabled = true;
            m_rigidbody.velocity = Vector3.zero;
            transform.localPosition = originPos;
            gameObject.tag = "Consumable";
        }

        private void OnDestoy()
        {
            StopAllCoroutines();
        }

        protected virtual void TimedRespawn()
        {
            // A respawn is scheduled only in Battle; in other modes a consumed object stays
            // hidden.
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                StartCoroutine(TimedRespawnCoroutine());
            }
        }

        IEnumerator TimedRespawnCoroutine()
        {
            yield return new WaitForSeconds(respawnWaitTime);
            RespawnObj();
        }

        public virtual void SetTransparent(bool isTransparent)
        {
            if (null == m_mats || null == m_matObjs)
            {
                InitTransMat();
                InitMatsList();
            }

            // The two lists are filled together, so either count being 0 means no renderer was
            // recorded.
            if (m_mats.Count == 0 || m_matObjs.Count == 0)
                return;

            if (isTransparent)
            {
                for (int j = 0; j < m_matObjs.Count; j++)
                {
                    m_matObjs[j].GetComponent<Renderer>().material = m_transMat;
                }
            }
            else
            {
                for (int k = 0; k < m_matObjs.Count; k++)
                {
                    // Index k pairs each recorded transform with the material saved for it, which
                    // restores the original look.
                    m_matObjs[k].GetComponent<Renderer>().material = m_mats[k];
                }
            }
        }

        protected virtual void InitMatsList()
        {
            m_childCount = transform.childCount;
            m_mats = new List<Material>(m_childCount);
            m_matObjs = new List<Transform>(m_childCount);

            if (m_childCount > 0)
            {
                for (int i = 0; i < m_childCount; i++)
                {
                    Renderer render = transform.GetChild(i).GetComponent<Renderer>();

                    // Children are skipped when they have no renderer or no transparent material
                    // is set, which is why SetTransparent calls InitTransMat before this.
                    if (null == render || null == m_transMat)
                    {
                        continue;
                    }

                    m_mats.Add(render.material);
                    m_matObjs.Add(transform.GetChild(i));
                }
            }

            // 把自己的物体的材质球加到结尾

            Renderer rend = transform.GetComponent<Renderer>();
            if (null == rend)
            {
                return;
            }

            m_mats.Add(rend.material);
            m_matObjs.Add(transform);
        }

        private void InitTransMat()
        {
            if (m_transMat == null)
            {
                m_transMat = SceneLoader.Instance.GetTransMat();
            }
        }

        public string GetObjectId()
        {
            return objectID;
        }
    }
}
