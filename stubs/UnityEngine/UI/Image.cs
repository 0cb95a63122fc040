// Stand-in for the Unity engine (UnityEngine.UI.Image): UI sprite visual; records sprite and fill amount.
namespace UnityEngine.UI
{
    /// <summary>
    /// Records sprite and fill amount; SetNativeSize copies the raw sprite rect size, while Unity's
    /// also scales it by pixels per unit and sets anchorMax to anchorMin.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = m_Sprite.rect.size;
            }
        }
    }
}
