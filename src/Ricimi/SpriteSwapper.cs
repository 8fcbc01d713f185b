/*
 * Toggles the Image sprite between disabledSprite and enabledSprite on each SwapSprite call, with
 * the Image cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
    public class SpriteSwapper : MonoBehaviour
    {
        public Sprite enabledSprite;
        public Sprite disabledSprite;

        private Image m_image;
        /// <summary>
        /// This starts true, so the first SwapSprite shows disabledSprite, the next shows
        /// enabledSprite, and so on.
        /// </summary>
        private bool m_swapped = true;

        public void Awake()
        {
            m_image = GetComponent<Image>();
        }

        public void SwapSprite()
        {
            if (m_swapped)
            {
                // Swap to disabled sprite
                m_swapped = false;
                m_image.sprite = disabledSprite;
            }
            else
            {
                // Swap to enabled sprite
                m_swapped = true;
                m_image.sprite = enabledSprite;
            }
        }
    }
}
