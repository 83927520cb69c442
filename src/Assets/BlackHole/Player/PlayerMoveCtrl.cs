/*
 * Passes joystick input to the hole's move component while the hole is not Dead. Input is ignored
 * until InitComponent supplies the controller, since the listener is added in Start on its own.
 */
using BlackHole.Global;
using UnityEngine;

namespace BlackHole.Player
{
    public class PlayerMoveCtrl : MonoBehaviour, IComponent
    {
        private ETCJoystick playerJs;
        private BlackHoleCtrl m_BlackHoleCtrl;

        IHoleMoveCtrl holeMoveCtrl;

        private void Start()
        {
            // Looks the joystick up by AppConst.joyStickName only if none is set yet.
            if (null == playerJs)
            {
                playerJs = ETCInput.GetControlJoystick(AppConst.joyStickName);
            }
            playerJs.onMove.AddListener(OnPlayerMove);
        }

        private void OnPlayerMove(Vector2 dir)
        {
            if (m_BlackHoleCtrl == null)
            {
                return;
            }
            if (m_BlackHoleCtrl.BlackHoleState != BlackHoleState.Dead)
            {
                holeMoveCtrl.OnHoleMove(dir);
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
            holeMoveCtrl = m_BlackHoleCtrl.HoleMoveCtrl;
        }
    }
}
