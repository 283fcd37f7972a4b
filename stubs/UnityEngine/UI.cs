// Stand-in for the Unity engine: UI components (UnityEngine.UI, CanvasGroup, CanvasRenderer). Nothing
// is drawn; they hold their values, and cross-fades run over the frames.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private float m_Alpha = 1f;

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetAlpha(float alpha)
        {
            m_Alpha = alpha;
        }

        public float GetAlpha()
        {
            return m_Alpha;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        private float mFadeFrom;
        private float mFadeTo;
        private float mFadeTime;
        private float mFadeElapsed = -1f;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>
        /// ignoreTimeScale is ignored here, and the fade always advances by Time.deltaTime in
        /// Update; Unity uses unscaled time when it is true.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            mFadeFrom = canvasRenderer.GetAlpha();
            mFadeTo = alpha;
            mFadeTime = duration;
            mFadeElapsed = 0f;
            if (duration <= 0f)
            {
                canvasRenderer.SetAlpha(alpha);
                mFadeElapsed = -1f;
            }
        }

        private void Update()
        {
            if (mFadeElapsed >= 0f)
            {
                mFadeElapsed += Time.deltaTime;
                float t = Mathf.Clamp01(mFadeElapsed / mFadeTime);
                canvasRenderer.SetAlpha(Mathf.Lerp(mFadeFrom, mFadeTo, t));
                if (t >= 1f)
                {
                    mFadeElapsed = -1f;
                }
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        /// <summary>
        /// Estimated from the characters alone, half of fontSize each below U+2E80 and a full
        /// fontSize above, so "ab" at 14 gives 14; Unity measures the font's glyphs.
        /// </summary>
        public float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (char ch in text ?? "")
                {
                    width += ch < 0x2E80 ? fontSize * 0.5f : fontSize;
                }
                return width;
            }
        }
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}
