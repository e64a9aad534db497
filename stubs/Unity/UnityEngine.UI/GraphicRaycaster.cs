// Stand-in for Unity's uGUI UnityEngine.UI.GraphicRaycaster: hits the raycast-target graphics of its canvas under the pointer.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>A screen-space canvas orders by its sorting order.</summary>
        public override int sortOrderPriority => GetComponent<Canvas>().sortingOrder;

        /// <summary>Appends the active raycast-target graphics under the position; later in the hierarchy draws on top (greater depth).</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic graphic = graphics[i];
                if (graphic.raycastTarget && graphic.isActiveAndEnabled && graphic.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject, module = this, depth = i });
                }
            }
        }
    }
}
