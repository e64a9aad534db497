/*
 * Moves the transform to the mouse screen position on enable and, while FollowMouse is set, every
 * frame.
 */
using UnityEngine;

public class FollowCursor : MonoBehaviour
{
    public bool FollowMouse = true;

    private void OnEnable()
    {
        transform.position = Input.mousePosition;
    }

    private void Update()
    {
        if (FollowMouse)
        {
            transform.position = Input.mousePosition;
        }
    }
}
