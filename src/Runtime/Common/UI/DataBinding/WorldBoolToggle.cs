/*
 * A bool property that switches two sets of GameObjects: EnableObjects are active while the value
 * is true and DisableObjects while it is false. Its public methods only write an output value, so
 * the objects change when the new value is bound back.
 */
using UnityEngine;

public class WorldBoolToggle : BoolUiProperty
{
    [Tooltip("Objects which are visible only in enabled state.")]
    public GameObject[] EnableObjects;
    [Tooltip("Objects which are visible only in disabled state.")]
    public GameObject[] DisableObjects;

    public void Toggle(GameObject user)
    {
        SetOutputValue(!Value);
    }

    public void SetControlEnabled(GameObject user)
    {
        SetOutputValue(true);
    }

    public void SetControlDisabled(GameObject user)
    {
        SetOutputValue(false);
    }

    protected override void UpdateDisplay()
    {
        // A null array is treated as empty.
        foreach (var enableObject in EnableObjects ?? EmptyArray<GameObject>.Value)
            enableObject.SetActive(Value);

        foreach (var disableObject in DisableObjects ?? EmptyArray<GameObject>.Value)
            disableObject.SetActive(!Value);
    }
}
