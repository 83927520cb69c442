/*
 * Moves a hole on the ground plane in three ways: from joystick input, along tweened AI paths, or
 * by following another transform. SpinHolder is turned toward the movement, and all three act only
 * while GameController is Playing. Speed comes from the current level through LevelUpEvent, so it
 * stays 0 until InitComponent runs.
 */
using BlackHole.Managers;
using DG.Tweening;
using UnityEngine;

namespace BlackHole.Player
{
    public class HoleMoveCtrl : MonoBehaviour, IHoleMoveCtrl, IComponent
    {
        private float m_Speed;
        private Transform spinHolder;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        /// <summary>
        /// Positions are clamped to ±210 on X and Z; Y is clamped to 0.
        /// </summary>
        private Vector3 worldBoundary = new Vector3(210, 0, 210);

        public float Speed { get => m_Speed; }

        private void Awake()
        {
            spinHolder = transform.Find("SizeScaler/SpinHolder");
        }

        /// <summary>
        /// Each call moves by dir * speed * deltaTime, then clamps to the world boundary. The look
        /// target sits opposite to dir, at height 90.
        /// </summary>
        public virtual void OnHoleMove(Vector2 dir)
        {
            if (GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                spinHolder.LookAt(new Vector3(spinHolder.position.x - dir.x, 90, spinHolder.position.z - dir.y));
                transform.position += new Vector3(dir.x, 0, dir.y) * m_Speed * Time.deltaTime;

                transform.position = new Vector3(Mathf.Clamp(transform.position.x, -worldBoundary.x, worldBoundary.x),
                                                Mathf.Clamp(transform.position.y, -worldBoundary.y, worldBoundary.y),
                                                Mathf.Clamp(transform.position.z, -worldBoundary.z, worldBoundary.z));
            }
        }

        /// <summary>
        /// The tween lasts distance / speed, so the hole moves at its level speed; 10 units at
        /// speed 5 take 2 seconds with linear easing. Vector3.Angle is unsigned, so the sign comes
        /// from the target's X offset.
        /// </summary>
        public virtual void OnHoleMoveAI(Vector3 targetPos, float dis, TweenCallback callback)
        {
            if (GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                Vector3 targetVec3Dir = targetPos - transform.position;
                transform.DOMove(targetPos, dis / m_Speed).OnComplete(callback).SetEase(Ease.Linear);
                spinHolder.DOLocalRotate(new Vector3(90, (targetVec3Dir.x > 0) ?
                                                        Vector3.Angle(transform.forward, targetVec3Dir) :
                                                        -Vector3.Angle(transform.forward, targetVec3Dir), 0), 0.5f);
            }
        }

        /// <summary>
        /// Normalizing makes each step speed * deltaTime long, however far away the target is.
        /// </summary>
        public void OnFollowHole(Transform target)
        {
            if (GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                Vector3 targetVec3Dir = target.position - transform.position;
                transform.Translate(targetVec3Dir.normalized * m_Speed * Time.deltaTime);
                spinHolder.DOLocalRotate(new Vector3(90, (targetVec3Dir.x > 0) ?
                                                        Vector3.Angle(transform.forward, targetVec3Dir) :
                                                        -Vector3.Angle(transform.forward, targetVec3Dir), 0), 0.5f);
            }
        }

        private void SetHoleSpeed(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            m_Speed = currentLevelData.Speed;
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
            m_BlackHoleCtrl.HoleData.LevelUpEvent += SetHoleSpeed;
        }
    }
}
