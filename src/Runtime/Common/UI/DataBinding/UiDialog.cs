/*
 * Stores a submit callback that Submit invokes once and then clears.
 */
using System;
using UnityEngine;

public class UiDialog : MonoBehaviour
{
    private Action m_submit = null;

    public Action OnSubmit { get { return m_submit; } set { m_submit = value; } }

    public void Submit()
    {
        m_submit?.Invoke();
        m_submit = null;
    }
}
