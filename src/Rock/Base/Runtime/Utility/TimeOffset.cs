using System.Diagnostics;

/// <summary>
/// A point in monotonic time, or a duration (the difference of two points).
/// </summary>
public readonly struct TimeOffset
{
    private readonly long m_ticks;

    private TimeOffset(long ticks)
    {
        m_ticks = ticks;
    }

    /// <summary>
    /// The current point in time.
    /// </summary>
    public static TimeOffset Now => new TimeOffset(Stopwatch.GetTimestamp());

    /// <summary>
    /// Time passed since this point.
    /// </summary>
    public TimeOffset Elapsed => Now - this;

    /// <summary>
    /// Total milliseconds.
    /// </summary>
    public double Milliseconds => m_ticks * 1000.0 / Stopwatch.Frequency;

    /// <summary>
    /// Total seconds.
    /// </summary>
    public double Seconds => (double)m_ticks / Stopwatch.Frequency;

    /// <summary>
    /// Total seconds as float.
    /// </summary>
    public float SecondsF => (float)Seconds;

    public static TimeOffset operator -(TimeOffset a, TimeOffset b)
    {
        return new TimeOffset(a.m_ticks - b.m_ticks);
    }

    public static bool operator >(TimeOffset a, TimeOffset b)
    {
        return a.m_ticks > b.m_ticks;
    }

    public static bool operator <(TimeOffset a, TimeOffset b)
    {
        return a.m_ticks < b.m_ticks;
    }
}
