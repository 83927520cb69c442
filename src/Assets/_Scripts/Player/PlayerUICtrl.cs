/*
 * Drives the hole's name text and a level progress slider from events on the owning
 * BlackHoleCtrl's hole data. InitComponent subscribes to the level-up and score events. A level-up
 * sets the slider range to the new level's score span and animates the value back to zero. Each
 * score event animates toward the score earned in the current level. Awake caches the slider and
 * text, so it must run before InitComponent.
 */
using ZallaVexFramework.Base;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BlackHole.Player
{
    public class PlayerUICtrl : MonoBehaviour, IComponent
    {
        private Slider levelProgressSlider;
        private Text holeNameText;

        private Skins_BlackHole currentSkinData;
        private float sliderEndValue;
        private float sliderCurrentValue;
        private float sliderLerpTime = 0.5f;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        private void Awake()
        {
            levelProgressSlider = GetComponentInChildren<Slider>();
            holeNameText = transform.Find("NameText").GetComponent<Text>();
        }

        public void SetLevelProgressRange(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            levelProgressSlider.minValue = 0f;
            // The slider measures only score within the level: RequiredScore 100 now and 250 next
            // gives a range of 0 to 150.
            levelProgressSlider.maxValue = nextLevelData.RequiredScore - currentLevelData.RequiredScore;
        }

        public void SetLevelProgressValue(float progressValue)
        {
            // Only one animation writes the slider at a time; sliderCurrentValue keeps the value
            // already reached as the new starting point.
            StopAllCoroutines();
            StartCoroutine(LevelProgressValueSmooth(progressValue));
        }

        private System.Collections.IEnumerator LevelProgressValueSmooth(float endValue)
        {
            float elaspedTime = 0;

            sliderEndValue = endValue;

            if (sliderCurrentValue <= sliderEndValue)
            {
                while (sliderCurrentValue < sliderEndValue)
                {
                    elaspedTime += Time.deltaTime;
                    // Lerp runs from the moving current value with a growing t, so the value
                    // closes in fast and arrives once t reaches 1, within 0.5 s. For example, 0 to
                    // 100 with 0.1 s frames gives 20, then 52.
                    sliderCurrentValue = Mathf.Lerp(sliderCurrentValue, sliderEndValue, elaspedTime / sliderLerpTime);
                    levelProgressSlider.value = sliderCurrentValue;

                    yield return null;
                }
            }
            else
            {
                while (sliderCurrentValue > sliderEndValue)
                {
                    elaspedTime += Time.deltaTime;
                    // Falling values use a 1 s span instead of sliderLerpTime.
                    sliderCurrentValue = Mathf.Lerp(sliderCurrentValue, sliderEndValue, elaspedTime / 1f);
                    levelProgressSlider.value = sliderCurrentValue;

                    yield return null;
                }
            }

            levelProgressSlider.value = endValue;
        }

        public void SetHoleName(string holeName)
        {
            holeNameText.text = holeName;
        }

        #region IComponent
        public void InitComponent(object obj)
        {
            sliderCurrentValue = 0f;
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
            m_BlackHoleCtrl.HoleData.LevelUpEvent += SetLevelProgressRange;
            m_BlackHoleCtrl.HoleData.LevelUpEvent += (currentLevelData, nextLevelData) =>
            {
                SetLevelProgressValue(0);
            };

            m_BlackHoleCtrl.HoleData.AddScoreEvent += (targetScore, currentScore_ThisLevel, currentScore_Total) =>
            {
                SetLevelProgressValue(currentScore_ThisLevel);
            };
            SetLevelProgressValue(0);
        } 
        #endregion
    }
}
