/*
 * A graphic raycaster whose sort order priority comes from a serialized value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicRaycasterPriority : GraphicRaycaster
{
    [SerializeField] private int  m_priority;

    public override int sortOrderPriority => m_priority;
}
