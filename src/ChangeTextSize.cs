/*
 * Scales the GUIText font by the ratio of screen width to screenWidth; for example, 960 on a
 * 1920-wide screen doubles it.
 */
using UnityEngine;

public class ChangeTextSize : MonoBehaviour
{
    [SerializeField]
    private int screenWidth;

    void Start()
    {
        guiText.fontSize = (int)(guiText.fontSize * (float)Screen.width / screenWidth);
    }
}
