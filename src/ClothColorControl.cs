/*
 * Tints a renderer's material and converts colors to and from six-digit hex strings;
 * Cloth.SetColor feeds StringToColor results into SetTextureColor.
 */
using UnityEngine;

public class ClothColorControl : MonoBehaviour {
    private Material _main_mat;
    public Color[] _colors;

    private void Start() {
        if (renderer != null) {
            _main_mat = renderer.material;
        }
    }

    private void Update () {

    }

    /// <summary>
    /// In Unity, renderer.material gives this renderer its own material instance, so the tint
    /// doesn't reach other objects that share the material.
    /// </summary>
    public void SetTextureColor(Color color) {
        renderer.material.color = color;
    }

    /// <summary>
    /// Each channel is scaled to 0 to 255, truncated, and written as two lowercase hex digits. For
    /// example, r = 0.5 gives 127, which is 7 and 15, so "7f".
    /// </summary>
    public static string ColorToString(Color color) {
        string result = string.Empty;

        int r = (int)(color.r * 255.0f);
        int g = (int)(color.g * 255.0f);
        int b = (int)(color.b * 255.0f);

        int r1 = r / 16;
        int r2 = r % 16;

        int g1 = g / 16;
        int g2 = g % 16;

        int b1 = b / 16;
        int b2 = b % 16;

        result = string.Format("{0:x}{1:x}{2:x}{3:x}{4:x}{5:x}", r1, r2, g1, g2, b1, b2);

        return result;
    }

    public static Color StringToColor(string name) {
        // Any other length gives white; six characters that aren't hex digits make int.Parse
        // throw.
        if (name.Length != 6) {
            return Color.white;
        }

        string red = name.Substring(0, 2);
        string green = name.Substring(2, 2);
        string blue = name.Substring(4, 2);

        // Divides by 255, as ColorToString multiplies, so "ff" gives 1.0.
        float r = (int.Parse(red, System.Globalization.NumberStyles.HexNumber) / 255.0f);
        float g = (int.Parse(green, System.Globalization.NumberStyles.HexNumber) / 255.0f);
        float b = (int.Parse(blue, System.Globalization.NumberStyles.HexNumber) / 255.0f);

        return new Color(r, g, b);
    }
}
