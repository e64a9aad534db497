/*
 * A screen that asks the UiScreenManager on its parent transform to open other screens or close
 * itself, doing nothing if the parent has no manager. When opened it selects DefaultActiveElement
 * in the current EventSystem, if one is set.
 */
using Rock;
using UnityEngine;
using UnityEngine.EventSystems;
using static UnityEngine.UnityObjectExtensions;

public class UiScreen : MonoBehaviour {
    public bool CloseOnCancel = true;
    public GameObject ActiveElement;
    public GameObject DefaultActiveElement;

    /// <summary>
    /// The screen passed in may be a prefab; the manager resolves it to a child instance.
    /// </summary>
    public void OpenScreen(UiScreen screen) {
        if (transform.parent.TryGetComponentSafe(out UiScreenManager manager)) {
            manager.Open(screen);
        }
    }
    public void CloseScreen() {
        if (transform.parent.TryGetComponentSafe(out UiScreenManager manager)) {
            manager.Close(this);
        }
    }
    
    public virtual void OnOpen() {
        if (DefaultActiveElement != null) {
            EventSystem.current.SetSelectedGameObject(DefaultActiveElement);
        }
    }

    public virtual void OnClose() {
    }
}
