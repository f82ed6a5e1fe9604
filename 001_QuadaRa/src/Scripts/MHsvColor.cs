/*
 * Holds a colour as hue, saturation and value; the constructor clamps s and v to 0..1 but leaves h
 * as given.
 */
using UnityEngine;

namespace M
{
    public struct MHsvColor
    {
        // hue 0..360, saturation and value 0..1
        public float h;
        public float s;
        public float v;

        public MHsvColor(float h, float s, float v)
        {
            this.h = h;
            this.s = Mathf.Clamp01(s);
            this.v = Mathf.Clamp01(v);
        }
    }
}
