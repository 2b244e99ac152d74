// Stand-in for UnityEngine.TextGenerator / TextGenerationSettings (Unity text rendering): widths from a fixed glyph width of half the font size.
namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
    }

    public class TextGenerator
    {
        // There are no fonts here, so every glyph is taken as half the font size wide; the widest line counts.
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int longest = 0;
            foreach (string line in (str ?? string.Empty).Split('\n'))
                if (line.Length > longest) longest = line.Length;
            return longest * settings.fontSize * 0.5f;
        }
    }
}
