/*
 * Converts an HSV colour to an RGB Color with the standard six-sector formula.
 */
using UnityEngine;

namespace M
{
    public static class MUtilColor
    {
        public static Color ToColor(MHsvColor hsv)
        {
            float c = hsv.v * hsv.s;
            // h wraps into 0..360 and then becomes a sector 0..6; e.g. h=120, s=1, v=1 gives h=2,
            // c=1, x=0, m=0, which takes the h<3 branch: (0, 1, 0), green.
            float h = Mathf.Repeat(hsv.h, 360f) / 60f;
            float x = c * (1f - Mathf.Abs(h % 2f - 1f));
            float m = hsv.v - c;

            Color color;
            if (h < 1f) color = new Color(c, x, 0);
            else if (h < 2f) color = new Color(x, c, 0);
            else if (h < 3f) color = new Color(0, c, x);
            else if (h < 4f) color = new Color(0, x, c);
            else if (h < 5f) color = new Color(x, 0, c);
            else color = new Color(c, 0, x);

            return new Color(color.r + m, color.g + m, color.b + m);
        }
    }
}
