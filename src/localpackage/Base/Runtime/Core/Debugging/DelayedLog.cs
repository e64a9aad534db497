using System.Text;
using UnityEngine;

/// <summary>
/// Collects log text and writes it out as a single log entry when flushed.
/// </summary>
public struct DelayedLog {
    public readonly StringBuilder Builder;
    private TimeOffset m_lastFlush;

    public TimeOffset LastFlush {
        get { return m_lastFlush; }
    }

    public DelayedLog(int capacity) {
        Builder = new StringBuilder(capacity);
        m_lastFlush = TimeOffset.Now;
    }

    /// <summary>
    /// Writes out any collected text.
    /// </summary>
    public void Flush(Object context) {
        if (Builder.Length > 0) {
            Debug.Log(Builder.ToString(), context);
            Builder.Clear();
        }
        m_lastFlush = TimeOffset.Now;
    }

    /// <summary>
    /// Writes out collected text once enough time has passed or enough text has been collected.
    /// </summary>
    public void Flush(Object context, TimeOffset minimumDuration, int minimumFlushLength) {
        if (m_lastFlush.Elapsed > minimumDuration || Builder.Length > minimumFlushLength) {
            Flush(context);
        }
    }
}
