/*
 * Exposes a cursor size, defaulting to 63, and a cursor texture as inspector fields.
 */
using UnityEngine;

public class CursorTexture : MonoBehaviour
{
    public int cursorSize = 63;
    public Texture2D cursorTex;
    int sizeX;
    int sizeY;

    CursorTexture _instance;

}
