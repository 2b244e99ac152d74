// Stand-in for UnityEngine.UI.Text (Unity UI): keeps the text, its colour and font size, and measures it roughly.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;
        TextGenerator m_LayoutGenerator;

        public int fontSize { get; set; } = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        public TextGenerator cachedTextGeneratorForLayout
        {
            get { if (m_LayoutGenerator == null) m_LayoutGenerator = new TextGenerator(); return m_LayoutGenerator; }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { fontSize = fontSize };
        }
    }
}
