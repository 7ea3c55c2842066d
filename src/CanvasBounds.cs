using UnityEngine;

/// <summary>
/// On the UI canvas: panel is the rect spanning the screen's usable area, which panels read to lay
/// themselves out (for example the meeting panel's task row against the screen width). Without one
/// set, the canvas's own rect is used.
/// </summary>
public class CanvasBounds : MonoBehaviour
{
    public RectTransform panel;

    private void Awake()
    {
        if (panel == null)
        {
            panel = GetComponent<RectTransform>();
        }
    }
}
