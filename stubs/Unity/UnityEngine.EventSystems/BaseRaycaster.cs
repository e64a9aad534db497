// Stand-in for Unity's uGUI UnityEngine.EventSystems.BaseRaycaster: the enabled raycasters that EventSystem.RaycastAll asks.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_raycasters = new List<BaseRaycaster>();

        /// <summary>Orders the results of different raycasters: higher first.</summary>
        public virtual int sortOrderPriority => int.MinValue;

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable()
        {
            base.OnEnable();
            s_raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            s_raycasters.Remove(this);
            base.OnDisable();
        }
    }
}
