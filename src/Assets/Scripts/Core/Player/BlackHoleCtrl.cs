/*
 * Gives each hole one entry point that forwards movement, death, revival, scoring and naming to
 * separately registered parts. A subclass registers its parts, as EnemyAIHoleCtrl does in Awake.
 * Most forwarding methods log and return when their part is missing, instead of throwing. The
 * unregister methods destroy the registered component, and some of them cast it to a concrete
 * class first.
 */
using BlackHole.Global;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using UnityEngine;
using DG.Tweening;
using welvabex;
using QFramework;
using BlackHole.Managers;

namespace BlackHole.Player
{
    public class BlackHoleCtrl : MonoBehaviour
    {
        protected IHoleMoveCtrl m_holeMoveCtrl;
        public IHoleMoveCtrl HoleMoveCtrl
        {
            get { return m_holeMoveCtrl; }
        }
        public void RegisterHoleMoveCtrl(IHoleMoveCtrl holeMoveCtrl)
        {
            m_holeMoveCtrl = holeMoveCtrl;
        }
        public void UnRegisterHoleMoveCtrl()
        {
            // The interface reference is cast to HoleMoveCtrl, so any other IHoleMoveCtrl
            // implementation would make this cast throw.
            Destroy((HoleMoveCtrl)m_holeMoveCtrl);
        }


       			public BlackHoleType BlackHoleType {           	get;           	set;        }
		public BlackHoleState BlackHoleState {           	get;           	set;        }

		protected IHoleDeathCtrl m_holeDeathCtrl;
		public void RegisterHoleDeathCtrl(IHoleDeathCtrl holeDeathCtrl)
		{
			m_holeDeathCtrl = holeDeathCtrl;
		}
		public void UnRegisterHoleDeathCtrl()
		{
			// Same cast requirement: only a HoleDeathCtrl can be destroyed through this method.
			Destroy((HoleDeathCtrl)m_holeDeathCtrl);
		}

		protected IHoleReviveCtrl m_holeReviveCtrl;
		public void RegisterHoleReviveCtrl(IHoleReviveCtrl holeReviveCtrl)
		{
			m_holeReviveCtrl = holeReviveCtrl;
		}
		public void UnRegisterHoleReviveCtrl()
		{
			// Only a HoleReviveCtrl can be destroyed through this method.
			Destroy((HoleReviveCtrl)m_holeReviveCtrl);
		}

		protected HoleData m_holeData;
		public HoleData HoleData
		{
			get { return m_holeData; }
		}
		public void RegisterHoleData(HoleData holeData)
		{
			m_holeData = holeData;
		}

		protected HoleConsumeCtrl m_holeConsumeCtrl;
		public void RegisterHoleConsumeCtrl(HoleConsumeCtrl holeConsumeCtrl)
		{
			m_holeConsumeCtrl = holeConsumeCtrl;
		}
		public void UnRegisterHoleConsumeCtrl()
		{
			Destroy(m_holeConsumeCtrl);
		}

		protected HoleLevelUpCtrl m_holeLevelUpCtrl;
		public void RegisterHoleLevelUpCtrl(HoleLevelUpCtrl holeLevelUpCtrl)
		{
			m_holeLevelUpCtrl = holeLevelUpCtrl;
		}
		public void UnRegisterHoleLevelUpCtrl()
		{
			Destroy(m_holeLevelUpCtrl);
		}

		protected PlayerUICtrl m_playerUICtrl;
		public void RegisterPlayerUICtrl(PlayerUICtrl playerUICtrl)
		{
			m_playerUICtrl = playerUICtrl;
		}
		public void UnRegisterPlayerUICtrl()
		{
			Destroy(m_playerUICtrl);
		}

        public virtual void Move(Vector2 dir)
        {
            if (m_holeMoveCtrl == null)
            {
                this.Log("Did not register IHoleMoveCtrl!");
                return;
            }

            m_holeMoveCtrl.OnHoleMove(dir);
        }

        public virtual void Death()
        {
            if (m_holeDeathCtrl == null)
            {
                this.Log("Did not register IHoleDeathCtrl!");
                return;
            }

            // HoleDeath runs before the state is set to Dead, so anything HoleDeath triggers, such
            // as the revive call in non-Battle scenes, still sees the previous state. The kill
            // message reads AttackerName, so SetAttackerName must be called before Death.
            m_holeDeathCtrl.HoleDeath();
            BlackHoleState = BlackHoleState.Dead;
            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWKILLRECORD", string.Format("<color=#f95050>{0}</color> 吞噬了 <color=#f95050>{1}</color>", HoleData.AttackerName, HoleData.PlayerName));
        }

        public virtual void Revive()
        {
            if (m_holeReviveCtrl == null)
            {
                this.Log("Did not register IHoleReviveCtrl!");
                return;
            }

			m_holeReviveCtrl.Revive();
        }

		/// <summary>
		/// 设置黑洞的名称
		/// </summary>
		public virtual void SetHoleName(string holeName)
		{
			if (m_holeData == null)
			{
				this.Log("Did not register IHoleData!");
				return;
			}

			m_holeData.SetHoleName(holeName);
			// The name goes to both the data and the on-screen label; the UI part is not
			// null-checked, so it must be registered.
			m_playerUICtrl.SetHoleName(holeName);
		}

		/// <summary>
		/// 设置黑洞攻击者的名称
		/// </summary>
		public virtual void SetAttackerName(string attackerName)
		{
			if (m_holeData == null)
			{
				this.Log("Did not register IHoleData!");
				return;
			}

			m_holeData.SetAttackerName(attackerName);
		}

		/// <summary>
		/// 添加分数
		/// </summary>
		public virtual void AddScore(int targetScore)
		{
			if (m_holeData == null)
			{
				this.Log("Did not register IHoleData!");
				return;
			}

			// Only adds to the data; unlike the consume path, callers must call CheckLevelUp
			// separately.
			m_holeData.AddScore(targetScore);
		}

		/// <summary>
		/// 添加一次击杀
		/// </summary>
		public virtual void AddKillCount(int killCount)
		{
			if (m_holeData == null)
			{
				this.Log("Did not register IHoleData!");
				return;
			}

			m_holeData.AddKillCount(killCount);
		}

		/// <summary>
		/// 检查可升级的等级
		/// </summary>
		public void CheckLevelUp()
		{
			if (m_holeData == null)
			{
				this.Log("Did not register IHoleData!");
				return;
			}

			m_holeData.CheckLevelUp();
		}

		/// <summary>
		/// 获取黑洞当前的等级数据
		/// </summary>
		public PlayerHole GetHoleLevelData()
		{
			if (m_holeData == null)
			{
				this.Log("Did not register IHoleData!");
				return null;
			}

			// Returns null when no data is registered, which callers that read Level do not
			// handle.
			return m_holeData.CurrentHoleData;
		}

		public void SetFirstPlaceIndicatorActive(bool isActive)
		{
			// Requires a registered level-up part; the rank manager calls this when leadership
			// changes.
			m_holeLevelUpCtrl.SetFirstPlaceIndicatorActive(isActive);
		}
	}
}
