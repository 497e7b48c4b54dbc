/*
 * Draws a width by height GUI box centred on screen. Its label changes depending on whether
 * cubePos projects inside it.
 */
using UnityEngine;

public class RectScript : MonoBehaviour
{
    private Rect aimRect;
    public float width;
    public float height;
    public GameObject cubePos;
    public Vector3 newPos;

    void Start()
    {
        // The rect is computed once, so a later change in screen size does not recentre it.
        aimRect = new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);
    }

    void OnGUI()
    {
        Vector3 cubeScreenPosition = Camera.main.WorldToScreenPoint(cubePos.transform.position);
        // WorldToScreenPoint measures y from the bottom of the screen, while GUI rects measure
        // from the top, so y is flipped before the Contains test.
        cubeScreenPosition.y = Screen.height - (cubeScreenPosition.y);
        if (aimRect.Contains(cubeScreenPosition))
        {
            GUI.Box(aimRect, "Box In Rect");
        }
        else
        {
            GUI.Box(aimRect, "This is a title");
        }
    }
}
