/*
 * A UI property holding a GameObject reference, with no display update.
 */
using UnityEngine;

public class GameObjectUiProperty : UiPropertyClass<GameObject>
{
    protected override void UpdateDisplay()
    {
    }
}
