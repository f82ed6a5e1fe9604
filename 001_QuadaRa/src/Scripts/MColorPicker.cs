/*
 * Provides an immediate-mode colour picker with three parts: a generated colour field, a vertical
 * slider beside a gray ramp, and a swatch of the current colour. The slider moves all RGB channels
 * of the picked colour up or down by the same amount. SetRect sizes the field from the rect,
 * keeping 80 pixels of width for the slider, ramp and swatch, and rebuilds the textures only when
 * that size changes. OnGUI runs on every GUI event. It updates setColor from mouse presses and
 * slider moves, and calls ChangeColorAction whenever the colour differs from the previous call.
 */
using System;

using UnityEngine;

namespace M
{
    public class MColorPicker
    {
        public Rect rect;

        public Texture2D colorPicker;
        private Texture2D displayPicker;

        private bool _isMouseDown = false;

        public Color setColor;
        private Color prevColor;

        private static readonly float UIWidth = 80f;
        private static readonly float UIHeight = 0f;

        private static readonly Rect MinRect = new Rect(0, 0, 150, 40);

        public int textureWidth;
        public int textureHeight;

        private float saturationSlider;
        private Texture2D saturationTexture;

        private Texture2D styleTexture;

        public bool isShowSaturation;

        public Action<Color> ChangeColorAction;

        public MColorPicker(bool isShowSaturation = true)
        {
            this.isShowSaturation = isShowSaturation;

            // this.rect starts as an empty Rect, so this call always passes the change check and
            // builds a 70×40 field from the 150×40 minimum.
            SetRect(MinRect);

            styleTexture = new Texture2D(1, 1);
            styleTexture.SetPixel(0, 0, setColor);
        }

        public void buildTexture()
        {
            colorPicker = new Texture2D(textureWidth, textureHeight, TextureFormat.RGB24, false);
            MHsvColor hsv;
            for (int i = 0; i < textureWidth; i++)
            {
                for (int j = 0; j < textureHeight; j++)
                {
                    // Across the width the first value steps from 0 toward 360 (about 5.14 per
                    // column at width 70). Up the height the second value steps from 0 toward 1,
                    // and the third stays at 1.
                    hsv = new MHsvColor(360f / textureWidth * i, 1f / textureHeight * j, 1);
                    colorPicker.SetPixel(i, j, MUtilColor.ToColor(hsv));
                }
            }
            colorPicker.Apply();
            displayPicker = colorPicker;

            float a = 0f;
            float colord = 1f / textureHeight;
            // The ramp is 20 wide, and each column runs from black at the bottom to nearly white
            // at the top in steps of 1/textureHeight.
            saturationTexture = new Texture2D(20, textureHeight);
            for (int i = 0; i < saturationTexture.width; i++)
            {
                for (int j = 0; j < saturationTexture.height; j++)
                {
                    saturationTexture.SetPixel(i, j, new Color(a, a, a));
                    a += colord;
                }
                a = 0f;
            }
            saturationTexture.Apply();
        }

        public void SetRect(Rect rect)
        {
            // Assigning an equal rect does nothing. Otherwise the rect is raised to at least
            // 150×40 before the field size is derived from it.
            if (this.rect != rect)
            {
                this.rect = rect;

                if (this.rect.width < MinRect.width)
                {
                    this.rect.width = MinRect.width;
                }

                if (this.rect.height < MinRect.height)
                {
                    this.rect.height = MinRect.height;
                }

                int newTextureWidth = (int)(this.rect.width - UIWidth);
                int newTextureHeight = (int)(this.rect.height - UIHeight);

                if (textureWidth != newTextureWidth || textureHeight != newTextureHeight)
                {
                    textureWidth = newTextureWidth;
                    textureHeight = newTextureHeight;

                    buildTexture();
                }
            }
        }

        public void OnGUI()
        {
            Rect guiTextureRect = new Rect(rect.x, rect.y, textureWidth, textureHeight);
            GUI.DrawTexture(guiTextureRect, displayPicker);

            // The press state is kept across calls, since a drag arrives as separate events
            // between MouseDown and MouseUp.
            if (Event.current.type == EventType.MouseDown)
                _isMouseDown = true;
            else if (Event.current.type == EventType.MouseUp)
                _isMouseDown = false;

            if (_isMouseDown && guiTextureRect.Contains(Event.current.mousePosition))
            {
                int x = (int)Event.current.mousePosition.x;
                int y = (int)Event.current.mousePosition.y;
                // GUI y grows downward while texture rows count from the bottom, so the row is
                // flipped. The slider's current offset is added to every channel of the sampled
                // colour.
                setColor = displayPicker.GetPixel((int)(x - rect.x), (textureHeight - (int)(y - rect.y))) + new Color(saturationSlider, saturationSlider, saturationSlider, 0);
            }

            float prevSaturationSlider = saturationSlider;
            // The slider runs from 1 at the top to -1 at the bottom. Only the change since the
            // last call is applied, so moving the slider brightens or darkens the colour already
            // chosen.
            saturationSlider = GUI.VerticalSlider(new Rect(rect.x + textureWidth + 3, rect.y, 10, textureHeight), saturationSlider, 1.0f, -1.0f);
            float saturationDelta = saturationSlider - prevSaturationSlider;
            setColor = setColor + new Color(saturationDelta, saturationDelta, saturationDelta, 0);
            GUI.Box(new Rect(rect.x + textureWidth + 20, rect.y, 20, textureHeight), saturationTexture);

            GUIStyle styleSetColor = new GUIStyle();
            styleTexture.SetPixel(0, 0, setColor);
            styleTexture.Apply();
            styleSetColor.normal.background = styleTexture;
            GUI.Box(new Rect(rect.x + textureWidth + 45, rect.y, 30, 20), new GUIContent(""), styleSetColor);

            if (prevColor != setColor)
            {
                prevColor = setColor;
                if (ChangeColorAction != null)
                {
                    ChangeColorAction(setColor);
                }
            }
        }
    }
}
