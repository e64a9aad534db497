/*
 * Keeps the event system's selection inside one screen: a live selection under the screen root
 * wins, then the screen's remembered element, then the first navigable interactable control, and
 * the result is stored back on the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UiSelectionHelper
{
    /// <summary>
    /// Scratch list reused by every FindSelection call, so searches don't allocate a new list.
    /// </summary>
    private static readonly List<Selectable> m_tmpSelectables = new List<Selectable>(64);

    public static void UpdateActiveElement(UiScreen screen)
    {
        screen.ActiveElement = UpdateActiveElement(screen.transform, screen.ActiveElement);
    }

    public static GameObject UpdateActiveElement(Transform screenRoot, GameObject activeElement)
    {
        var lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
        // IsChildOf also accepts the root itself, so a selected screen root counts as inside.
        var isCurrentSelectionInScreen = lastSelectedGameObject != null
            && lastSelectedGameObject.activeInHierarchy
            && lastSelectedGameObject.transform.IsChildOf(screenRoot);
        var selectionInScreen = isCurrentSelectionInScreen ? lastSelectedGameObject : null;

        // Returning here skips SetSelectedGameObject, because the event system already holds this
        // object.
        if (selectionInScreen != null)
            return selectionInScreen;
        if (activeElement == null || !activeElement.activeInHierarchy)
            activeElement = FindSelection(screenRoot);

        // Can pass null when no control qualifies, which clears the selection.
        EventSystem.current.SetSelectedGameObject(activeElement);
        return activeElement;
    }

    public static GameObject FindSelection(Transform screenRoot)
    {
        using (m_tmpSelectables.Temporary())
        {
            // Inactive objects are skipped and results follow hierarchy order, so the first match
            // is the topmost qualifying control.
            screenRoot.GetComponentsInChildren(m_tmpSelectables);
            foreach (var selectable in m_tmpSelectables)
            {
                if (selectable.interactable && selectable.navigation.mode != Navigation.Mode.None)
                    return selectable.gameObject;
            }
        }
        return null;
    }
}
