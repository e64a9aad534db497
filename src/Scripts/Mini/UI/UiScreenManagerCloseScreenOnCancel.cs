/*
 * Closes the manager's top screen when a separate cancel action fires, running early in each frame
 * through its execution order. It does nothing if the manager's own close action also fired, since
 * the manager's Update closes the top for that action, or if the selected UI object has a cancel
 * handler, unless that object is a collapsed TMP dropdown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Rock.Unity;

[DefaultExecutionOrder(-2000)]
public class UiScreenManagerCloseScreenOnCancel : MonoBehaviour {
    [NotNull, SerializeField] UiScreenManager m_manager;
    [NotNull, SerializeField] InputActionReference m_cancel;

    /// <summary>
    /// Reset runs when the component is added in the editor, filling the manager from the same
    /// GameObject.
    /// </summary>
    void Reset() {
        TryGetComponent(out m_manager);
    }
    
    void Update() {
        if (m_manager.Input != null && m_manager.Input.HasInput) {
            var topScreen = m_manager.TopScreen;
            if (topScreen != null && topScreen.CloseOnCancel && m_cancel.action.triggered && !m_manager.CloseScreenInputAction.action.triggered 
                && CanCloseOnCancel(topScreen)) {
                m_manager.CloseTop();
            }
        }
    }

    bool CanCloseOnCancel(UiScreen topScreen) {
        var selectedGo = EventSystem.current.currentSelectedGameObject;
        // A selected input field with its own cancel handler blocks closing, while a collapsed
        // TMP_Dropdown does not.
        return selectedGo == null || selectedGo.GetComponentInParent<ICancelHandler>() == null ||
            (selectedGo.TryGetComponent<TMP_Dropdown>(out var dropdown) && !dropdown.IsExpanded);
    }
}
