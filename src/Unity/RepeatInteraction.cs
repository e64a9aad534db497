using System.ComponentModel;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Interaction for repeated activations.
/// </summary>
[DisplayName("Repeat")]
public class RepeatInteraction : IInputInteraction
{
    /// <summary>
    /// The delay before the first repeat in seconds.
    /// </summary>
    public float firstRepeat = 0.4f;

    /// <summary>
    /// The delay between repeats in seconds.
    /// </summary>
    public float nextRepeat = 0.2f;

    /// <summary>
    /// Float value that must be crossed for an actuation to start being performed.
    /// Uses <see cref="InputSettings.defaultButtonPressPoint"/> if less than or equal to zero.
    /// </summary>
    public float pressPoint;

    private float pressPointOrDefault => pressPoint > 0.0 ? pressPoint : InputSystem.settings.defaultButtonPressPoint;

    private float releasePointOrDefault => pressPointOrDefault * InputSystem.settings.buttonReleaseThreshold;

    public int Count => m_count;

    private int m_count;

    [RuntimeInitializeOnLoadMethod]
    static void Init() => InputSystem.RegisterInteraction<RepeatInteraction>();

    public void Process(ref InputInteractionContext context)
    {
        // Timer expired, count the repeat and restart the timer.
        if (context.timerHasExpired)
        {
            m_count += 1;
            context.PerformedAndStayStarted();
            context.SetTimeout(nextRepeat); // Start this next delay timer.
            return;
        }

        switch (context.phase)
        {
            // If we were waiting and this is actuated, perform and start the first timer.
            case InputActionPhase.Waiting when context.ControlIsActuated(pressPointOrDefault):
                m_count = 0;
                context.PerformedAndStayStarted();
                context.SetTimeout(firstRepeat); // Tell it we'll run this first timer.
                break;
            case InputActionPhase.Performed:
            case InputActionPhase.Started:
                if (!context.ControlIsActuated(releasePointOrDefault)) // Cancellation happens once the control is released.
                {
                    context.Canceled();
                    Reset();
                }
                break;
        }
    }

    public void Reset() => m_count = 0;
}
