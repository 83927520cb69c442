/*
 * Applies one randomly chosen skin entry: its sprite goes to the hole, and its colour goes to both
 * the arrow and the slider fill. The renderers are cached in Awake by fixed child paths.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BlackHole.Player
{
    public class DefaultSkinCtrl : MonoBehaviour
    {
        public SkinData_Default[] skinData_Default;
        private SpriteRenderer skinRenderer;
        private SpriteRenderer arrowRenderer;
        private Image sliderFillImage;

        private void Awake()
        {
            skinRenderer = transform.Find("ColliderScaleSyncHolder/HoleSprite").GetComponent<SpriteRenderer>();
            arrowRenderer = transform.Find("SpinHolder/HoleArrow/Arrow").GetComponent<SpriteRenderer>();
            sliderFillImage = transform.Find("ColliderScaleSyncHolder/HoleUI/Slider/Fill Area/Fill").GetComponent<Image>();
        }

        private void Start()
        {
            // Integer Random.Range excludes the upper bound, so n spans 0 to Length-1 and the
            // array needs at least one entry.
            int n = Random.Range(0, skinData_Default.Length);
            SkinData_Default temp_sk = skinData_Default[n];

            skinRenderer.sprite = temp_sk.skinSprite;
            arrowRenderer.color = temp_sk.skinColor;
            sliderFillImage.color = temp_sk.skinColor;
        }
    }
}
