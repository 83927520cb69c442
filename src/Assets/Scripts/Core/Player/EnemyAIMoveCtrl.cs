/*
 * Stores the owning hole controller passed to InitComponent; it has no other behavior.
 */
using UnityEngine;

namespace BlackHole.Player
{
    public class EnemyAIMoveCtrl : MonoBehaviour,IComponent
    {
        private BlackHoleCtrl m_BlackHoleCtrl;
        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }
    }
}
