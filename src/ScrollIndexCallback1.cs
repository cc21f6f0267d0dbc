/*
 * Labels and colors a scroll list cell from its index: ScrollCellIndex sets the text and
 * GameObject name to "Cell" plus the index and tints the image with Rainbow, a six-sector hue
 * sweep.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollIndexCallback1 : MonoBehaviour
{
    public Image image;
    public Text text;

    private void ScrollCellIndex(int idx)
    {
        string name = "Cell " + idx.ToString();
        if (text != null)
            text.text = name;
        if (image != null)
            image.color = Rainbow(idx / 50f);
        gameObject.name = name;
    }

    /// <summary>
    /// Clamps progress to 0..1, splits it into six sectors and ramps one channel up or down by the
    /// fraction; progress 1 gives sector 6, which wraps to case 0 and returns pure red.
    /// </summary>
    public static Color Rainbow(float progress)
    {
        progress = Mathf.Clamp01(progress);
        float red = 0f;
        float green = 0f;
        float blue = 0f;
        int sector = (int)(progress * 6f);
        float fraction = progress * 6f - sector;
        float inverse = 1f - fraction;
        switch (sector % 6)
        {
            case 0:
                red = 1f;
                green = fraction;
                blue = 0f;
                break;
            case 1:
                red = inverse;
                green = 1f;
                blue = 0f;
                break;
            case 2:
                red = 0f;
                green = 1f;
                blue = fraction;
                break;
            case 3:
                red = 0f;
                green = inverse;
                blue = 1f;
                break;
            case 4:
                red = fraction;
                green = 0f;
                blue = 1f;
                break;
            case 5:
                red = 1f;
                green = 0f;
                blue = inverse;
                break;
        }
        return new Color(red, green, blue);
    }
}
