/*
 * Passes a pointer press through its own graphic to whatever lies beneath. On pointer down it
 * disables the graphic's raycast target, raycasts again, then sends the press up the hierarchy of
 * the first hit.
 */
using Rock.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickThrough : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] [NotNull]
    private Graphic m_raycastTarget;

    private static List<RaycastResult> m_tmpResults = new List<RaycastResult>(8);
    
    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_raycastTarget.raycastTarget)
        {
            try
            {
                // Without this, the new raycast would hit this graphic again.
                m_raycastTarget.raycastTarget = false;
                EventSystem.current.RaycastAll(eventData, m_tmpResults);
                if (m_tmpResults.Count > 0)
                {
                    ExecuteEvents.ExecuteHierarchy(m_tmpResults[0].gameObject, eventData, ExecuteEvents.pointerDownHandler);
                }
            }
            finally
            {
                // Restores the flag even if a handler throws.
                m_raycastTarget.raycastTarget = true;
            }
        }
    }
}
