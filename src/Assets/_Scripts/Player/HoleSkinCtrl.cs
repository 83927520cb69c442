/*
 * Sets the hole sprite from the skin data held by the owning BlackHoleCtrl once that controller
 * arrives through InitComponent. Awake caches the hole and arrow renderers, so InitComponent must
 * come after Awake. The class carries an Obsolete attribute.
 */
using BlackHole.Managers;
using BlackHole.Tools;
using ZallaVexFramework.Base;
using System;
using UnityEngine;

namespace BlackHole.Player
{
    [Obsolete("黑洞皮肤已改为一个皮肤对应一个Prefab")]
    public class HoleSkinCtrl : MonoBehaviour, IComponent
    {
        private SpriteRenderer holeRenderer;
        private SpriteRenderer arrowRenderer;

        private Skins_BlackHole currentSkinData;
        protected BlackHoleCtrl m_BlackHoleCtrl;

        private void Awake()
        {
            holeRenderer = transform.Find("ColliderScaleSyncHolder/HoleSprite").GetComponent<SpriteRenderer>();
            arrowRenderer = transform.Find("SpinHolder/HoleArrow/Arrow").GetComponent<SpriteRenderer>();
        }

        private void InitializeSkin()
        {
            currentSkinData = m_BlackHoleCtrl.HoleData.CurrentSkinData;
            // The sprite file name comes from the current skin record and is loaded as a
            // PlayerSprite resource.
            holeRenderer.sprite = ResManager.LoadRes<Sprite>(ResType.PlayerSprite, currentSkinData.FileName_BlackHole);
            Color holeArrowColor = ColorFormat.HexToRGB(String.Empty);
            arrowRenderer.color = holeArrowColor;
        }

        #region IComponent
        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;

            InitializeSkin();
        } 
        #endregion
    }
}
