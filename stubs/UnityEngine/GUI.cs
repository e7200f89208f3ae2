// Stand-in for Unity's immediate-mode GUI: each call is recorded for the host with its rect and
// text; Button, SelectionGrid and HorizontalSlider answer the frame's click (GUI pixels, y down),
// which the first control it falls in takes. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class GUI
    {
        private static GUISkin currentSkin = new GUISkin();

        /// <summary>Setting null goes back to the default skin.</summary>
        public static GUISkin skin
        {
            get { return currentSkin; }
            set { currentSkin = value ?? new GUISkin(); }
        }

        /// <summary>
        /// Only stored. Nothing in this stub reads color or depth, while Unity tints GUI drawing
        /// with color and orders the scripts' OnGUI layers by depth.
        /// </summary>
        public static Color color = Color.white;

        public static int depth;

        public static bool enabled = true;

        private static bool clickUsed;

        internal static void BeginFrame()
        {
            clickUsed = false;
        }

        private static void Record(string kind, Rect rect, string text)
        {
            Host.Draws.Add(new GUIDraw { Kind = kind, Rect = rect, Text = text });
        }

        private static bool Clicked(Rect rect)
        {
            Vector2? click = Input.current.click;
            if (clickUsed || !enabled || !click.HasValue || !rect.Contains(click.Value))
                return false;
            clickUsed = true;
            return true;
        }

        private static string Name(Texture texture)
        {
            return texture == null ? null : "[" + texture.name + "]";
        }

        public static void Label(Rect position, string text) { Record("Label", position, text); }
        /// <summary>
        /// Style arguments are ignored here and in the other controls: each call only records its
        /// kind, rect and text, while Unity draws the control with the style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }

        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image)); }
        /// <summary>
        /// scaleMode and alphaBlend are ignored here, while Unity uses them to fit and blend the
        /// texture.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, Name(image)); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Record("Texture", position, Name(image)); }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", position, text);
            return Clicked(position);
        }

        public static bool Button(Rect position, Texture image) { return Button(position, image, skin.button); }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Record("Button", position, Name(image));
            return Clicked(position);
        }


        /// <summary>Cells fill the rect, xCount to a row; returns the clicked cell, else selected.</summary>
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float w = position.width / xCount, h = rows == 0 ? 0 : position.height / rows;
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
            {
                var cell = new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h);
                Record("Button", cell, texts[i]);
                if (Clicked(cell))
                    result = i;
            }
            return result;
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            return SelectionGrid(position, selected, texts, xCount, skin.button);
        }

        /// <summary>A click inside the rect sets the value where it falls between left and right.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            Record("Slider", position, value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            if (Clicked(position) && position.width > 0)
                return leftValue + (Input.current.click.Value.x - position.x) / position.width * (rightValue - leftValue);
            return value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Record("Toggle", position, text + (value ? " [on]" : " [off]"));
            return Clicked(position) ? !value : value;
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return Toggle(position, value, text);
        }
    }
}
