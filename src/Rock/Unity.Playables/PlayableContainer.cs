/*
 * Runs a set of PlayableComponents as one unit. Enabling the container starts every component, and
 * disabling it stops them. Inspector buttons play, stop or move all of them to a fixed time.
 * Reading Time returns the first component's time, while setting it writes the value to every
 * component.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Rock.Unity;

public class PlayableContainer : MonoBehaviour
{
    const string EnabledText = "Playing";
    const string DisabledText = "Stopped";

    [SerializeField]
    PlayableComponent[] m_components = EmptyArray<PlayableComponent>.Value;

    /// <summary>
    /// Gathers each component's non-null validation message, so an empty result means every
    /// component passed.
    /// </summary>
    [Validate]
    protected IEnumerable<string> IsValid => m_components.Select(s => s.Validate()).Where(s => s != null);

    [DisplayPlay(22)]
    public double Time
    {
        get => GetTime();
        set => SetTime(value);
    }

    /// <summary>
    /// Entries are grouped by the component's object name, so several components on one object are
    /// joined into one value, e.g. "Playing, 1.50s; Stopped, 0.00s".
    /// </summary>
    [DisplayPlay(29)]
    public IDictionary<string, string> DebugState => m_components.GroupBy(s => s.Object.name)
        .ToDictionary(g => g.Key, g => string.Join("; ", g.Select(s => $"{(s.IsEnabled ? EnabledText : DisabledText)}, {s.Time:0.00}s")));

    public bool IsPlaying => GetIsPlaying();

    void OnEnable() => Play();
    void OnDisable() => Stop();

    [Button(ButtonFlags.AlwaysDelayed, null, null, 50)]
    public void Play()
    {
        foreach (var it in m_components)
            it.Enable();
    }

    [Button(ButtonFlags.AlwaysDelayed, null, null, 59)]
    public void Stop()
    {
        foreach (var it in m_components)
            it.Disable();
    }

    [Button(ButtonFlags.AlwaysDelayed, null, null, 68)]
    public void ResetTime() => Time = 0;


    [GroupBreak(GroupKind.Horizontal, 74)]
    [Button(ButtonFlags.AlwaysDelayed, null, null, 74)] protected void SetTime1s() => Time = 1;

    [Button(ButtonFlags.AlwaysDelayed, null, null, 80)] protected void SetTime2s() => Time = 2;

    [Button(ButtonFlags.AlwaysDelayed, null, null, 86)] protected void SetTime5s() => Time = 5;

    [Button(ButtonFlags.AlwaysDelayed, null, null, 92)] protected void SetTime10s() => Time = 10;


    /// <summary>
    /// Reports playing as soon as any one component is enabled; an empty array gives false.
    /// </summary>
    bool GetIsPlaying()
    {
        foreach (var it in m_components)
            if (it.IsEnabled)
                return true;

        return false;
    }

    /// <summary>
    /// Components are treated as sharing one time, so only the first is read; with none, 0 is
    /// reported.
    /// </summary>
    double GetTime()
    {
        if (m_components.Length == 0)
            return 0.0;
        return m_components[0].Time;
    }

    /// <summary>
    /// Every component gets the same value, which keeps the first-component read in GetTime
    /// consistent.
    /// </summary>
    void SetTime(double value)
    {
        foreach (var it in m_components)
            it.SetTime(value);
    }
}
