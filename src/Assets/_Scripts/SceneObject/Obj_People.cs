/*
 * A person that either idles with an animation taken from character data or, when isMovingState is
 * set, walks back and forth between the first two WayPoints children. Walking alternates a linear
 * DOMove with a 180-degree turn, and each tween's completion starts the next one. AttractByHole
 * kills the tweens and clears isMovingActive. RespawnObj calls InitializeState again, so a
 * respawned person resumes idling or walking.
 */
using DG.Tweening;
using ZallaVexFramework.Base;
using UnityEngine;
using System.Collections.Generic;

namespace BlackHole.SceneObject
{
    public class Obj_People : ObjBase
    {
        public float moveSpeed = 5;
        public bool isMovingState = false;
        private Props_CharacterState stateData;

        private List<Vector3> wayPoints;
        private Animator m_Animator;
        private int currentIdleAnimType;

        private bool isMovingActive = false;
        private bool isForward = false;
        private bool isBack = false;
        private float moveDuration;
        private Tweener moveTweener, rotateTweener;

        protected override void Awake()
        {
            base.Awake();
            m_Animator = GetComponent<Animator>();
        }

        private void Start()
        {
            InitializeState();
        }

        private void InitializeState()
        {
            if (isMovingState)
            {
                ExtractWayPoints();
                isMovingActive = true;
                isForward = true;
                // Duration is distance over speed, so a 10-unit leg at speed 5 takes 2 s; at least
                // two waypoints are required.
                moveDuration = (wayPoints[1] - wayPoints[0]).magnitude / moveSpeed;
                m_Animator.SetFloat("Speed_f", moveSpeed);
                MoveStraight();
            }
            else
            {
                stateData = GarvedexGameKernel.Get<LocalDataMgr>().CharacterData[objectID];
                currentIdleAnimType = stateData.IdleAnimType;
                m_Animator.SetInteger("IdleType", currentIdleAnimType);
            }
        }

        private void ExtractWayPoints()
        {
            wayPoints = new List<Vector3>();

            Transform wayPointsRoot = transform.Find("WayPoints");
            for (int i = 0; i < wayPointsRoot.childCount; i++)
            {
                // World positions are captured once, so later movement of this object, and the
                // WayPoints children with it, does not change the targets.
                wayPoints.Add(wayPointsRoot.GetChild(i).position);
            }
        }

        private void MoveStraight()
        {
            if (isMovingActive)
            {
                if (isForward)
                {
                    moveTweener = transform.DOMove(wayPoints[1], moveDuration)
                    .SetEase(Ease.Linear)
                    .OnComplete(CircleAround);
                }
                else
                {
                    moveTweener = transform.DOMove(wayPoints[0], moveDuration)
                    .SetEase(Ease.Linear)
                    .OnComplete(CircleAround);
                }
            }
        }

        private void CircleAround()
        {
            if (isMovingActive)
            {
                m_Animator.SetFloat("Speed_f", 0.1f);
                Vector3 tempPos = transform.position;
                // Turns 180 degrees about Y over 1 s with the walk speed lowered to 0.1.
                // Afterwards it restores the position saved before the turn, flips direction and
                // starts the next leg.
                rotateTweener = transform.DORotate(new Vector3(0, transform.rotation.eulerAngles.y - 180, 0), 1.0f)
                .OnComplete(() =>
                {
                    transform.position = tempPos;
                    m_Animator.SetFloat("Speed_f", moveSpeed);
                    isForward = !isForward;
                    MoveStraight();
                });
            }
        }

        public override void AttractByHole(Transform holeTransform)
        {
            if (isMovingActive)
            {
                // Killing both tweens and clearing isMovingActive ends the walk chain, since
                // MoveStraight and CircleAround do nothing while it is false.
                if (moveTweener != null) moveTweener.Kill();
                if (rotateTweener != null) rotateTweener.Kill();
                isMovingActive = false;
            }

            base.AttractByHole(holeTransform);
        }

        protected override void RespawnObj()
        {
            base.RespawnObj();
            // This runs after the base restore, so walking restarts from the reset position with
            // waypoints read afresh.
            InitializeState();
        }
    }
}
