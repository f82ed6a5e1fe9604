/*
 * While the first touch or the left mouse button is held, draws a half-transparent 20-pixel marker
 * centred on that point, using a texture loaded from Resources in Awake.
 */
using UnityEngine;

public class MTouchPointer : MonoBehaviour
{
    private Texture _pointTexture;
    private Vector2 _position;
    private void Awake()
    {
        _pointTexture = Resources.Load<Texture>("M/circle");
    }

    private void OnGUI()
    {
        GUI.depth = 0;

        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                _position = touch.position;
            }
            else
            {
                _position = Input.mousePosition;
            }
            // Input positions count from the bottom of the screen and GUI positions from the top,
            // so y is flipped.
            _position.y = Screen.height - _position.y;

            GUI.color = new Color(1, 1, 1, 0.5f);
            GUI.DrawTexture(new Rect(_position.x - 10, _position.y - 10, 20, 20), _pointTexture, ScaleMode.StretchToFill);
        }
    }
}
