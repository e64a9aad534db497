/*
 * A numeric property shown as a set of toggles, each tied to a number. Binding a value turns on
 * the toggle whose number is closest, and the user turning a toggle on writes that number as the
 * output value. Listener delegates are created once in Awake, so the same instances that OnEnable
 * adds can be removed in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rock.Unity;

public class UiToggleGroup : NumericUiProperty
{
    [Serializable]
    public struct Element
    {
        public Toggle Toggle;
        public double Value;
        public UnityAction<bool> ValueChanged;
    }

    [SerializeField, ReorderableList(Draggable = false, SingleLine = true, AllowSelection = true)]
    private Element[] m_elements = EmptyArray<Element>.Value;

    private void Awake()
    {
        for (int i = 0; i < m_elements.Length; i++)
        {
            var index = i;
            // Copies the loop variable so each lambda captures its own index.
            m_elements[index].ValueChanged = v => { OnValueChanged(index, v); };
        }
    }

    protected override void OnEnable()
    {
        // Replaces the base OnEnable and syncs the toggles before the listeners are attached, so
        // this sync writes no output value.
        SetActiveToggle(FindElement(Value.AsDouble));

        foreach (var element in m_elements)
            element.Toggle.onValueChanged.AddListener(element.ValueChanged);
    }

    private void OnDisable()
    {
        foreach (var element in m_elements)
            element.Toggle.onValueChanged.RemoveListener(element.ValueChanged);
    }

    protected override void UpdateDisplay()
    {
        SetActiveToggle(FindElement(Value.AsDouble));
    }

    private void OnValueChanged(int elementIndex, bool isOn)
    {
        if (isOn)
        {
            var element = m_elements[elementIndex];

            SetOutputValue(element.Value);
            // Switching the other toggles off raises their off events, which find this toggle on
            // and do nothing.
            SetActiveToggle(element.Toggle);
        }
        else
        {
            // Turning a toggle off is undone when no other toggle is on, so the user cannot leave
            // the group with nothing selected.
            if (!TryGetActiveToggle(out Toggle active))
            {
                m_elements[elementIndex].Toggle.isOn = true;
            }
        }
    }

    private bool TryGetActiveToggle(out Toggle toggle)
    {
        foreach (var element in m_elements)
        {
            if (element.Toggle.isOn)
            {
                toggle = element.Toggle;
                return true;
            }
        }

        toggle = null;
        return false;
    }

    private void SetActiveToggle(Toggle active)
    {
        foreach (var element in m_elements)
            element.Toggle.isOn = element.Toggle == active;
    }

    /// <summary>
    /// The nearest number wins and ties keep the earlier element. For example, numbers 0, 1, 2 with
    /// a bound value of 1.4 pick the toggle for 1. A NaN value matches none and yields null, which
    /// turns every toggle off.
    /// </summary>
    private Toggle FindElement(double value)
    {
        Toggle closestElement = null;
        double closestDist = double.PositiveInfinity;
        foreach (var element in m_elements)
        {
            double dist = Math.Abs(element.Value - value);
            if (dist < closestDist)
            {
                closestElement = element.Toggle;
                closestDist = dist;
            }
        }
        return closestElement;
    }
}
